// Stand-in for FFImageLoading.Config.Configuration (FFImageLoading): the settings of the image
// service that the app sets.
using System;

namespace FFImageLoading.Config
{
	public class Configuration
	{
		/// <summary>How long a downloaded image stays in the disk cache.</summary>
		public TimeSpan DiskCacheDuration { get; set; }
		public bool VerboseLogging { get; set; }
		public bool VerbosePerformanceLogging { get; set; }
		public bool VerboseMemoryCacheLogging { get; set; }
		public bool VerboseLoadingCancelledLogging { get; set; }
	}
}
