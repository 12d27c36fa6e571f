/*
 * Device form factors, with Unspecified first as the default value.
 */
namespace Platform.Environment
{
    public enum Idiom
    {
        Unspecified,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch,
        CarPlay
    }
}
