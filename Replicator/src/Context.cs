using System;
using System.Dynamic;
using System.Threading;

namespace Replicator
{
	/// <summary>
	/// What one step of a run works with: the version range and version, the cancellation token,
	/// its logger, progress and transfer, the resource allocator and both environments. The
	/// replicator fills the fields and hands out clones, so each helper gets its own copy.
	/// </summary>
	public class Context : ICloneable, IDisposable
	{
		internal VersionRange _VersionRange;
		internal Version _Version;
		internal CancellationToken _Token;
		internal Logger _Logger;
		internal IProgress _Progress;
		internal Transfer _Transfer;
		internal DynamicObject _GlobalEnvironment;
		internal DynamicObject _Environment;
		internal Allocator _Allocator;

		public VersionRange VersionRange
		{
			get
			{
				return this._VersionRange;
			}
		}
		/// <summary>
		/// The default Version outside a version step, e.g. in the distributor's preparation.
		/// </summary>
		public Version Version
		{
			get
			{
				return this._Version;
			}
		}
		public CancellationToken Token
		{
			get
			{
				return this._Token;
			}
		}
		public Logger Logger
		{
			get
			{
				return this._Logger;
			}
		}
		public IProgress Progress
		{
			get
			{
				return this._Progress;
			}
		}
		public Transfer Transfer
		{
			get
			{
				return this._Transfer;
			}
		}
		public Allocator Allocator
		{
			get
			{
				return this._Allocator;
			}
		}
		/// <summary>
		/// Values shared by the whole run, read and written by name, e.g.
		/// Context.GlobalEnvironment.SyncDate; writable only in the distributor's preparation.
		/// </summary>
		public dynamic GlobalEnvironment
		{
			get
			{
				return this._GlobalEnvironment;
			}
		}
		/// <summary>
		/// Values of one version, writable only in that version's preparation.
		/// </summary>
		public dynamic Environment
		{
			get
			{
				return this._Environment;
			}
		}

		/// <summary>
		/// A shallow copy: the clone shares the logger, progress, transfer, allocator and
		/// environments, while its fields can be replaced without touching this context.
		/// </summary>
		public Object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Drops the references only; the logger, progress, transfer and allocator belong to
		/// whoever created them and are disposed there.
		/// </summary>
		public void Dispose()
		{
			this._VersionRange = null;
			this._Version = default;
			this._Token = default;
			this._Logger = null;
			this._Progress = null;
			this._Transfer = null;
			this._GlobalEnvironment = null;
			this._Environment = null;
			this._Allocator = null;
		}
	}
}
