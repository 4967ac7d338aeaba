/*
 * Forwards each sensor reading to the game, through CoreBinding's GameMain or else its reflected
 * method on Core.
 */
using Android.Hardware;
using System;

namespace EnumChildAnchorIndices
{
    //自定义监听器类，实现SensorEventListener接口
    public class SensorListener : Java.Lang.Object, ISensorEventListener
    {
        public void OnSensorChanged(SensorEvent sensorEvent)
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.OnSensorChanged(sensorEvent);
            }
            else if (CoreBinding.InstanceField.OnSensorChangedMethod != null)
            {
                CoreBinding.InstanceField.OnSensorChangedMethod.Invoke(CoreBinding.InstanceField.Core, new Object[] { sensorEvent });
            }
        }

        /// <summary>
        /// Accuracy changes are ignored.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }
    }
}
