/*
 * Handler signature for an item change, with its InputData and position.
 */
using System.ComponentModel;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public delegate void ItemPropertyChangedEventHandler(object sender, InputData data, int position, PropertyChangedEventArgs e);
}
