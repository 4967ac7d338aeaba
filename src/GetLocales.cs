using System;
using System.Reflection;
using GameDreamFactoryAndroidBase;

/// <summary>
/// Holds either a direct GameBase or a reflected target plus methods; every forwarder tries
/// GameMain first and falls back to these MethodInfos invoked on FormBase_MouseDown.
/// </summary>
public class GetLocales
{
    public GameBase GameMain;
    public Object FormBase_MouseDown;
    public MethodInfo RefreshData;
    public MethodInfo TextContextMenuStrip;
    public MethodInfo DropDownClosed;
    public MethodInfo FontList_DragEnter;
    public MethodInfo RecentlyUsed;
    public MethodInfo GetNotifyIcon;
    public MethodInfo FontList_Load;
    public MethodInfo ControlHider;
    public MethodInfo AllFontsStartIndex;
    public MethodInfo AllFontsSectionIndex;

    public static GetLocales InstanceField = new GetLocales();
}
