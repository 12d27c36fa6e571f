/*
 * Declares the device and app facts the environment reads, including the settings store and the
 * document folder, plus enums for platform and device form.
 */
namespace TELNORO.Mobile.Infrastructure
{
    public interface IUserDefault
    {
        string GetString(string key);
        void SetString(string key, string value);
    }
}

namespace TELNORO.Mobile.Infrastructure.Application
{
    public interface ISystemInformation
    {
        /// <summary>
        /// Written with global:: because inside this namespace Platform names the enum below, and
        /// IUserDefault alone would bind to the narrower interface in
        /// TELNORO.Mobile.Infrastructure.
        /// </summary>
        global::Platform.Environment.IUserDefault UserDefault { get; }
        Idiom Idiom { get; }
        string BrandName { get; }
        string ModelName { get; }
        Platform Platform { get; }
        string SystemVersion { get; }
        string DeviceId { get; }
        string AppVersion { get; }
        string DocumentDirectory { get; }
    }

    public enum Platform
    {
        Android,
        iOS,
    }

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
