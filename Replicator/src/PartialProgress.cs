using System;

namespace Replicator
{
	/// <summary>
	/// Progress of a step that is not a command (the distributor, a version, a resource): Set()
	/// reports the shared Progression as it stands, while status, message and progress set here
	/// go to the listener on a copy, so they never change the command's own progress.
	/// </summary>
	public class PartialProgress : IProgress, IDisposable
	{
		private IProgressListener _Listener;
		private Progression _Progression;

		public String Source { get; }

		public PartialProgress(IProgressListener listener, Progression progression, Object source)
		{
			this._Listener = listener;
			this._Progression = progression;
			this.Source = source.GetType().FullName;
		}

		public void Set()
		{
			this._Listener.ProgressNotify(this._Progression);
		}

		public void SetStatus(String status)
		{
			Progression progression = this._Progression.Copy();
			progression._Status = status;
			this._Listener.ProgressNotify(progression);
		}

		public void SetMessage(String message)
		{
			Progression progression = this._Progression.Copy();
			progression._Message = message;
			this._Listener.ProgressNotify(progression);
		}

		public void SetProgress(Double progress)
		{
			Progression progression = this._Progression.Copy();
			progression._Progress = progress;
			this._Listener.ProgressNotify(progression);
		}

		public void Set(String status, String message)
		{
			Progression progression = this._Progression.Copy();
			progression._Status = status;
			progression._Message = message;
			this._Listener.ProgressNotify(progression);
		}

		public void Set(String status, String message, Double progress)
		{
			Progression progression = this._Progression.Copy();
			progression._Status = status;
			progression._Message = message;
			progression._Progress = progress;
			this._Listener.ProgressNotify(progression);
		}

		public void Dispose()
		{
			this._Listener = null;
			this._Progression = null;
		}
	}
}
