/*
 * Throws InputException with a prompt naming the missing value, using "enter" for typed fields and
 * "select" for choices.
 */
using TELNORO.Common.Utilities.Exception;

namespace TELNORO.Mobile.Inspection.Utilities
{
    public class Utilities
    {
        public static void ThrowField(string name)
        {
            throw new InputException($"Please enter {name}");
        }
        public static void ThrowSelection(string name)
        {
            throw new InputException($"Please select {name}");
        }
    }
}
