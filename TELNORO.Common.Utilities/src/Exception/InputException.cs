/*
 * Exception for bad input that carries the source name, the offending value and the expected type
 * name alongside the message. The static factories build the message from source_name. The first
 * three record no input value, while InputIsNotHttpUri keeps the rejected value and names
 * System.Uri as the expected type.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class InputException : TELNOROException
    {
        public string SourceName { get; private set; }
        public object InputValue { get; private set; }
        public string ExpectedInputDataType { get; private set; }

        /// <summary>
        /// Leaves SourceName, InputValue and ExpectedInputDataType null.
        /// </summary>
        public InputException( string message ) : base(message) { }

        public InputException( string message, string source_name, object input_val, string expected_data_type ) 
            : base(message)
        {
            SourceName = source_name;
            InputValue = input_val;
            ExpectedInputDataType = expected_data_type;
        }

        public InputException(string message, string source_name, object input_val, Type expected_data_type)
            : base(message)
        {
            SourceName = source_name;
            InputValue = input_val;
            // Stores the type's full name, e.g. typeof(string) becomes "System.String"; a null
            // Type stores null.
            ExpectedInputDataType = expected_data_type?.FullName;
        }

        public static InputException PleaseEnterInput(string source_name, Type expected_data_type)
        {
            // PleaseEnterInput("Email", typeof(string)) gives the message "Please enter Email" and
            // a null InputValue.
            return new InputException($"Please enter {source_name}", source_name, null, expected_data_type);
        }

        public static InputException DoNotLeaveInputEmpty(string source_name, Type expected_data_type)
        {
            return new InputException($"Please do not leave {source_name} empty", source_name, null, expected_data_type);
        }

        public static InputException InputValueNull(string source_name, Type expected_data_type)
        {
            return new InputException($"{source_name} is null", source_name, null, expected_data_type);
        }

        public static InputException InputIsNotHttpUri(string source_name, object input_val)
        {
            return new InputException($"{source_name} is not a Http Uri", source_name, input_val, typeof(Uri));
        }
    }
}
