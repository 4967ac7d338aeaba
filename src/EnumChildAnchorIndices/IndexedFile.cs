/*
 * Stands for one indexed file, reached through a storage-access DocumentFile or a local path; its
 * contents are read on the first use of Bytes and then kept.
 */
using AndroidX.DocumentFile.Provider;
using System;
using Uri = Android.Net.Uri;
using Stream = System.IO.Stream;

namespace EnumChildAnchorIndices
{
    public class IndexedFile
    {
        public DocumentFile DocumentFile;
        public string FullPath;

        private byte[] _CurrentBuffer;
        /// <summary>
        /// A DocumentFile that isn't a folder is read through the content resolver; otherwise
        /// FullPath is read from disk. A null result isn't cached, so a later get tries again, and
        /// read errors reach the caller.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                if (_CurrentBuffer == null)
                {
                    if (DocumentFile != null && !DocumentFile.IsDirectory)
                    {
                        _CurrentBuffer = ReadAllBytes(DocumentFile.Uri);
                    }
                    else if (!string.IsNullOrWhiteSpace(FullPath))
                    {
                        _CurrentBuffer = System.IO.File.ReadAllBytes(FullPath);
                    }
                }
                return _CurrentBuffer;
            }
        }
        /// <summary>
        /// The stream is closed in finally even when the copy fails.
        /// </summary>
        private static byte[] ReadAllBytes(Uri uri)
        {
            Stream inputStream = null;
            try
            {
                inputStream = Activity1.InstanceField.ContentResolver.OpenInputStream(uri);
                // A content resolver's stream can't tell its Length, so it is read to its end.
                var output = new System.IO.MemoryStream();
                inputStream.CopyTo(output);
                return output.ToArray();
            }
            finally
            {
                if (inputStream != null)
                {
                    inputStream.Close();
                }
            }
        }
    }
}
