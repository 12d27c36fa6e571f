namespace TELNORO.Mobile.Infrastructure.Application
{
    /// <summary>
    /// A context that DbConfiguration.CreateContext creates and hands itself to; DbContext is the
    /// implementation. Its members are protected, so callers reach nothing through the interface.
    /// </summary>
    public interface IDbContext<TCredential> where TCredential : BNCredential
    {
    }
}
