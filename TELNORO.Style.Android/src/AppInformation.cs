/*
 * Builds the app's file provider authority by appending ".fileprovider" to its package name.
 */
namespace TELNORO.Style.Android
{
    public class AppInformation
    {
        public static readonly string FileProviderAuthorityId = global::Android.App.Application.Context.ApplicationContext.PackageName + ".fileprovider";
    }
}
