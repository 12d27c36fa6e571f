// Stand-in for the Android launcher, the host's part in starting the app: it starts the activity
// marked [Activity(MainLauncher = true)] through the Android stand-in (Android.App.DeviceHost), prints
// the screen, then reads commands from standard input, one a line (tap N, longtap N, type N TEXT,
// back, pick PATH, photo PATH, screen, quit), and prints the screen after each.
using System;
using Android.App;

namespace Android.Launcher
{
	static class Program
	{
		static void Main()
		{
			DeviceHost host = DeviceHost.Current;
			host.StartMainLauncher(typeof(InspectionAndroid.MainActivity).Assembly);
			Console.WriteLine(host.Screen());

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string screen = host.Execute(line);
				if (screen == null)
				{
					break;
				}
				Console.WriteLine(screen);
			}
		}
	}
}
