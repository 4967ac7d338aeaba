using System;
using System.Reflection;
using GameDreamFactoryAndroidBase;

/// <summary>
/// Holds either a direct GameBase or a reflected target plus methods; every forwarder tries
/// GameMain first and falls back to these MethodInfos invoked on Core.
/// </summary>
public class CoreBinding
{
    public GameBase GameMain;
    public Object Core;
    public MethodInfo UpdateMethod;
    public MethodInfo DrawMethod;
    public MethodInfo UnloadContentMethod;
    public MethodInfo OnSensorChangedMethod;
    public MethodInfo OnLocationChangedMethod;
    public MethodInfo OnCreateOptionsMenuMethod;
    public MethodInfo OnOptionsItemSelectedMethod;
    public MethodInfo NotifyMethod;
    public MethodInfo OnActivityResultMethod;
    public MethodInfo OnRequestPermissionsResultMethod;

    public static CoreBinding InstanceField = new CoreBinding();
}
