namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// How the shape of a rating element is stretched.
    /// </summary>
    public enum RatingStretch
    {
        None,
        Uniform,
        Fill
    }
}
