// Stand-in for the Java runtime types of Mono.Android that src/ uses, run on .NET.
using System;
using System.IO;

namespace Java.Lang
{
    public class Object
    {
    }

    public class Throwable : Exception
    {
        public Throwable(string message, Exception cause) : base(message, cause)
        {
        }

        public static Throwable FromException(Exception e) => e as Throwable ?? new Throwable(e.Message, e);

        public override string ToString() => InnerException?.ToString() ?? base.ToString();
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread thread, Throwable ex);
        }

        // The runtime hands each exception that nothing caught to the default handler, as a Throwable.
        static Thread()
        {
            // The handler gets a new Thread here, not the thread that threw as on Android.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                DefaultUncaughtExceptionHandler?.UncaughtException(new Thread(), Throwable.FromException((Exception)e.ExceptionObject));
        }

        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public bool CanRead()
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.EnumerateFileSystemEntries(path).GetEnumerator().MoveNext();
                    return true;
                }
                using (System.IO.File.OpenRead(path))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
