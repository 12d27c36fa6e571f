/*
 * Carries the Module, Section, Reason, ReasonCode and Subject of a failure alongside its message.
 * GetResult copies them, with the runtime class name, into an ExceptionResult, and
 * UtilException.ToException rebuilds a BNException from such a result. The static helpers only
 * build standard argument exceptions, and the caller must throw them.
 */
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Common.Utilities.Exception
{
    public class BNException : System.Exception
    {
        public string Module { get; set; }

        public string Section { get; set; }

        public string Reason { get; set; }

        public int ReasonCode { get; set; }

        public string Subject { get; set; }

        public BNException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Virtual so a subclass can report more; GetType().Name gives the runtime subclass name,
        /// not BNException.
        /// </summary>
        public virtual IExceptionResult GetResult()
        {
            return new ExceptionResult()
            {
                ClassName = this.GetType().Name,
                Message = this.Message,
                Module = this.Module,
                Section = this.Section,
                Reason = this.Reason,
                ReasonCode = this.ReasonCode,
                Subject = this.Subject,
            };
        }

        public static System.ArgumentNullException ArgumentNull(string parameter_name)
            => new System.ArgumentNullException(parameter_name);

        /// <summary>
        /// For example, ArgumentOutOfLength("code", v, 8) builds the message "'code' is out of
        /// length. (Max: 8)".
        /// </summary>
        public static System.ArgumentOutOfRangeException ArgumentOutOfLength(string parameter_name, object value, int max_length)
            => new System.ArgumentOutOfRangeException(parameter_name, value, $"'{parameter_name}' is out of length. (Max: {max_length})");
    }
}
