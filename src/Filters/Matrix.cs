/*
 * Supplies the kernels that ExtBitmap convolves, as 3x3 or 5x5 double arrays indexed by row, then
 * column. Each property builds a new array on every read, so divide can scale a Gaussian in place
 * and no caller can change what another one gets.
 */
namespace ImageOverlayUtility.src.Filters
{
	/// <summary>
	/// The convolution kernels of the edge-detection filters. Smoothing kernels are divided by their sum.
	/// </summary>
	public static class Matrix
	{
		public static double[,] Laplacian3x3
		{
			get
			{
				// The weights sum to zero, 8 against eight -1s, so a flat area gives 0 and only
				// changes in brightness show.
				return new double[,] { { -1, -1, -1 },
				                       { -1,  8, -1 },
				                       { -1, -1, -1 } };
			}
		}

		public static double[,] Laplacian5x5
		{
			get
			{
				// The 24 at the centre balances the twenty-four -1s around it.
				return new double[,] { { -1, -1, -1, -1, -1 },
				                       { -1, -1, -1, -1, -1 },
				                       { -1, -1, 24, -1, -1 },
				                       { -1, -1, -1, -1, -1 },
				                       { -1, -1, -1, -1, -1 } };
			}
		}

		public static double[,] LaplacianOfGaussian
		{
			get
			{
				// Also sums to zero: 16 at the centre against -16 in the cells around it.
				return new double[,] { {  0,  0, -1,  0,  0 },
				                       {  0, -1, -2, -1,  0 },
				                       { -1, -2, 16, -2, -1 },
				                       {  0, -1, -2, -1,  0 },
				                       {  0,  0, -1,  0,  0 } };
			}
		}

		public static double[,] Gaussian3x3
		{
			get
			{
				// 1+2+1+2+4+2+1+2+1 = 16, so after dividing, the weights sum to 1 and smoothing
				// keeps the overall brightness.
				return divide(new double[,] { { 1, 2, 1 },
				                              { 2, 4, 2 },
				                              { 1, 2, 1 } }, 16);
			}
		}

		public static double[,] Gaussian5x5Type1
		{
			get
			{
				// The rows sum to 17, 38, 49, 38 and 17, which makes 159.
				return divide(new double[,] { { 2,  4,  5,  4, 2 },
				                              { 4,  9, 12,  9, 4 },
				                              { 5, 12, 15, 12, 5 },
				                              { 4,  9, 12,  9, 4 },
				                              { 2,  4,  5,  4, 2 } }, 159);
			}
		}

		public static double[,] Gaussian5x5Type2
		{
			get
			{
				// The rows sum to 16, 64, 96, 64 and 16, which makes 256.
				return divide(new double[,] { { 1,  4,  6,  4, 1 },
				                              { 4, 16, 24, 16, 4 },
				                              { 6, 24, 36, 24, 6 },
				                              { 4, 16, 24, 16, 4 },
				                              { 1,  4,  6,  4, 1 } }, 256);
			}
		}

		public static double[,] Sobel3x3Horizontal
		{
			get
			{
				// Responds to brightness rising from left to right, and its vertical partner to
				// brightness falling from top to bottom; convolve combines the two.
				return new double[,] { { -1, 0, 1 },
				                       { -2, 0, 2 },
				                       { -1, 0, 1 } };
			}
		}

		public static double[,] Sobel3x3Vertical
		{
			get
			{
				return new double[,] { {  1,  2,  1 },
				                       {  0,  0,  0 },
				                       { -1, -2, -1 } };
			}
		}

		public static double[,] PrewittHorizontal
		{
			get
			{
				return new double[,] { { -1, 0, 1 },
				                       { -1, 0, 1 },
				                       { -1, 0, 1 } };
			}
		}

		public static double[,] PrewittVertical
		{
			get
			{
				return new double[,] { {  1,  1,  1 },
				                       {  0,  0,  0 },
				                       { -1, -1, -1 } };
			}
		}

		/// <summary>
		/// The eight compass kernels: the first looks for an edge to the north, and each next one
		/// turns the outer ring one step clockwise.
		/// </summary>
		public static double[][,] Kirsch
		{
			get
			{
				// Three 5s and five -3s sum to zero, and the centre cell stays 0.
				double[] ring = { 5, 5, 5, -3, -3, -3, -3, -3 };
				// The outer cells in clockwise order from the top-left corner, so ring positions 0
				// to 2 fill the top row.
				int[,] ringCells = { { 0, 0 }, { 0, 1 }, { 0, 2 }, { 1, 2 }, { 2, 2 }, { 2, 1 }, { 2, 0 }, { 1, 0 } };
				double[][,] kernels = new double[8][,];
				for (int turn = 0; turn < 8; turn++)
				{
					kernels[turn] = new double[3, 3];
					for (int cell = 0; cell < 8; cell++)
						kernels[turn][ringCells[cell, 0], ringCells[cell, 1]] = ring[(cell - turn + 8) % 8];
				}
				return kernels;
			}
		}

		private static double[,] divide(double[,] kernel, double sum)
		{
			// Scales the array in place and returns the same array.
			for (int y = 0; y < kernel.GetLength(0); y++)
				for (int x = 0; x < kernel.GetLength(1); x++)
					kernel[y, x] /= sum;
			return kernel;
		}
	}
}
