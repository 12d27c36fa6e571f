/*
 * Disposable resource that also exposes a Context through a read-only property.
 */
using System;

namespace Replicator
{
	public interface IResource : IDisposable
	{
        Context Context { get; }
    }
}
