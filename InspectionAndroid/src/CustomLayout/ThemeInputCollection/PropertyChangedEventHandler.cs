/*
 * Handler signature receiving the changed InputData and the change details.
 */
using System.ComponentModel;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public delegate void PropertyChangedEventHandler(InputData sender, PropertyChangedEventArgs e);
}
