/*
 * Checks, for both launcher versions, that a running core gets device events through the activity
 * and that crashes are logged and passed on. Each [Fact] calls Spawn first and returns at once
 * when it yields true; otherwise it runs a shared body with its version. RunWithCore prepares
 * folders under the storage root, launches the activity and waits for the core before running the
 * check. The checks register through the activity, fetch the same process-wide manager with
 * GetSystemService, deliver a reading and look for the core's record of it.
 */
using System;
using System.IO;
using Android.Content;
using Android.Hardware;
using Android.Locations;
using Xunit;
using static Isolated;
using Thread = Java.Lang.Thread;

public class DeviceTests
{
    [Fact]
    public void EnumChildAnchorIndices_hands_sensor_readings_to_the_core() { if (Spawn(this)) return; HandsReadings(Versions.Enum); }

    [Fact]
    public void Content_Type_hands_sensor_readings_to_the_core() { if (Spawn(this)) return; HandsReadings(Versions.ContentType); }

    // The core registers for a sensor through the activity; the device's readings reach the core.
    private static void HandsReadings(Versions version)
    {
        RunWithCore(version, () =>
        {
            var sensor = new Sensor();
            // Listeners[0] is read below, so this must be the first registration with the
            // process-wide SensorManager.
            version.ActivityOf().RegisterListener(sensor, SensorDelay.Game);
            var sensors = (SensorManager)version.ActivityOf().GetSystemService(Context.SensorService);
            Assert.Equal((sensor, SensorDelay.Game), (sensors.Listeners[0].Sensor, sensors.Listeners[0].Delay));
            // Deliver calls each listener synchronously, so the core's entry is already there by
            // the next line.
            sensors.Deliver(new SensorEvent { Sensor = sensor, Values = new[] { 1.5f } });
            Assert.Contains("OnSensorChanged 1.5", version.CoreCalls);
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_hands_locations_to_the_core() { if (Spawn(this)) return; HandsLocations(Versions.Enum); }

    [Fact]
    public void Content_Type_hands_locations_to_the_core() { if (Spawn(this)) return; HandsLocations(Versions.ContentType); }

    // The core asks for a provider's updates at its own time and distance; its locations reach the core.
    private static void HandsLocations(Versions version)
    {
        RunWithCore(version, () =>
        {
            // 1000 and 5 reach the manager as its minTimeMs and minDistanceM, that is,
            // milliseconds and metres.
            version.ActivityOf().RequestLocationUpdates("gps", 1000, 5);
            var locations = (LocationManager)version.ActivityOf().GetSystemService(Context.LocationService);
            Assert.Equal(("gps", 1000L, 5f), (locations.Listeners[0].Provider, locations.Listeners[0].MinTime, locations.Listeners[0].MinDistance));
            locations.Deliver(new Location("gps") { Latitude = 48.5 });
            Assert.Contains("OnLocationChanged 48.5", version.CoreCalls);
        });
    }

    private static void RunWithCore(Versions version, Action whileRunning)
    {
        MakeCore("!GameDreamFactory/IXBETRA.Libs");
        Make("!GameDreamFactory/IXBETRA.Libs/FormXTextures/");
        Launch(version.Activity, game =>
        {
            // The check runs only once the core exists, since it looks for entries in the core's
            // call log.
            Until(() => version.Core() != null, "the core");
            whileRunning();
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_logs_a_crash_and_passes_it_on() { if (Spawn(this)) return; LogsCrashes(Versions.Enum, "CrashHandler"); }

    [Fact]
    public void Content_Type_logs_a_crash_and_passes_it_on() { if (Spawn(this)) return; LogsCrashes(Versions.ContentType, "CrashHandler"); }

    // After the game, OnCreate installs the crash handler before the previous one. A crash is
    // written to logCrash.txt with this machine's details and passed on; without storage it is
    // still passed on.
    private static void LogsCrashes(Versions version, string handlerName)
    {
        var previous = new PreviousHandler();
        // Installed before Launch so that OnCreate finds it as the handler to pass crashes on to.
        Thread.DefaultUncaughtExceptionHandler = previous;
        Make("!GameDreamFactory/Games/");
        Launch(version.Activity, game => Until(() => Field<object>(game, version.List) != null, "the games list"));
        var handler = Thread.DefaultUncaughtExceptionHandler;
        Assert.Equal(handlerName, handler.GetType().Name);

        var thread = new Thread();
        var crash = Java.Lang.Throwable.FromException(new InvalidOperationException("boom"));
        handler.UncaughtException(thread, crash);
        var log = File.ReadAllText("/sdcard/!GameDreamFactory/logCrash.txt");
        // The wrapped exception's ToString gives the .NET type and message, so
        // "System.InvalidOperationException: boom" follows the log's prefix.
        Assert.Contains("捕获到异常：System.InvalidOperationException: boom", log);
        // The version comes from GetPackageInfo, which takes the assembly's informational version
        // and falls back to its Version.
        Assert.Contains("App Version:1.0.0", log);
        Assert.Contains("CPU ABI:" + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant(), log);
        Assert.Equal((thread, crash), (previous.Thread, previous.Crash));

        // With the storage deleted the log can't be written, yet the crash must still reach the
        // previous handler.
        Directory.Delete(Sdcard, true);
        var unmounted = Java.Lang.Throwable.FromException(new InvalidOperationException("no storage"));
        handler.UncaughtException(thread, unmounted);
        Assert.Same(unmounted, previous.Crash);
    }

    private sealed class PreviousHandler : Thread.IUncaughtExceptionHandler
    {
        public Thread Thread;
        public Java.Lang.Throwable Crash;

        /// <summary>
        /// Keeps only the latest call, so Assert.Same on the second crash shows that it overwrote
        /// the first.
        /// </summary>
        public void UncaughtException(Thread thread, Java.Lang.Throwable ex) => (Thread, Crash) = (thread, ex);
    }
}
