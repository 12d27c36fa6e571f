/*
 * Holds one message string, fixed at construction and read-only afterwards.
 */
namespace TELNORO.Style.Android.Form
{
    public class FormPromptMessage
    {
        public static FormPromptMessage None;

        public string Message { get; }
        public FormPromptMessage(string message) => Message = message;
    }
}
