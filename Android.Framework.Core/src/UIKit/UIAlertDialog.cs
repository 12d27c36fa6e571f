using Android.App;
using Android.Content;
using System;
using System.Threading.Tasks;

namespace Android.Framework.Core.UIKit
{
    /// <summary>
    /// Shortcuts for the alert dialogs of the app, built with <see cref="AlertDialog.Builder"/>.
    /// </summary>
    public static class UIAlertDialog
    {
        /// <summary>
        /// Shows a message with an OK button; the handler runs when OK is tapped.
        /// </summary>
        public static void ShowAlert(Context context, String title, String message, EventHandler<DialogClickEventArgs> handler = null)
        {
            new AlertDialog.Builder(context)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton("OK", handler)
                .SetCancelable(false)
                .Show();
        }

        /// <summary>
        /// Asks a yes/no question; true when Yes is tapped, false for No or when the dialog is
        /// cancelled.
        /// </summary>
        public static Task<bool> AlertConfirmationAsync(Context context, String title = null, String message = null)
        {
            var source = new TaskCompletionSource<bool>();

            var dialog = new AlertDialog.Builder(context)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton("Yes", (s, e) => source.TrySetResult(true))
                .SetNegativeButton("No", (s, e) => source.TrySetResult(false))
                .Create();

            dialog.CancelEvent += (s, e) => source.TrySetResult(false);
            dialog.Show();

            return source.Task;
        }
    }
}
