using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace InspectionAndroid.Tests
{
    static class TestDevice
    {
        // The device's app folder (the Android stand-in's ANDROID_FILES_DIR) is a new folder for
        // each test run, set before anything touches the device.
        [ModuleInitializer]
        internal static void Initialize()
        {
            Environment.SetEnvironmentVariable("ANDROID_FILES_DIR", Path.Combine(Path.GetTempPath(), "inspection-device-" + Guid.NewGuid().ToString("N")));
        }
    }
}
