/*
 * Saves a crash log with app and device details for an uncaught Java exception, then hands the
 * exception to the default handler that was installed before. A single static instance exists.
 * init stores the application context, remembers the previous default handler and installs this
 * instance, so it must run before any crash can be logged.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System;
using System.Text;
using static Java.Lang.Thread;

namespace EnumChildAnchorIndices
{
    /// <summary>
    /// 用来处理未捕获异常的类.
    /// 实现uncaughtException接口
    /// </summary>
    public class CrashHandler : Java.Lang.Object, IUncaughtExceptionHandler
    {
        /// <summary>
        /// The handler that was the default before init; when it is null, nothing is chained.
        /// </summary>
        private static IUncaughtExceptionHandler _defaultHandler;
        private Context _context;

        /// <summary>
        /// Starts with the line written by init and is never cleared, so each write carries
        /// everything logged since then.
        /// </summary>
        StringBuilder _log = new StringBuilder();

        public void UncaughtException(Java.Lang.Thread thread, Java.Lang.Throwable ex)
        {
            //获取发生异常的时间
            try
            {
                _log.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 捕获到异常：" + ex);
                //获取外部存储SD卡的状态，判断是否插入了SD卡

                if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
                {
                    _log.Append("没有SD卡，直接返回：" + Android.OS
                    .Environment.ExternalStorageState);
                    // When storage is not mounted the device info is skipped; the write below
                    // fails quietly and the default handler is still called.
                }
                else
                {
                    //获取包管理者
                    var packageManager = _context.PackageManager;
                    //获取包的信息
                    var packageInfo = packageManager.GetPackageInfo(_context.PackageName, PackageInfoFlags.Activities);
                    //版本名称
                    _log.AppendLine("当前版本号App Version:" + packageInfo.VersionName + "_" + packageInfo.VersionCode.ToString());
                    //安卓版本
                    _log.AppendLine("当前系统OS version:" + Build.VERSION.Release + "_" + Build.VERSION.SdkInt.ToString());
                    //手机制造商
                    _log.AppendLine("制造商Vendor:" + Build.Manufacturer);
                    //手机型号
                    _log.AppendLine("手机型号Model:" + Build.Model);
                    //CPU架构
                    _log.AppendLine("CPU架构CPU ABI:" + Build.CpuAbi);
                }
            }
            catch (Exception e)
            {
                // Errors while collecting details, such as a missing context when init never ran,
                // are logged instead of escaping. This lets the write and the chaining below still
                // happen.
                _log.AppendLine("catch：" + e);
            }

            try
            {
                LauncherGame.WriteLog("logCrash.txt", _log);
            }
            catch (Exception)
            {
            }

            // Chaining lets the previous handler do its usual work once the log is saved.
            if (_defaultHandler != null)
            {
                _defaultHandler.UncaughtException(thread, ex);
            }
        }


        /**
         * 为了保证只有一个CrashHandler实例
         */
        private CrashHandler()
        {

        }

        /** 获取CrashHandler实例 ,单例模式 */
        public static CrashHandler GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Created during type initialization, so GetInstance never returns null.
        /// </summary>
        private static CrashHandler _instance = new CrashHandler();

        /**
         * 初始化,注册Context对象, 获取系统默认的UncaughtException处理器, 设置该CrashHandler为程序的默认处理器
         */
        public void init(Context context)
        {
            // Saved before being replaced, so UncaughtException can chain to it.
            _defaultHandler = DefaultUncaughtExceptionHandler;
            DefaultUncaughtExceptionHandler = this;
            // Keeps the application context rather than the activity, so the handler, which lives
            // for the whole process, doesn't hold the activity.
            _context = context.ApplicationContext;
            _log.AppendLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 开始捕获");
        }
    }
}
