/*
 * Writes each status, message or progress value straight into the Progression it was given, so the
 * value stays for every later report, and then hands that same object to the listener. Since the
 * listener gets the live instance and not a copy, later Set calls change what it holds unless it
 * copies the values it needs.
 */
using System;

namespace Replicator
{
	/// <summary>
	/// A command's progress: every change is written into the shared Progression, then the
	/// listener is told.
	/// </summary>
	public class Progress : IProgress, IDisposable
	{
		private IProgressListener _Listener;
		private Progression _Progression;

		public String Source { get; }

		public Progress(IProgressListener listener, Progression progression, Object source)
		{
			this._Listener = listener;
			this._Progression = progression;
			this.Source = source.GetType().FullName;
		}

		public void SetStatus(String status)
		{
			this._Progression._Status = status;
			this._Listener.ProgressNotify(this._Progression);
		}

		public void SetMessage(String message)
		{
			this._Progression._Message = message;
			this._Listener.ProgressNotify(this._Progression);
		}

		public void SetProgress(Double progress)
		{
			this._Progression._Progress = progress;
			this._Listener.ProgressNotify(this._Progression);
		}

		public void Set(String status, String message)
		{
			this._Progression._Status = status;
			this._Progression._Message = message;
			this._Listener.ProgressNotify(this._Progression);
		}

		public void Set(String status, String message, Double progress)
		{
			this._Progression._Status = status;
			this._Progression._Message = message;
			this._Progression._Progress = progress;
			this._Listener.ProgressNotify(this._Progression);
		}

		/// <summary>
		/// Drops both references; the Progression itself is left as it is, and a Set call after
		/// this throws NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			this._Listener = null;
			this._Progression = null;
		}
	}
}
