namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// Which way the headers of a tab control are turned.
    /// </summary>
    public enum TabRotation
    {
        Upward,
        Clockwise,
        Counterclockwise
    }
}
