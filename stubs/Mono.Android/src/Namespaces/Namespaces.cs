// Stand-in for namespaces of Mono.Android and AndroidX that the app names in "using" directives but
// calls nothing from. A namespace exists only through a type in it, so each holds one internal marker.
namespace Android.Bluetooth { internal static class NamespaceMarker { } }
namespace Android.Hardware.Camera2 { internal static class NamespaceMarker { } }
namespace Android.InputMethodServices { internal static class NamespaceMarker { } }
namespace Android.Service.QuickSettings { internal static class NamespaceMarker { } }
namespace Android.Text.Method { internal static class NamespaceMarker { } }
namespace Java.Nio { internal static class NamespaceMarker { } }
namespace Java.Util { internal static class NamespaceMarker { } }
namespace Java.Util.Concurrent { internal static class NamespaceMarker { } }
namespace AndroidX.Core.View { internal static class NamespaceMarker { } }
namespace AndroidX.AppCompat.App { internal static class NamespaceMarker { } }
namespace Android.Graphics.Drawables.Shapes { internal static class NamespaceMarker { } }
