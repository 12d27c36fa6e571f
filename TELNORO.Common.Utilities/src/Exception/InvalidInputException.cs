/*
 * Input-validation exception whose InvalidInput factory sets Reason to "Invalid Input" and
 * ReasonCode to -1 on the new instance. GetResult copies the message, location fields, reason,
 * code and Source into a new InvalidInputExceptionResult, using the runtime type's short name as
 * ClassName.
 */
using TELNORO.Common.Utilities.Exception;
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class InvalidInputException : BNException
    {
        public InvalidInputException( string message ) : base(message) { }

        public static InvalidInputException InvalidInput(string message)
        {
            return new InvalidInputException(message)
            {
                Reason = "Invalid Input",
                ReasonCode = -1
            };
        }

        public override IExceptionResult GetResult()
        {
            return new InvalidInputExceptionResult()
            {
                ClassName = GetType().Name,
                Message = Message,
                Module = Module,
                Section = Section,
                Reason = Reason,
                ReasonCode = ReasonCode,
                Subject = Subject,
                Source = Source
            };
        }
    }
}
