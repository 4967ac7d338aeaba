using AndroidX.DocumentFile.Provider;
using System;
using Uri = Android.Net.Uri;
using Stream = System.IO.Stream;

namespace EnumChildAnchorIndices
{
    public class SetControl
    {
        public DocumentFile DocumentFile;
        public string FullPath;

        private byte[] _CurrentBuffer;
        /// <summary>
        /// Loaded on first access and cached; a read failure throws and leaves the cache null so
        /// the next access retries.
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
        private static byte[] ReadAllBytes(Uri uri)
        {
            Stream inputStream = null;
            try
            {
                inputStream = Activity1.InstanceField.ContentResolver.OpenInputStream(uri);
                // Sized from the stream's Length; if fewer bytes arrive the tail stays zero rather
                // than the array shrinking.
                byte[] output = new byte[inputStream.Length];
                int offset = 0;
                while (offset < output.Length)
                {
                    int read = inputStream.Read(output, offset, output.Length - offset);
                    if (read <= 0)
                    {
                        break;
                    }
                    offset += read;
                }
                return output;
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
