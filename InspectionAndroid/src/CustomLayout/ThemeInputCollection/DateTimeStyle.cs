/*
 * Two-value choice between a date style and a time style.
 */
namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public enum DateTimeStyle
    {
        Date,
        Time,
    }
}
