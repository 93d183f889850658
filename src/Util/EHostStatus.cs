namespace BatteryWidgetAddin.Util
{
    /// <summary>
    /// Status of the widget host process, as ProcessUtil reports it.
    /// </summary>
    public enum EHostStatus
    {
        Alive = 0,
        Dead = 1,
        StatusGetError = -1
    }
}
