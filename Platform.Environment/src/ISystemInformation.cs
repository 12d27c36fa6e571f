/*
 * Read-only facts about the device and the running app, plus its document and temporary
 * directories; Default holds one shared instance that any code can read or replace.
 */
using Platform.Environment.IO;

namespace Platform.Environment
{
    public interface ISystemInformation
    {
        static ISystemInformation Default { get; set; }

        string BrandName { get; }
        string ModelName { get; }
        Idiom Idiom { get; }
        Platform Platform { get; }
        string SystemVersion { get; }
        string DeviceId { get; }
        string AppVersion { get; }
        IODirectory DocumentDirectory { get; }
        IODirectory TempDirectory { get; }
    }
}
