namespace UI.Controller
{
    /// <summary>
    /// UI layers, bottom to top: a window on a later layer is drawn above every window on an earlier one.
    /// </summary>
    public enum UILevel
    {
        NORMAL,
        HIGHT,
        TOP_TOP
    }
}
