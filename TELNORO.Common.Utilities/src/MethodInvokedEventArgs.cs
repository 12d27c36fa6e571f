/*
 * Carries the name of an invoked method and the arguments it was called with, as event data.
 */
using System;

namespace TELNORO.Common.Utilities
{
    public class MethodInvokedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Method Name
        /// </summary>
        public virtual string MethodName { get; }

        /// <summary>
        /// Parameters
        /// </summary>
        public virtual object[] Parameters { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Both values are stored as given, with no null check; the array reference is kept, so
        /// later edits to that array show through Parameters.
        /// </summary>
        public MethodInvokedEventArgs(string method_name, object[] parameters)
        {
            MethodName = method_name;
            Parameters = parameters;
        }

        #endregion
    }
}
