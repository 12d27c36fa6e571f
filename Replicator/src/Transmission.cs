/*
 * Progress state of one stream copy, exposed read-only; Transfer updates the same instance and
 * sends it again, so a kept reference shows later values.
 */
using System;

namespace Replicator
{
	public class Transmission
	{
		internal Int64 _Position;
		internal Int64 _Length;
		internal Int64 _Speed;
		internal DateTime _StartTime;

		public Int64 Position
		{
			get
			{
				return this._Position;
			}
		}
		public Int64 Length
		{
			get
			{
				return this._Length;
			}
		}
		public Int64 Speed
		{
			get
			{
				return this._Speed;
			}
		}
		public DateTime StartTime
		{
			get
			{
				return this._StartTime;
			}
		}
	}
}
