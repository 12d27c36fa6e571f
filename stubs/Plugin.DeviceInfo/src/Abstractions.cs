// Stand-in for Plugin.DeviceInfo.Abstractions (Plugin.DeviceInfo): the device information interface
// and the Idiom enum (an enum, as the app uses its members in attribute arguments).
namespace Plugin.DeviceInfo.Abstractions
{
	public enum Idiom { Phone, Tablet, Desktop, TV }

	public interface IDeviceInfo
	{
		Idiom Idiom { get; }
	}
}
