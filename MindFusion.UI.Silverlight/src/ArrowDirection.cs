namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// The arrow key that moves the focus date of a calendar cell.
    /// </summary>
    public enum ArrowDirection
    {
        Left,
        Up,
        Right,
        Down
    }
}
