// Stand-in for the Android namespace's Manifest and Resource classes (Mono.Android): the platform's
// permission names and android.R.attr values that the app names.
namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string Camera = "android.permission.CAMERA";
		}
	}

	public static class Resource
	{
		public static class Attribute
		{
			public const int ProgressBarStyleHorizontal = 16842872;
			public const int StateFocused = 16842908;
			public const int StateWindowFocused = 16842909;
			public const int StateEnabled = 16842910;
			public const int StateCheckable = 16842911;
			public const int StateChecked = 16842912;
			public const int StateSelected = 16842913;
			public const int StateActive = 16842914;
			public const int StateSingle = 16842915;
			public const int StateFirst = 16842916;
			public const int StateMiddle = 16842917;
			public const int StateLast = 16842918;
			public const int StatePressed = 16842919;
			public const int StateExpanded = 16842920;
			public const int StateEmpty = 16842921;
			public const int StateLongPressable = 16843324;
			public const int StateActivated = 16843518;
			public const int StateHovered = 16843623;
			public const int StateDragCanAccept = 16843624;
			public const int StateDragHovered = 16843625;
		}
	}
}
