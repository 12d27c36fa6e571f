// Stand-in for Plugin.Media.CrossMedia (Plugin.Media, Android): the device's media, made on first use.
using System;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
	public static class CrossMedia
	{
		static readonly Lazy<IMedia> _current = new Lazy<IMedia>(() => new MediaImplementation());

		public static IMedia Current => _current.Value;
	}
}
