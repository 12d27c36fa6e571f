/*
 * Contract for types that raise MethodInvoked, passing the sender and MethodInvokedEventArgs to
 * handlers.
 */
namespace TELNORO.Common.Utilities
{
    public interface INotifyMethodInvoked
    {
        event MethodInvokedEventHandler MethodInvoked;
    }

    public delegate void MethodInvokedEventHandler(object sender, MethodInvokedEventArgs e);
}
