using System;

namespace Replicator
{
	/// <summary>
	/// Passes each message to the listener under the full type name of the object that writes it.
	/// </summary>
	public class Logger : ILogger, IDisposable
	{
		private ILoggerListener _Listener;

		public String Source { get; }

		public Logger(ILoggerListener listener, Object source)
		{
			this._Listener = listener;
			this.Source = source.GetType().FullName;
		}

		public void LogMessage(LogLevel level, String message)
		{
			this._Listener.LogNotify(level, this.Source, message);
		}

		public void Dispose()
		{
			this._Listener = null;
		}
	}
}
