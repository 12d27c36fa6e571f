/*
 * Pairs a database connection with an IRenderer used to read media resolutions.
 */
using Replicator.Resource.DbClient;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Infrastructure.Application
{
    public class DocumentCache
    {
        public IDbConnection Connection { get; }
        public IRenderer Renderer { get; }
    }
}
