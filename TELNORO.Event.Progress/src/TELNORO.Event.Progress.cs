/*
 * Tracks the progress of work of known length: ProgressEventArgs holds the start time, length and
 * counters and computes percentages, unit conversions and time estimates on each read, while
 * ProgressEventSource lets the owner advance the position.
 */
using System;

namespace TELNORO.Event.Progress
{
    public class ProgressEventArgs : EventArgs
    {
        public DateTime Start { get; }
        public DateTime? Finish => _Finish;
        public long Position => _Position;
        public long Length { get; }
        public long Speed => _Speed;
        /// <summary>
        /// Position 250 of Length 1000 gives 25.
        /// </summary>
        public double Percentage => Math.Round((double)(Position * 100) / Length, 2);
        public double PositionToMByte => Math.Round(Position / 1e6, 2);
        public double PositionToKByte => Math.Round(Position / 1e3, 2);
        public double LengthToMByte => Math.Round(Length / 1e6, 2);
        public double LengthToKByte => Math.Round(Length / 1e3, 2);
        /// <summary>
        /// Dividing by 125,000 turns bytes into megabits, so a Speed of 250,000 gives 2.
        /// </summary>
        public double SpeedToMbps => Math.Round(Speed / 125e3, 2);
        public TimeSpan TimeTaken => DateTime.Now.Subtract(Start);
        /// <summary>
        /// Integer division gives whole seconds, so 1000 remaining at Speed 300 gives 3 seconds.
        /// </summary>
        public TimeSpan TimeEstimate => Speed == 0 ? (Position >= Length ? TimeSpan.Zero : TimeSpan.MaxValue) : TimeSpan.FromSeconds((Length - Position) / Speed);

        private protected long _Position;
        private protected long _Speed;
        private protected DateTime? _Finish;

        public ProgressEventArgs(long length)
        {
            Start = DateTime.Now;
            Length = length;
        }
    }

    public class ProgressEventSource : ProgressEventArgs
    {
        public ProgressEventSource(long length) : base(length)
        {
        }

        public void SetPosition(long length)
        {
            // Speed is the change since the previous call, so it must be taken before _Position is
            // overwritten.
            _Speed = length - _Position;

            _Position = length;

            if (_Position >= Length)
            {
                // Each call at or past Length restamps Finish.
                _Finish = DateTime.Now;
            }
        }
    }
}
