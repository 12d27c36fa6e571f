using System.Collections.Generic;

namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// A SQL text with its named parameters, bound by name when executed.
    /// </summary>
    public class ScriptCommand
    {
        public string Command { get; }

        /// <summary>
        /// Kept as given, so a lazy sequence is read only when the command is executed.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> Parameters { get; }

        public ScriptCommand(string command, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            Command = command;
            Parameters = parameters;
        }
    }
}
