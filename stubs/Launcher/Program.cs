// Stand-in for the Android host's part in starting the app: it creates the MainLauncher activity
// named on the command line and calls its OnCreate, as the system does when the app's icon is tapped.
using System;
using System.Reflection;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Launcher EnumChildAnchorIndices.Activity1 | Content_Type.Activity1");
            System.Environment.Exit(2);
        }
        var activityType = typeof(CoreBinding).Assembly.GetType(args[0], true);
        var activity = Activator.CreateInstance(activityType);
        activityType.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null });
    }
}
