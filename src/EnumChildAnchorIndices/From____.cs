using Android.Locations;
using Android.OS;
using System;

namespace EnumChildAnchorIndices
{
    public class Form修改窗口 : Java.Lang.Object, ILocationListener
    {
        /// <summary>
        /// Forwards each location to the game, or to the reflected RecentlyUsed method when no
        /// GameBase is set.
        /// </summary>
        public void OnLocationChanged(Android.Locations.Location  location)
        {
            if (GetLocales.InstanceField.GameMain != null)
            {
                GetLocales.InstanceField.GameMain.OnLocationChanged(location);
            }
            else if(GetLocales.InstanceField.RecentlyUsed != null)
            {
                GetLocales.InstanceField.RecentlyUsed.Invoke(GetLocales.InstanceField.FormBase_MouseDown, new Object[] { location });
            }
        }

        /// <summary>
        /// Provider and status changes are not forwarded.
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
