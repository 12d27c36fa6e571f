/*
 * Sets up the Android system information, user default and file system services, then exposes each
 * one through a single shared instance whose properties read the matching singletons.
 */
using System;
using Platform.Environment.Android.IO;
using Platform.Environment.IO;

namespace Platform.Environment.Android
{
    public class PlatformInitiator
    {
        #region Platform
        
        
        public static readonly PlatformInitiator Instance = new PlatformInitiator();

        /// <summary>
        /// Private, so Instance stays the only object of this class.
        /// </summary>
        private PlatformInitiator()
        {
            
        }

        /// <summary>
        /// Sets up the three services in the order shown; the properties below read their Instance
        /// members.
        /// </summary>
        public static void Init()
        {
            SystemInformation.Init();
            global::Platform.Environment.Android.UserDefault.Init();
            global::Platform.Environment.Android.IO.FileSystemInitiator.Init();
        }

        #endregion

        public ISystemInformation Information => SystemInformation.Instance;

        public IUserDefault UserDefault => global::Platform.Environment.Android.UserDefault.Instance;

        public IFileSystemInitiator FileSystemInitiator => global::Platform.Environment.Android.IO.FileSystemInitiator.Instance;
 
    }
}
