/*
 * Receives location updates requested by Activity1 and forwards each fix to the game; provider and
 * status changes are ignored.
 */
using Android.Locations;
using Android.OS;
using System;

namespace EnumChildAnchorIndices
{
    /// <summary>
    /// Activity1 creates a new instance for each RequestLocationUpdates call.
    /// </summary>
    public class LocationListener : Java.Lang.Object, ILocationListener
    {
        /// <summary>
        /// Forwards each location to the game, or to the reflected OnLocationChanged method when no
        /// GameBase is set.
        /// </summary>
        public void OnLocationChanged(Android.Locations.Location  location)
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.OnLocationChanged(location);
            }
            else if(CoreBinding.InstanceField.OnLocationChangedMethod != null)
            {
                CoreBinding.InstanceField.OnLocationChangedMethod.Invoke(CoreBinding.InstanceField.Core, new Object[] { location });
            }
        }

        /// <summary>
        /// These callbacks are required by ILocationListener and do nothing here.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras)
        {
        }
    }
}
