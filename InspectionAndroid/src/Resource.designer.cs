#pragma warning disable 1591

namespace InspectionAndroid {
	
	
	/// <summary>Auto generated code, do not modify</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]
	public partial class Resource {
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Animation {
			
			public const int EntryAnimation = 2130771968;
			
			public const int ExitAnimation = 2130771969;
		}
		
		public partial class Drawable {
			
			public const int app_icon = 2131230720;
			
			public const int ic_bH_logo = 2131230721;
			
			public const int load_icon = 2131230722;
			
			public const int login_bg_auto = 2131230723;
			
			public const int TelnoroLogo = 2131230724;
			
			public const int TelnoroLogoDark = 2131230725;
		}
	}
}
#pragma warning restore 1591
