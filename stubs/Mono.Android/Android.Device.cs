// Stand-in for the device services of Mono.Android (Android.Hardware, Android.Locations, Android.OS).
// This machine has no sensor or GPS: a reading is delivered through the manager, as the device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Android.Hardware
{
    public enum SensorDelay
    {
        Game = 1,
    }

    public enum SensorStatus
    {
    }

    public class Sensor : Java.Lang.Object
    {
    }

    public class SensorEvent : Java.Lang.Object
    {
        public Sensor Sensor { get; set; }
        public IList<float> Values { get; set; }
    }

    public interface ISensorEventListener
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public class SensorManager : Java.Lang.Object
    {
        public List<(ISensorEventListener Listener, Sensor Sensor, SensorDelay Delay)> Listeners { get; } = new List<(ISensorEventListener, Sensor, SensorDelay)>();

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rateUs)
        {
            // Every call is stored and reported as a success here, whereas Android returns false
            // when the sensor can't be registered.
            Listeners.Add((listener, sensor, rateUs));
            return true;
        }

        /// <summary>The device's part: hands a reading to each listener registered for its sensor.</summary>
        public void Deliver(SensorEvent reading)
        {
            foreach (var registration in Listeners.ToArray())
            {
                if (registration.Sensor == reading.Sensor)
                {
                    registration.Listener.OnSensorChanged(reading);
                }
            }
        }
    }
}

namespace Android.Locations
{
    public enum Availability
    {
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public class LocationManager : Java.Lang.Object
    {
        public List<(string Provider, long MinTime, float MinDistance, ILocationListener Listener)> Listeners { get; } = new List<(string, long, float, ILocationListener)>();

        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            Listeners.Add((provider, minTimeMs, minDistanceM, listener));
        }

        /// <summary>The device's part: hands a location to each listener of its provider.</summary>
        public void Deliver(Location location)
        {
            foreach (var registration in Listeners.ToArray())
            {
                if (registration.Provider == location.Provider)
                {
                    registration.Listener.OnLocationChanged(location);
                }
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    /// <summary>Describes this machine, read from the system.</summary>
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Release and SdkInt here come from the host OS version, so SdkInt is its major number
            /// rather than an Android API level.
            /// </summary>
            public static string Release => System.Environment.OSVersion.Version.ToString();
            public static int SdkInt => System.Environment.OSVersion.Version.Major;
        }

        public static string Manufacturer => ReadDmi("sys_vendor");
        public static string Model => ReadDmi("product_name");
        /// <summary>
        /// This is .NET's architecture name in lower case, such as x64 or arm64, rather than an
        /// Android ABI name such as arm64-v8a.
        /// </summary>
        public static string CpuAbi => RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();

        private static string ReadDmi(string name)
        {
            var path = "/sys/class/dmi/id/" + name;
            return File.Exists(path) ? File.ReadAllText(path).Trim() : "unknown";
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaRemoved = "removed";

        public static string ExternalStorageState => Directory.Exists("/sdcard") ? MediaMounted : MediaRemoved;
    }
}
