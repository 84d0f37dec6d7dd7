/*
 * Counts calls and sums elapsed wall-clock time per name in a shared static dictionary. StartTimer
 * creates a name's Sample on first use, counts the hit and stamps the start; StopTimer adds the
 * time since that stamp. Both calls vanish unless the caller compiles with DEBUG.
 */
namespace App.UndoRedo
{
	using System;

	#region Helper Type
	internal class Sample
	{
		internal string name;
		internal long hits;
		internal TimeSpan totalTime;
		internal DateTime startTime;
	}
	#endregion
}

namespace MindFusion.DataViews.Silverlight
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using App.UndoRedo;

	public static class PerfTimer
	{
		private static Dictionary<string, Sample> _Groups = new Dictionary<string, Sample>();

		[System.Diagnostics.Conditional("DEBUG")]
		internal static void StartTimer(string name)
		{
			

			Sample _d;
			if (!_Groups.TryGetValue( name, out _d) )
				_Groups[name] = _d = new Sample() { name = name };


			_d.hits += 1;
			_d.startTime = DateTime.Now;
		}

		[System.Diagnostics.Conditional("DEBUG")]
		internal static void StopTimer(string name)
		{
			// Throws KeyNotFoundException if no StartTimer has run for this name.
			var g = _Groups[name];
			g.totalTime += (DateTime.Now - g.startTime);
		}

        public static void PrintStats()
        {
            var _orderedList = _Groups.OrderBy((item) =>
            {
                return item.Key;
            });
            foreach (var p in _orderedList)
            {
            }
        }
        public static void Reset()
        {
            _Groups.Clear();
        }	
	}
}
