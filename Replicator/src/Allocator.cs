using System;
using System.Collections.Generic;

namespace Replicator
{
	/// <summary>
	/// Hands out resources by name; each resource it hands out gets the allocator's Context, so
	/// the resource works with the token, logger and transfer of the step that asked for it.
	/// </summary>
	public class Allocator : IDisposable
	{
		private Context _Context;
		private ResourceCollection _ResourceCollection;
		private List<IResource> _AllocatedCollection = new();

		public Allocator(Context context, ResourceCollection resources)
		{
			this._Context = context;
			this._ResourceCollection = resources;
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown name and InvalidCastException when the
		/// resource is not a T.
		/// </summary>
		public T Get<T>(String name)
		{
			IResource resource = this._ResourceCollection[name];
			// IResource.Context is get-only, so it is written through its backing field.
			Replicator.SetPublicPropertyValue(nameof(IResource.Context), resource, this._Context);
			this._AllocatedCollection.Add(resource);
			return (T)resource;
		}

		/// <summary>
		/// Takes the Context back from every resource handed out, since that context ends with
		/// this allocator; the resources themselves stay open.
		/// </summary>
		public void Dispose()
		{
			foreach (IResource resource in this._AllocatedCollection)
			{
				Replicator.SetPublicPropertyValue(nameof(IResource.Context), resource, null);
			}

			this._AllocatedCollection.Clear();
			this._Context = null;
			this._ResourceCollection = null;
		}
	}
}
