/*
 * Minimal view of a database configuration: its connection, database file path, and the folders
 * for its documents and their cache; it is also disposable.
 */
using System;
using TELNORO.Mobile.Infrastructure.Models;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.Application
{
    public interface IDbConfiguration : IDisposable
    {
        IDbConnection Connection { get; }

        string DbPath { get; }

        IODirectory DocumentDirectory { get; }
        IODirectory DocumentCacheDirectory { get; }
    }
}
