using System.Collections.Generic;
using Android.Hardware;
using Microsoft.Xna.Framework;

namespace GameDreamFactoryAndroidBase
{
    /// <summary>
    /// The launcher activity as the loaded core game sees it: the file service and the device
    /// listeners that each Activity1 provides.
    /// </summary>
    public abstract class ActivityBase : AndroidGameActivity
    {
        public abstract void GetAllFiles(string path, Dictionary<string, byte[]> files);

        public abstract byte[] ReadAllBytes(string path);

        public abstract void RegisterListener(Sensor sensor, SensorDelay delay);

        public abstract void RequestLocationUpdates(string provider, long minTime, float minDistance);
    }
}
