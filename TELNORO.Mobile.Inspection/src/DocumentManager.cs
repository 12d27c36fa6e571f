/*
 * Keeps the attachments of one record in memory and writes them to the database only when Save
 * runs. Append loads rows that are already stored (as returned by GetDocumentAsync) and marks them
 * existing. Add and Replace copy a picked file through SaveTempFile into its own staging folder,
 * with thumbnails, and mark it new. Remove and Replace move entries into Trash. Save deletes
 * trashed stored rows, moves each new file's staging folder into the document cache and inserts
 * its rows; Revert instead drops staged folders and restores trashed stored entries. The Async
 * variants just run the synchronous methods through Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;

namespace TELNORO.Mobile.Inspection
{
    public class DocumentManager : Database, ICloneable<DocumentManager>, ICloneable
    {
        /// <summary>
        /// Static, so it applies to every manager. When true, each appended, added or replacing
        /// entry gets the hash of a fresh GUID string, which differs per entry and has nothing to
        /// do with the file content.
        /// </summary>
        public static bool HashCodeEnabled { get; set; } = false;

        /// <summary>
        /// Entries currently attached, both stored (StatusExisted) and staged (StatusNew).
        /// </summary>
        public List<DOCUMENT> Document { get; } = new List<DOCUMENT>();
        /// <summary>
        /// Entries removed or replaced since the last Save or Revert, of either status.
        /// </summary>
        public List<DOCUMENT> Trash { get; } = new List<DOCUMENT>();
            
        /// <summary>
        /// A staged entry that was added and then removed leaves only a StatusNew item in Trash, so
        /// this is false even though its staging folder stays on disk until Save or Revert.
        /// </summary>
        public bool HasChanges => Trash.Any(x => x.STATUS == StatusExisted) ||
                                  Document.Any(x => x.STATUS == StatusNew);
        
        /// <summary>
        /// Stored rows come from Append or from a finished Save; StatusNew marks files staged but
        /// not yet saved.
        /// </summary>
        public const int StatusExisted = 0;
        public const int StatusNew = 1;
        
        public const string ImageMimeType = "image";
        public const string AudioMimeType = "audio";
        public const string VideoMimeType = "video";
        public const string ApplicationMimeType = "application";

        /// <summary>
        /// Pixel bounds given to SizeScale when making thumbnails, which are named WidthxHeight.jpg
        /// inside a Thumbnails folder next to the file.
        /// </summary>
        public const int ThumbnailLow = 240;
        public const int ThumbnailMedium = 360;
        public const int ThumbnailHigh = 480;

        public const string ThumbnailExtension = ".jpg";
        public const string ThumbnailFolderName = "Thumbnails";

        public DocumentManager()
        {
            Document = new List<DOCUMENT>();
            Trash = new List<DOCUMENT>();
        }

        /// <summary>
        /// Both lists are rebuilt by mapping each entry through its Clone, so adding to or removing
        /// from the clone's lists leaves the source lists unchanged.
        /// </summary>
        private DocumentManager(List<DOCUMENT> document, List<DOCUMENT> trash)
        {
            Document = document.ToList(x => x.Clone());
            Trash = trash.ToList(x => x.Clone());
        }

        /// <summary>
        /// Trash is updated too: Save deletes a trashed stored entry by ITEM_ID and DOC_ID, so a
        /// new id here changes which link row that delete matches.
        /// </summary>
        public void SetItemId(string id)
        {
            Trash.ForEach(x => x.ITEM_ID = id);
            Document.ForEach(x => x.ITEM_ID = id);
        }

        public void SetCategoryId(string id)
        {
            Trash.ForEach(x => x.CATEGORY_ID = id);
            Document.ForEach(x => x.CATEGORY_ID = id);
        }

        /// <summary>
        /// Meant for rows from GetDocumentAsync, whose PATH is the relative XPATH inside the
        /// document cache.
        /// </summary>
        public void Append(IEnumerable<DOCUMENT> documents)
        {
            foreach (var document in documents)
            {
                if (document.PATH.IsNullOrWhiteSpace())
                {
                    // An entry without a path is skipped; later entries are still added.
                    continue;
                }
                if (HashCodeEnabled)
                {
                    document.HASH_CODE = Guid.NewGuid().ToString().GetHashCode();
                }
                // Leading separators are trimmed so the stored path is joined under the cache
                // directory, e.g. "\ABC\x.jpg" becomes cache/ABC/x.jpg.
                document.PATH = AppSetting.DOCUMENT_CACHE_DIRECTORY.PathCombine(document.PATH.TrimStart('\\').TrimStart('/'));
                document.STATUS = StatusExisted;
                // A missing file only leaves EXISTED false; the entry is still listed.
                BindValue(document);
                Document.Add(document);
            }
        }

        /// <summary>
        /// Passes a null category; returns the new entry's index in Document.
        /// </summary>
        public int Add(string item_id, string path, string new_filename = null)
            => Add(null, item_id, path, new_filename);

        public Task<int> AddAsync(string item_id, string path, string new_filename = null)
            => Task.Run(() => Add(item_id, path, new_filename));
        
        /// <summary>
        /// SaveTempFile throws IOException for a missing, extensionless, unsupported or oversized
        /// file, and then nothing is added. ORIGINAL_PATH later supplies FILEPATH_ORG, and
        /// EXPECTED_NEW_FILENAME renames the file at Save.
        /// </summary>
        public int Add(string category_id, string item_id, string path, string new_filename = null)
        {
            var document = new DOCUMENT
            {
                ITEM_ID = item_id,
                CATEGORY_ID = category_id,
                ORIGINAL_PATH = path,
                PATH = SaveTempFile(path),
                EXPECTED_NEW_FILENAME = new_filename,
                STATUS = StatusNew
            };
            if (HashCodeEnabled)
            {
                document.HASH_CODE = Guid.NewGuid().ToString().GetHashCode();
            }
            BindValue(document);
            Document.Add(document);
            // The entry was appended, so its index is the last one.
            return Document.Count - 1;
        }
        
        public Task<int> AddAsync(string category_id, string item_id, string path, string new_filename = null)
            => Task.Run(() => Add(category_id, item_id, path, new_filename));

        /// <summary>
        /// Returns -1 and stages nothing when parent is not listed. Otherwise the replacement takes
        /// the parent's slot and the parent goes to Trash. A stored parent gives its own DOC_ID; a
        /// staged parent passes on its PARENT_DOC_ID, so a chain points back to the last stored
        /// document: stored D1 replaced by N1, then N1 by N2, gives N2.PARENT_DOC_ID = D1.
        /// </summary>
        public int Replace(DOCUMENT parent, string path)
        {
            if (!Document.Contains(parent))
            {
                return -1;
            }
            var index = Document.IndexOf(parent);
            // SaveTempFile runs inside this initializer before Trash.Add, so if it throws, the
            // parent stays in Document.
            var document = new DOCUMENT
            {
                ITEM_ID = parent.ITEM_ID,
                CATEGORY_ID = parent.CATEGORY_ID,
                ORIGINAL_PATH = path,
                PATH = SaveTempFile(path),
                STATUS = StatusNew,
                PARENT_DOC_ID = parent.STATUS == StatusExisted ? parent.DOC_ID : parent.PARENT_DOC_ID
            };
            if (HashCodeEnabled)
            {
                document.HASH_CODE = Guid.NewGuid().ToString().GetHashCode();
            }
            Trash.Add(parent);
            BindValue(Document[index] = document);
            return index;
        }

        public Task<int> ReplaceAsync(DOCUMENT parent, string path)
            => Task.Run(() => Replace(parent, path));
        
        /// <summary>
        /// Returns the former index, or -1 when the entry is not in Document; found entries move to
        /// Trash.
        /// </summary>
        public int Remove(DOCUMENT document)
        {
            var index = Document.IndexOf(document);
            if (index == -1)
            {
                return -1;
            }
            Document.RemoveAt(index);
            Trash.Add(document);
            return index;
        }

        public int RemoveAll()
            => Document.ToArray().Count(x => Remove(x) != -1);

        /// <summary>
        /// Lists of staged entries are taken before Document changes. Stored entries from Trash are
        /// appended at the end of Document, not at their old positions. Each staged entry's whole
        /// folder, thumbnails included, is deleted. Returns only the number of discarded staged
        /// entries: 2 staged in Document plus 1 staged and 1 stored in Trash returns 3, with the
        /// stored one restored.
        /// </summary>
        public int Revert()
        {
            var newFilesRevert = Document.Where(x => x.STATUS == StatusNew).ToList();
            var trashNewFilesRevert = Trash.Where(x => x.STATUS == StatusNew).ToList();
            Trash.Where(x => x.STATUS == StatusExisted).ForEach(x => Document.Add(x));
            foreach (var process in trashNewFilesRevert.Concat(newFilesRevert))
            {
                var directory = Path.GetDirectoryName(process.PATH);
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
            newFilesRevert.ForEach(x => Document.Remove(x));
            Trash.Clear();
            return newFilesRevert.Count + trashNewFilesRevert.Count;
        }

        public static Task<List<DOCUMENT>> GetDocumentAsync(params string[] item_ids)
        {
            var ids = item_ids.Where(x => !x.IsNullOrWhiteSpace()).Cast<object>().ToArray();
            return TELNOROQueryAsync<DOCUMENT>("SELECT A.DOC_ID, A.ITEM_ID, A.CATEGORY_ID, B.XPATH AS PATH FROM TELNORO_ITEMDOC A\n                INNER JOIN TELNORO_DOCUMENT B ON A.DOC_ID = B.DOC_ID\n                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND ITEM_ID IN (" + ParameterList(0, ids.Length) + ")", ids);
        }
        
        public static Task<List<DOCUMENT>> GetDocumentAsync(string category_id, params string[] item_ids)
        {
            var ids = item_ids.Where(x => !x.IsNullOrWhiteSpace()).Cast<object>().ToArray();
            return TELNOROQueryAsync<DOCUMENT>("SELECT A.DOC_ID, A.ITEM_ID, A.CATEGORY_ID, B.XPATH AS PATH FROM TELNORO_ITEMDOC A\n                INNER JOIN TELNORO_DOCUMENT B ON A.DOC_ID = B.DOC_ID\n                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND CATEGORY_ID = @P0 AND ITEM_ID IN (" + ParameterList(1, ids.Length) + ")", new object[] { category_id }.Concat(ids).ToArray());
        }

        private static string ParameterList(int offset, int count)
            => string.Join(", ", Enumerable.Range(offset, count).Select(x => "@P" + x));
        
        public static int Save(DocumentManager manager, DateTime datetime)
            => Save(new []{manager}, datetime);
        
        /// <summary>
        /// Works across all managers at once. Trash is handled first: stored entries get their link
        /// row and document row deleted with the given time, and each trashed file's folder is
        /// removed unless that folder is the cache root itself, as it is for a stored path with no
        /// subfolder. Trash is then cleared. Returns the trashed count plus the new count,
        /// including new entries skipped because their staged file was missing.
        /// </summary>
        public static int Save(IEnumerable<DocumentManager> collection, DateTime datetime)
        {
            var trashFiles = collection.Select(x => x.Trash).Combine().ToList();
            var newFiles = collection.Select(x => x.Document.Where(v => v.STATUS == StatusNew)).Combine().ToList();
            foreach (var process in trashFiles)
            {
                if (process.STATUS == StatusExisted)
                {
                    TELNORODelete(datetime, "TELNORO_ITEMDOC", "ITEM_ID = @P0 AND DOC_ID = @P1", process.ITEM_ID, process.DOC_ID);
                    TELNORODelete(datetime, "TELNORO_DOCUMENT", "DOC_ID = @P0", process.DOC_ID);
                }
                var directory = Path.GetDirectoryName(process.PATH);
                if (AppSetting.DOCUMENT_CACHE_DIRECTORY != directory && Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
            collection.ForEach(x => x.Trash.Clear());
            for (var n = 0; n < newFiles.Count; n++)
            {
                var process = newFiles[n];
                // A staged file that no longer exists is skipped: it stays StatusNew and gets no
                // rows.
                if ((process.EXISTED = File.Exists(process.PATH)))
                {
                    var extension = Path.GetExtension(process.PATH);
                    var directory = Path.GetDirectoryName(process.PATH);
                    // With EXPECTED_NEW_FILENAME "Reports/a.pdf", the GUID folder is created and
                    // the target becomes cache/GUID/Reports; without a folder part it is
                    // cache/GUID.
                    var common_commit_dir = Guid.NewGuid().ToString().ToUpper();
                    if (!Path.GetDirectoryName(process.EXPECTED_NEW_FILENAME).IsNullOrWhiteSpace())
                    {
                        Directory.CreateDirectory(AppSetting.DOCUMENT_CACHE_DIRECTORY.PathCombine(common_commit_dir));
                        common_commit_dir = common_commit_dir.PathCombine(Path.GetDirectoryName(process.EXPECTED_NEW_FILENAME));
                    }
                    var commit_dir = AppSetting.DOCUMENT_CACHE_DIRECTORY.PathCombine(common_commit_dir);
                    // The whole staging folder, including its Thumbnails subfolder, moves into the
                    // cache, so BindValue can find the thumbnails next to the committed file. With
                    // an expected filename that has a folder part, the GUID folder is created
                    // first so the nested target's parent exists before the move.
                    Directory.Move(directory, commit_dir);
                    // The expected name keeps the staged extension: expected "hull.png" with
                    // staged "X.jpg" gives "hull.jpg".
                    var filename = process.EXPECTED_NEW_FILENAME == null ? Path.GetFileName(process.PATH) : Path.GetFileNameWithoutExtension(process.EXPECTED_NEW_FILENAME) + extension;
                    var original_filename = Path.GetFileName(process.PATH);
                    process.PATH = commit_dir.PathCombine(filename);
                    if (process.EXPECTED_NEW_FILENAME != null)
                    {
                        // Renames the file inside the moved folder from its GUID name to the
                        // expected name.
                        File.Move(commit_dir.PathCombine(original_filename), process.PATH);
                    }
                    // Reads the thumbnails again from their new location under the cache.
                    BindValue(process);
                    // XPATH is relative to the cache directory, which Append prefixes again when
                    // the row is loaded. DOC_ID gets the shared time and the entry's 1-based
                    // position in the combined new list.
                    var document = new TELNORO_DOCUMENT
                    {
                        DOC_ID = process.DOC_ID = NewDocId(datetime, n + 1),
                        DOCCLASS_ID = "0",
                        NAME = filename,
                        XPATH = common_commit_dir.PathCombine(filename),
                        FILEPATH_ORG = Path.GetFileName(process.ORIGINAL_PATH),
                        REVISION = "1",
                        BOOKMARK = null,
                        BOOKMARK_NO = 0,
                        DOC_GUID = null,
                        DOC_FILEEXT = extension,
                        FREE_CODE = AppSetting.PRODUCT_CODE,
                        DOC_DESCRIPTION = null,
                        ATTACHIND_CODE = "2",
                        REC_REVDBID = AppSetting.DB_ID,
                        REC_REPLDATE = datetime,
                        REC_DELETED = 0,
                        REC_CREATOR = AppSetting.USER.USERID,
                        REC_CREDATE = datetime,
                        REC_REVISOR = AppSetting.USER.USERID,
                        REC_REVDATE = datetime
                    };
                    // ITEM_ID_2 stores PARENT_DOC_ID, linking a replacement to the document it
                    // replaced.
                    var item_doc = new TELNORO_ITEMDOC
                    {
                        ITEM_ID = process.ITEM_ID,
                        DOC_ID = document.DOC_ID,
                        DISTGRP_ID = AppSetting.VESSEL.DISTGRP_ID,
                        ITEM_ID_2 = process.PARENT_DOC_ID,
                        CREW_ITEM_ID = null,
                        FREE_CODE = null,
                        CATEGORY_ID = process.CATEGORY_ID?.ToString(),
                        INCL_IN_RPT = "0",
                        REC_REVDBID = AppSetting.DB_ID,
                        REC_REPLDATE = datetime,
                        REC_DELETED = 0,
                        REC_CREATOR = AppSetting.USER.USERID,
                        REC_CREDATE = datetime,
                        REC_REVISOR = AppSetting.USER.USERID,
                        REC_REVDATE = datetime
                    };
                    TELNOROExecute(ScriptPrepare(document).ToInsertCommand());
                    TELNOROExecute(ScriptPrepare(item_doc).ToInsertCommand());
                    // The status flips only after both inserts; if an insert throws, later entries
                    // stay unprocessed while Trash was already cleared.
                    process.STATUS = StatusExisted;
                }
            }
            return trashFiles.Count + newFiles.Count;
        }
        
        public static Task SaveAsync(IEnumerable<DocumentManager> collection, DateTime datetime)
            => Task.Run(() => Save(collection, datetime));

        /// <summary>
        /// Only builds a GUID-named path under TEMP_DIRECTORY that keeps the extension; nothing is
        /// created on disk.
        /// </summary>
        public static string GetTempPath(string path)
            => AppSetting.TEMP_DIRECTORY.PathCombine(Guid.NewGuid().ToString().ToUpper() + Path.GetExtension(path));

        /// <summary>
        /// Each call makes a new GUID folder, so the original file name can be kept without
        /// clashing.
        /// </summary>
        public static string GetFilePath(string path)
        {
            var temp_directory = AppSetting.TEMP_DIRECTORY.PathCombine(Guid.NewGuid().ToString().ToUpper());
            Directory.CreateDirectory(temp_directory);
            return temp_directory.PathCombine(Path.GetFileName(path));
        }

        /// <summary>
        /// The extension must include the dot and match the list entries exactly; callers here pass
        /// it lowercased. Anything not image, video or audio counts as application.
        /// </summary>
        public static string GetMimeTypeFromExtension(string extension)
        {
            if (MediaFormat.ImageFormat.All.Any(x => x == extension))
            {
                return ImageMimeType;
            }
            if (MediaFormat.VideoFormat.All.Any(x => x == extension))
            {
                return VideoMimeType;
            }
            return MediaFormat.AudioFormat.All.Any(x => x == extension)
                 ? AudioMimeType
                 : ApplicationMimeType;
        }

        /// <summary>
        /// DOCUMENT_CACHE_EXT maps a format key to its extensions. The first key listing the
        /// extension wins, and its size limit comes from DOCUMENT_CACHE_FILESIZE under the same
        /// key. The loop breaks only when valid is true, so an unmatched extension falls through
        /// and throws.
        /// </summary>
        public static void FileValidation(string path)
        {
            var valid = false;
            if (!File.Exists(path))
            {
                throw new IOException(path + " is not found");
            }
            var length = new FileInfo(path).Length;
            var ext = Path.GetExtension(path).ToLower();
            foreach (var format in AppSetting.DOCUMENT_CACHE_EXT)
            {
                if (valid = format.Value.Any(x => x == ext))
                {
                    if (length > AppSetting.DOCUMENT_CACHE_FILESIZE[format.Key])
                    {
                        throw new IOException($"File length limit exceeded ({length} > {AppSetting.DOCUMENT_CACHE_FILESIZE[format.Key]})");
                    }
                    break;
                }
            }
            if (!valid)
            {
                throw new IOException(ext + " is not support");
            }
        }
        
        /// <summary>
        /// Staging layout is TEMP_DOCUMENT_CACHE_DIRECTORY/GUID/GUID2.ext plus a Thumbnails
        /// subfolder. Images are validated after the staged copy is written, other files before
        /// copying. A failed validation throws after the staging folder has been created.
        /// </summary>
        private string SaveTempFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new IOException(path + " is not found");
            }
            var extension = Path.GetExtension(path)?.ToLower();
            if (extension.IsNullOrWhiteSpace())
            {
                throw new IOException(path + " is not a file");
            }
            string file = null;
            var filename = Guid.NewGuid().ToString().ToUpper();
            var mime = GetMimeTypeFromExtension(extension);
            var directory = AppSetting.TEMP_DOCUMENT_CACHE_DIRECTORY.PathCombine(Guid.NewGuid().ToString().ToUpper());
            var thumbnail_dir = directory.PathCombine(ThumbnailFolderName);
            Directory.CreateDirectory(directory);
            if (mime == ImageMimeType)
            {
                Directory.CreateDirectory(thumbnail_dir);
                // A .png keeps its extension; any other image gets the .jpg name.
                file = directory.PathCombine(filename + (extension == ".png" ? ".png" : ThumbnailExtension));
                var decoder = AppSetting.MEDIA_DECODER;
                var size = decoder.GetImageResolution(path);
                // When SizeScale reports the image scalable to MAX_IMAGE_RESOLUTION, the decoder
                // re-encodes it at that bound; otherwise the file is copied unchanged.
                if (SizeScale.IsScalable(MAX_IMAGE_RESOLUTION, size))
                {
                    using (var stream = File.OpenRead(path))
                    {
                        decoder.SaveImage(stream, new[] { MAX_IMAGE_RESOLUTION }, new[] { file });
                    }
                }
                else
                {
                    File.Copy(path, file);
                }
                // Sizes are tried from high to low and only those SizeScale accepts are kept. If
                // none fit, a single thumbnail is a plain copy named after the original size, such
                // as 200x150.jpg.
                var pixels = new int[] { ThumbnailHigh, ThumbnailMedium, ThumbnailLow }.Where(x => SizeScale.IsScalable(x, size)).ToArray();
                if (pixels.Length == 0)
                {
                    File.Copy(path, NewThumbnailPath(thumbnail_dir, size));
                }
                else
                {
                    using (var stream = File.OpenRead(path))
                    {
                        decoder.SaveImage(
                            stream,
                            pixels,
                            pixels.Select(x => NewThumbnailPath(thumbnail_dir, SizeScale.Rescale(x, size))).ToArray()
                        );
                    }
                }
                FileValidation(file);
            }
            else
            {
                FileValidation(path);
                file = directory.PathCombine(filename + extension);
                File.Copy(path, file);
                if (mime == VideoMimeType)
                {
                    Directory.CreateDirectory(thumbnail_dir);
                    var decoder = AppSetting.MEDIA_DECODER;
                    var size = decoder.GetVideoResolution(path);
                    // The frame the decoder returns for 0.5f feeds every thumbnail and is disposed
                    // once they are written.
                    using (var frame = decoder.GetVideoFrame(path, 0.5f))
                    {
                        var pixels = new int[] { ThumbnailHigh, ThumbnailMedium, ThumbnailLow }.Where(x => SizeScale.IsScalable(x, size)).ToArray();
                        if (pixels.Length == 0)
                        {
                            decoder.CreateFile(frame, NewThumbnailPath(thumbnail_dir, size));
                        }
                        else
                        {
                            decoder.SaveImage(
                                frame,
                                pixels,
                                pixels.Select(x => NewThumbnailPath(thumbnail_dir, SizeScale.Rescale(x, size))).ToArray()
                            );
                        }
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// Path.GetExtension gives null only for a null PATH; an empty extension maps to the
        /// application type. Thumbnails are looked up only for an existing image or video. If no
        /// low thumbnail is found, medium and high are left unchanged.
        /// </summary>
        private static void BindValue(DOCUMENT document)
        {
            var extension = Path.GetExtension(document.PATH)?.ToLower();
            if (extension == null)
            {
                return;
            }
            document.EXISTED = File.Exists(document.PATH);
            document.MIME_TYPE = GetMimeTypeFromExtension(extension);
            if (document.EXISTED)
            {
                if (document.MIME_TYPE == ImageMimeType || document.MIME_TYPE == VideoMimeType)
                {
                    var thumb = Path.GetDirectoryName(document.PATH).PathCombine(ThumbnailFolderName);
                    document.THUMBNAIL_LOW = GetThumbnailPreference(thumb, ThumbnailLow);
                    if (document.THUMBNAIL_LOW == null)
                    {
                        return;
                    }
                    document.THUMBNAIL_MEDIUM = GetThumbnailPreference(thumb, ThumbnailMedium);
                    document.THUMBNAIL_HIGH = GetThumbnailPreference(thumb, ThumbnailHigh);
                }
            }
        }

        /// <summary>
        /// Only *.jpg files named NxM count, each keyed by its larger side and sorted ascending. It
        /// picks the largest key not above pixel, else the smallest: with 480x360, 360x270 and
        /// 240x180, pixel 360 picks 360x270; with only 640x480, it falls back to 640x480. With no
        /// match, the default pair's null Key is returned.
        /// </summary>
        private static string GetThumbnailPreference(string directory, int pixel)
        {
            if (!Directory.Exists(directory))
            {
                return null;
            }
            var files = Directory.GetFiles(directory, "*.jpg")
                                 .Where(x => Regex.IsMatch(Path.GetFileNameWithoutExtension(x), @"^[\d]+x[\d]+$"))
                                 .ToDictionary(x => x, x => Path.GetFileNameWithoutExtension(x).Split('x').Select(v => int.Parse(v)).Max())
                                 .OrderBy(x => x.Value)
                                 .ToList();
            return files.LastOrDefault(x => x.Value <= pixel).Key ?? files.FirstOrDefault().Key;
        }

        /// <summary>
        /// Produces the WidthxHeight.jpg names that GetThumbnailPreference matches.
        /// </summary>
        private static string NewThumbnailPath(string directory, Size size)
            => directory.PathCombine($"{size.Width}x{size.Height}{ThumbnailExtension}");
        public DocumentManager Clone() => new DocumentManager(Document, Trash);
        object ICloneable.Clone() => Clone();
    }
}
