/*
 * Pairs an activity result code with its returned intent so both travel as one value.
 */
using Android.App;
using Android.Content;

namespace Android.Framework.Core.Application
{
    public class IntentResult
    {
        public Result Result { get; }
        public Intent Data { get; }

        public IntentResult(Result result, Intent data)
        {
            Result = result;
            Data = data;
        }
    }
}
