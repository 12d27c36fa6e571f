// Stand-in for Plugin.DeviceInfo's Android implementation of IDeviceInfo: the idiom from the screen,
// as the plugin does on Android: a smallest width of 600 dp or more is a tablet, else a phone (the
// stand-in's screen is a 10-inch tablet).
using System;
using Android.App;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
	public class DeviceInfoImplementation : IDeviceInfo
	{
		public Idiom Idiom
		{
			get
			{
				var configuration = Application.Context.Resources.Configuration;
				return Math.Min(configuration.ScreenWidthDp, configuration.ScreenHeightDp) >= 600 ? Idiom.Tablet : Idiom.Phone;
			}
		}
	}
}
