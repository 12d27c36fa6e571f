using System;

namespace Replicator
{
	/// <summary>
	/// Where a run stands: the command being run (CurrentTask, one-based) out of TotalTask in the
	/// current version, that command's own progress, and the last status and message.
	/// </summary>
	public class Progression
	{
		internal Int32 _TotalTask;
		internal Int32 _CurrentTask;
		internal Double _Progress;
		internal String _Status;
		internal String _Message;
		private VersionRange _VersionRange;
		private Version _Version;

		public Int32 TotalTask
		{
			get
			{
				return this._TotalTask;
			}
		}
		public Int32 CurrentTask
		{
			get
			{
				return this._CurrentTask;
			}
		}
		public Double Progress
		{
			get
			{
				return this._Progress;
			}
		}
		public String Status
		{
			get
			{
				return this._Status;
			}
		}
		public String Message
		{
			get
			{
				return this._Message;
			}
		}
		/// <summary>
		/// Null until the run knows its versions.
		/// </summary>
		public VersionRange VersionRange
		{
			get
			{
				return this._VersionRange;
			}
		}
		/// <summary>
		/// The version being run; the default Version outside a version.
		/// </summary>
		public Version Version
		{
			get
			{
				return this._Version;
			}
		}

		public Progression()
		{

		}

		public Progression(VersionRange range)
		{
			this._VersionRange = range;
		}

		public Progression(Context context)
		{
			this._VersionRange = context.VersionRange;
			this._Version = context.Version;
		}

		internal Progression Copy()
		{
			return (Progression)this.MemberwiseClone();
		}
	}
}
