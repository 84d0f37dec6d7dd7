namespace MindFusion.DataViews.Silverlight
{
	public partial class TimeRangeCollection
	{
		/// <summary>
		/// True while JoinAdjacent changes the collection.
		/// </summary>
		private bool isMerging;
	}
}
