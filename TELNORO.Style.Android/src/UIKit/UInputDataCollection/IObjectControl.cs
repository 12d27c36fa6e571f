/*
 * Declares two property-change callback shapes for InputData, the second adding a sender object
 * and the list position.
 */
using System;

namespace TELNORO.Style.Android.UIKit.UInputDataCollection
{
    #region Delegate

    public delegate void PropertyChangedEventHandler(InputData sender, System.ComponentModel.PropertyChangedEventArgs e);

    public delegate void ItemPropertyChangedEventHandler(Object sender, InputData data, int position, System.ComponentModel.PropertyChangedEventArgs e);





    #endregion
}
