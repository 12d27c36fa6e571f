// Stand-in for namespaces of FFImageLoading that the app names in "using" directives but calls
// nothing from. A namespace exists only through a type in it, so each holds one internal marker.
namespace FFImageLoading.Views { internal static class NamespaceMarker { } }
namespace FFImageLoading.Extensions { internal static class NamespaceMarker { } }
