using System;

namespace TELNORO.Style.Android.Form.Style
{
    //==============================================================================================
    //  Enum
    //==============================================================================================
    #region Enum

    /// <summary>
    /// The height of the item picker.
    /// </summary>
    public enum ItemPickerHeight
    {
        /// <summary>
        /// Custom presumably lets the caller choose the height, unlike the fixed Normal and Small
        /// sizes.
        /// </summary>
        Normal,
        Custom,
        Small
    }

    /// <summary>
    /// The style for the date time type.
    /// </summary>
    public enum DateTimeStyle
    {
        /// <summary>
        /// Selects which picker a date time field shows; TimeZone picks a zone, not a point in
        /// time.
        /// </summary>
        Date,

        Time,

        Duration,

        TimeZone

    }

    #endregion
}
