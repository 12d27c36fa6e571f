// Stand-in for Plugin.DeviceInfo.CrossDeviceInfo (Plugin.DeviceInfo, Android): the device's
// information, made on first use.
using System;

namespace Plugin.DeviceInfo
{
	public static class CrossDeviceInfo
	{
		static readonly Lazy<Abstractions.IDeviceInfo> _current = new Lazy<Abstractions.IDeviceInfo>(() => new DeviceInfoImplementation());

		public static Abstractions.IDeviceInfo Current => _current.Value;
	}
}
