/*
 * Each factory puts the key or table name in front of fixed text and returns the exception without
 * throwing it, so the caller still writes throw.
 */
namespace TELNORO.Common.Utilities.Exception
{
    public class ConfigurationException : TELNOROException
    {
        public ConfigurationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// For example, MissingKey("Port") gives the message "Port is missing".
        /// </summary>
        public static ConfigurationException MissingKey(string key)
            => new ConfigurationException($"{key} is missing");

        public static ConfigurationException KeyValueNull(string key)
            => new ConfigurationException($"{key} value is null");

        public static ConfigurationException KeyValueInvalid(string key)
            => new ConfigurationException($"{key} value is invalid");

        public static ConfigurationException TableMoreThanOneRow(string table)
            => new ConfigurationException($"{table} should not be more than one row");
    }
}
