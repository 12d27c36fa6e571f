/*
 * Wraps a .NET Action as a Java IRunnable; Run does nothing while the action is null.
 */
using System;

namespace Android.Framework.Core.Application {
	public class Runnable : Java.Lang.Object, Java.Lang.IRunnable {
		public Action RunDelegate { get; set; }

		public Runnable(Action action) {
			this.RunDelegate = action;
		}

		public void Run() {
			RunDelegate?.Invoke();
		}
	}
}
