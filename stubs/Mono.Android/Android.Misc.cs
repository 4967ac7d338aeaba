// Stand-in for the smaller namespaces of Mono.Android that src/ uses.
using System;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// Uri does not override Equals here, so two Uri objects with the same text are unequal,
    /// whereas Android's Uri compares their text; the code here compares ToString() results
    /// instead.
    /// </summary>
    public class Uri : Java.Lang.Object
    {
        private readonly string uriString;

        private Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => uriString;
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        public const string ExtraInitialUri = "android.provider.extra.INITIAL_URI";
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>
    /// A Java InputStream as .NET sees it, as ContentResolver.OpenInputStream returns it: it reads
    /// forward only, so it can't seek or tell its Length.
    /// </summary>
    public class InputStreamInvoker : System.IO.Stream
    {
        private readonly System.IO.Stream input;

        public InputStreamInvoker(System.IO.Stream input)
        {
            this.input = input;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => input.Read(buffer, offset, count);
        public override long Seek(long offset, System.IO.SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override void Flush()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                input.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public static class ResourceIdManager
    {
        // The resource ids are fixed in Resource.Designer.cs; no library resources are merged here.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
    }

    public interface IMenu
    {
    }

    public interface IMenuItem
    {
    }
}
