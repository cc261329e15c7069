using System.Collections.Generic;

namespace ImageOverlayUtility.src.AppLogic
{
	/// <summary>
	/// The opacity levels a key steps the overlay through: evenly spaced down from 100%, so a length
	/// of 4 gives 100, 75, 50 and 25.
	/// </summary>
	public static class OpacityChain
	{
		public static List<double> build(int length)
		{
			List<double> levels = new List<double>();
			for (int i = 0; i < length; i++)
				levels.Add(100.0 - i * 100.0 / length);
			return levels;
		}

		/// <summary>
		/// The first level below the current opacity; below the last level the chain starts again at
		/// the first.
		/// </summary>
		public static double next(List<double> levels, double opacity)
		{
			foreach (double level in levels)
			{
				if (level < opacity)
					return level;
			}
			return levels[0];
		}
	}
}
