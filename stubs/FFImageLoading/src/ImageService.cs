// Stand-in for FFImageLoading.ImageService (FFImageLoading): the one image service of the app.
// Initialize sets the configuration that its image loads would follow; the app loads no image
// through it.
using FFImageLoading.Config;

namespace FFImageLoading
{
	public class ImageService
	{
		public static ImageService Instance { get; } = new ImageService();

		ImageService() { }

		/// <summary>The configuration given to Initialize; a default one until then.</summary>
		internal Configuration Config { get; private set; } = new Configuration();

		public void Initialize(Configuration configuration) => Config = configuration;
	}
}
