/*
 * Copies data between streams in BufferSize chunks and reports each step to a transfer listener
 * through one shared Transmission. Replicator sets _Context before a copy runs, and its logger
 * records the start and end of each copy. Dispose clears the listener and the context.
 */
using System;
using System.IO;

namespace Replicator
{
	public class Transfer : IDisposable
	{
		internal Context? _Context;
		private ITransferListener? _Listerner;
		private Boolean _IsDisposed;

		public String? Source { get; }
		public Int32 BufferSize { get; }
		protected Context Context
		{
			get
			{
				return this._Context!;
			}
		}
		protected ITransferListener Listerner
		{
			get
			{
				// Throws ObjectDisposedException after Dispose.
				return this._IsDisposed ? throw new ObjectDisposedException(nameof(this.Listerner)) : this._Listerner!;
			}
		}
		public Boolean IsDisposed
		{
			get
			{
				return this._IsDisposed;
			}
		}

		public Transfer(ITransferListener listerner)
		{
			this._Listerner = listerner;
			this.BufferSize = 1024;
		}

		public Transfer(ITransferListener listerner, String? source, Int32 buffer_size)
		{
			this._Listerner = listerner;
			this.Source = source;
			this.BufferSize = buffer_size;
		}

		public Transfer(ITransferListener listerner, Object source, Int32 buffer_size)
		{
			this._Listerner = listerner;
			// Source is the full name of the runtime type.
			this.Source = source.GetType().FullName;
			this.BufferSize = buffer_size;
		}

		public void StreamDownload(Stream reader, Stream writer, Int64 length)
		{
			this.Context.Logger.LogMessage(LogLevel.Information, "Ready to Download");
			Transmission transmission = new();
			transmission._Length = length;
			// A first notification goes out before any data, with Position 0 and the caller's
			// length, which is never checked against the bytes copied.
			this._Listerner!.DownloadNotify(transmission);

			while (true)
			{
				Byte[] buffer = new Byte[this.BufferSize];
				// The loop stops when Read returns 0, so a BufferSize of 0 ends it at once.
				Int32 count = reader.Read(buffer, 0, this.BufferSize);

				if (count == 0)
				{
					break;
				}

				writer.Write(buffer, 0, count);
				// Downloads report the writer's position, so writer must support Position.
				transmission._Position = writer.Position;
				this._Listerner.DownloadNotify(transmission);
			}

			this.Context.Logger.LogMessage(LogLevel.Information, "Finished Downloading");
		}

		public void StreamUpload(Stream reader, Stream writer, Int64 length)
		{
			this.Context.Logger.LogMessage(LogLevel.Information, "Ready to Upload");
			Transmission transmission = new();
			transmission._Length = length;
			this._Listerner!.UploadNotify(transmission);

			while (true)
			{
				Byte[] buffer = new Byte[this.BufferSize];
				Int32 count = reader.Read(buffer, 0, this.BufferSize);

				if (count == 0)
				{
					break;
				}

				writer.Write(buffer, 0, count);
				// Uploads report the reader's position instead.
				transmission._Position = reader.Position;
				this._Listerner.UploadNotify(transmission);
			}

			this.Context.Logger.LogMessage(LogLevel.Information, "Finished Uploading");
		}

		public void Dispose()
		{
			this._Listerner = null;
			this._Context = null;
			this._IsDisposed = true;
		}
	}
}
