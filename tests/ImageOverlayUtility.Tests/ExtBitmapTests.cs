/*
 * Runs each ExtBitmap edge filter on a 20 by 20 picture whose halves are black and white. It
 * checks that pixels beside the edge come out bright while both flat halves come out opaque black.
 * The filters dictionary maps the names in the theory's InlineData to calls, and filters that take
 * a second argument get false for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ImageOverlayUtility.EdgeDetection;
using Xunit;

namespace ImageOverlayUtility.Tests
{
    public class ExtBitmapTests
    {
        /// <summary>
        /// Keys must match the InlineData strings exactly, or the lookup in the test throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, Func<Bitmap, Bitmap>> filters = new Dictionary<string, Func<Bitmap, Bitmap>>
        {
            { "kirsch", bitmap => ExtBitmap.KirschFilter(bitmap, false) },
            { "laplacian3x3", bitmap => ExtBitmap.Laplacian3x3Filter(bitmap, false) },
            { "laplacian3x3ofgaussian3x3", ExtBitmap.Laplacian3x3OfGaussian3x3Filter },
            { "laplacian3x3ofgaussian5x5_1", ExtBitmap.Laplacian3x3OfGaussian5x5Filter1 },
            { "laplacian3x3ofgaussian5x5_2", ExtBitmap.Laplacian3x3OfGaussian5x5Filter2 },
            { "laplacian5x5", bitmap => ExtBitmap.Laplacian5x5Filter(bitmap, false) },
            { "laplacian5x5ofgaussian3x3", ExtBitmap.Laplacian5x5OfGaussian3x3Filter },
            { "laplacian5x5ofgaussian5x5_1", ExtBitmap.Laplacian5x5OfGaussian5x5Filter1 },
            { "laplacian5x5ofgaussian5x5_2", ExtBitmap.Laplacian5x5OfGaussian5x5Filter2 },
            { "laplacianofgaussian", ExtBitmap.LaplacianOfGaussianFilter },
            { "prewitt", bitmap => ExtBitmap.PrewittFilter(bitmap, false) },
            { "sobel3x3", bitmap => ExtBitmap.Sobel3x3Filter(bitmap, false) },
        };

        /// <summary>
        /// Black on the left, white from column 10: one vertical edge.
        /// </summary>
        private static Bitmap halfBlackHalfWhite()
        {
            // The two-argument Bitmap constructor gives a 32-bit ARGB image, which Clear then
            // fills with opaque black.
            Bitmap bitmap = new Bitmap(20, 20);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Black);
                // The rectangle starts at x 10 and is 10 wide, so it covers columns 10 to 19 and
                // the edge lies between columns 9 and 10.
                graphics.FillRectangle(Brushes.White, 10, 0, 10, 20);
            }
            return bitmap;
        }

        [Theory]
        [InlineData("kirsch")]
        [InlineData("laplacian3x3")]
        [InlineData("laplacian3x3ofgaussian3x3")]
        [InlineData("laplacian3x3ofgaussian5x5_1")]
        [InlineData("laplacian3x3ofgaussian5x5_2")]
        [InlineData("laplacian5x5")]
        [InlineData("laplacian5x5ofgaussian3x3")]
        [InlineData("laplacian5x5ofgaussian5x5_1")]
        [InlineData("laplacian5x5ofgaussian5x5_2")]
        [InlineData("laplacianofgaussian")]
        [InlineData("prewitt")]
        [InlineData("sobel3x3")]
        public void FilterFindsTheEdgeAndLeavesFlatAreasDark(string algorithm)
        {
            Bitmap filtered = filters[algorithm](halfBlackHalfWhite());

            int strongestAtEdge = 0;
            // Columns 8 to 11 of row 10 straddle the edge, and taking the largest green value
            // there passes a filter whichever side of the edge it puts its response on.
            for (int x = 8; x < 12; x++)
                strongestAtEdge = Math.Max(strongestAtEdge, filtered.GetPixel(x, 10).G);
            // A value above 40 out of 255 counts as an edge, and the message carries the algorithm
            // name and the value found.
            Assert.True(strongestAtEdge > 40, algorithm + " found no edge: " + strongestAtEdge);
            // Columns 2 and 17 are each 7 columns from the nearest pixel of the other colour, so
            // any colour there means the filter responds to flat areas; alpha must also be 255.
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), filtered.GetPixel(2, 10));
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), filtered.GetPixel(17, 10));
        }
    }
}
