/*
 * Describes one cached document file: its ids, MIME type, paths and parent, plus the name,
 * extension and existence that Update reads from the file system. Once the status is Existed,
 * ItemId and CategoryId can no longer be changed.
 */
using System;
using System.IO;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Infrastructure.Application
{
	public enum DCStatus
	{
		New,
		Existed
	}

	public sealed class Document
	{
		internal string _Id;
		public string Id => _Id;

		internal string _ItemId;
		public string ItemId
		{
			get => _ItemId;
			set => SetValue(ref _ItemId, value);
		}

		internal string _CategoryId;
		public string CategoryId
		{
			get => _CategoryId;
			set => SetValue(ref _CategoryId, value);
		}

		internal string _MimeType;
		public string MimeType => _MimeType;

		private bool _Existed;
		public bool Existed => _Existed;

		internal Document _Parent;
		public Document Parent => _Parent;

		internal string _Path;
		public string Path => _Path;

		internal string _OriginalPath;
		public string OriginalPath => _OriginalPath;

		private string _Extension;
		public string Extension => _Extension;

		private string _FileName;
		public string FileName => _FileName;

		internal DCStatus _Status;
		public DCStatus Status => _Status;

		/// <summary>
		/// Refreshes the derived fields from Path, lower-casing the extension, e.g. Photo.JPG gives
		/// .jpg; they change only when this is called.
		/// </summary>
		internal void Update()
		{
			_FileName = System.IO.Path.GetFileName(Path);
			_Extension = System.IO.Path.GetExtension(Path)?.ToLower();
			_Existed = System.IO.File.Exists(Path);
		}

		private void SetValue<TSource>(ref TSource field, TSource value)
		{
			// Status decides whether a change is refused, not the file-level Existed flag.
			if (Status == DCStatus.Existed)
				throw new IOException("Existing document cannot be modified.") { Source = "DocumentCache" };
			field = value;
		}
	}
}
