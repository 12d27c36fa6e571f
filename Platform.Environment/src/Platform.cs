/*
 * Lists two operating systems as targets: Android and iOS.
 */
namespace Platform.Environment
{
    public enum Platform
    {
        Android,
        iOS
    }
}
