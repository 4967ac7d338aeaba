using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The launcher keeps its state in statics and loads the core game once a process, as on a phone,
/// so each test body runs in a process of its own (this assembly's Main), on a /sdcard of its own.
/// </summary>
public static class Isolated
{
    public const string Sdcard = "/sdcard";
    private const string Kept = "/sdcard.before-tests";
    private static bool inChild;

    public static int Main(string[] args)
    {
        inChild = true;
        var type = typeof(Isolated).Assembly.GetType(args[0], true);
        try
        {
            type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
            return 0;
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("FAILED: " + e.InnerException);
            return 1;
        }
    }

    /// <summary>
    /// In the test process: runs the calling test again in a child process, with input on its
    /// console, fails when the child fails and returns true. In the child: returns false, and the
    /// test's body goes on.
    /// </summary>
    public static bool Spawn(object test, string input = "", [CallerMemberName] string name = null)
    {
        if (inChild)
        {
            return false;
        }
        Restore();
        if (Directory.Exists(Sdcard))
        {
            Directory.Move(Sdcard, Kept);
        }
        try
        {
            var start = new ProcessStartInfo("dotnet", new[] { typeof(Isolated).Assembly.Location, test.GetType().FullName, name })
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var child = Process.Start(start);
            child.StandardInput.Write(input);
            child.StandardInput.Close();
            var error = child.StandardError.ReadToEndAsync();
            var output = child.StandardOutput.ReadToEndAsync();
            if (!child.WaitForExit(90000))
            {
                child.Kill(true);
                Assert.Fail("timed out: " + name);
            }
            Assert.True(child.ExitCode == 0, output.Result + error.Result);
        }
        finally
        {
            if (Directory.Exists(Sdcard))
            {
                Directory.Delete(Sdcard, true);
            }
            Restore();
        }
        return true;
    }

    // Puts back the /sdcard that a test run moved aside, also after a run that died.
    private static void Restore()
    {
        if (Directory.Exists(Kept))
        {
            if (Directory.Exists(Sdcard))
            {
                Directory.Delete(Sdcard, true);
            }
            Directory.Move(Kept, Sdcard);
        }
    }

    /// <summary>Creates folders (ending in /) and files under /sdcard.</summary>
    public static void Make(params string[] paths)
    {
        foreach (var path in paths)
        {
            var full = Path.Combine(Sdcard, path);
            Directory.CreateDirectory(path.EndsWith("/") ? full : Path.GetDirectoryName(full));
            if (!path.EndsWith("/"))
            {
                File.WriteAllText(full, path);
            }
        }
    }

    /// <summary>Copies the test core and its library into a folder under /sdcard.</summary>
    public static void MakeCore(string folder)
    {
        var coreDir = typeof(Isolated).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "CoreDir").Value;
        Make(folder + "/");
        foreach (var name in new[] { "GameDreamFactoryAndroidCore.dll", "CoreParts.dll" })
        {
            File.Copy(coreDir + name, Path.Combine(Sdcard, folder, name), true);
        }
    }

    /// <summary>
    /// Starts the activity as the launcher does. While its game runs, the system's part runs on a
    /// thread of its own; then the game is closed, and OnCreate returns.
    /// </summary>
    public static void Launch(string activity, Action<Game> whileRunning)
    {
        Exception failure = null;
        var system = new Thread(() =>
        {
            Game game = null;
            try
            {
                Until(() => (game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)) != null);
                whileRunning(game);
            }
            catch (Exception e)
            {
                failure = e;
            }
            game?.Exit();
        });
        system.Start();
        Program.Main(new[] { activity });
        system.Join();
        if (failure != null)
        {
            throw new Exception("while running", failure);
        }
    }

    public static void Until(Func<bool> condition, string what = null, int seconds = 30)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end)
            {
                throw new TimeoutException(what ?? "condition not met");
            }
            Thread.Sleep(20);
        }
    }

    public static T Field<T>(object owner, string name)
    {
        var type = owner as Type ?? owner.GetType();
        return (T)type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner is Type ? null : owner);
    }

    public static List<string> CallsOf(object core) => new List<string>(Field<List<string>>(core, "Calls").ToArray());
}
