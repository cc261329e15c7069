/*
 * Runs convolution edge detection on System.Drawing bitmaps: each public filter picks its kernels
 * from Matrix and hands them to convolve, which copies the source into a 32bpp ARGB byte array,
 * can turn it gray, applies the kernels to the blue, green and red bytes of each pixel and writes
 * the results into a new opaque bitmap. The Laplacian-of-Gaussian filters chain two passes, a gray
 * smoothing pass and an edge pass over its output, and dispose the intermediate bitmap. The source
 * bitmap is only read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using ImageOverlayUtility.src.Filters;

namespace ImageOverlayUtility.EdgeDetection
{
	/// <summary>
	/// Edge-detection filters, each returning a new bitmap. With grayscale the picture is turned to
	/// gray first; otherwise each colour channel is filtered on its own. The filters "of Gaussian"
	/// always work in gray: they smooth the picture before the Laplacian.
	/// </summary>
	public static class ExtBitmap
	{
		public static Bitmap KirschFilter(Bitmap source, bool grayscale)
		{
			return convolve(source, grayscale, Matrix.Kirsch);
		}

		public static Bitmap Laplacian3x3Filter(Bitmap source, bool grayscale)
		{
			return convolve(source, grayscale, Matrix.Laplacian3x3);
		}

		public static Bitmap Laplacian3x3OfGaussian3x3Filter(Bitmap source)
		{
			// The smoothed picture is already gray, so filtering its channels separately still
			// gives gray; the using disposes it once the new result bitmap exists.
			using (Bitmap smoothed = convolve(source, true, Matrix.Gaussian3x3))
				return convolve(smoothed, false, Matrix.Laplacian3x3);
		}

		public static Bitmap Laplacian3x3OfGaussian5x5Filter1(Bitmap source)
		{
			using (Bitmap smoothed = convolve(source, true, Matrix.Gaussian5x5Type1))
				return convolve(smoothed, false, Matrix.Laplacian3x3);
		}

		public static Bitmap Laplacian3x3OfGaussian5x5Filter2(Bitmap source)
		{
			using (Bitmap smoothed = convolve(source, true, Matrix.Gaussian5x5Type2))
				return convolve(smoothed, false, Matrix.Laplacian3x3);
		}

		public static Bitmap Laplacian5x5Filter(Bitmap source, bool grayscale)
		{
			return convolve(source, grayscale, Matrix.Laplacian5x5);
		}

		public static Bitmap Laplacian5x5OfGaussian3x3Filter(Bitmap source)
		{
			using (Bitmap smoothed = convolve(source, true, Matrix.Gaussian3x3))
				return convolve(smoothed, false, Matrix.Laplacian5x5);
		}

		public static Bitmap Laplacian5x5OfGaussian5x5Filter1(Bitmap source)
		{
			using (Bitmap smoothed = convolve(source, true, Matrix.Gaussian5x5Type1))
				return convolve(smoothed, false, Matrix.Laplacian5x5);
		}

		public static Bitmap Laplacian5x5OfGaussian5x5Filter2(Bitmap source)
		{
			using (Bitmap smoothed = convolve(source, true, Matrix.Gaussian5x5Type2))
				return convolve(smoothed, false, Matrix.Laplacian5x5);
		}

		public static Bitmap LaplacianOfGaussianFilter(Bitmap source)
		{
			return convolve(source, true, Matrix.LaplacianOfGaussian);
		}

		public static Bitmap PrewittFilter(Bitmap source, bool grayscale)
		{
			return convolve(source, grayscale, Matrix.PrewittHorizontal, Matrix.PrewittVertical);
		}

		public static Bitmap Sobel3x3Filter(Bitmap source, bool grayscale)
		{
			return convolve(source, grayscale, Matrix.Sobel3x3Horizontal, Matrix.Sobel3x3Vertical);
		}

		/// <summary>
		/// A pair of kernels gives the length of the gradient they measure; a single kernel, or a
		/// compass set, gives its strongest response. Pixels beyond the border repeat the edge pixel.
		/// </summary>
		private static Bitmap convolve(Bitmap source, bool grayscale, params double[][,] kernels)
		{
			int width = source.Width;
			int height = source.Height;
			byte[] pixels = readPixels(source);
			if (grayscale)
				toGrayscale(pixels);

			byte[] result = new byte[pixels.Length];
			// Every kernel in a set must share the size of the first: 3x3 gives a radius of 1 and
			// 5x5 a radius of 2.
			int radius = kernels[0].GetLength(0) / 2;
			double[] responses = new double[kernels.Length];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Rows of a 32bpp image need no padding, so a pixel's bytes start at (y *
					// width + x) * 4.
					int index = (y * width + x) * 4;
					// Only blue, green and red are filtered; alpha is set below.
					for (int channel = 0; channel < 3; channel++)
					{
						for (int k = 0; k < kernels.Length; k++)
						{
							double sum = 0;
							for (int ky = -radius; ky <= radius; ky++)
							{
								// Clamping repeats the edge row and column: at x = 0 with radius
								// 2, the samples at -2 and -1 both read column 0.
								int sampleY = Math.Min(Math.Max(y + ky, 0), height - 1);
								for (int kx = -radius; kx <= radius; kx++)
								{
									int sampleX = Math.Min(Math.Max(x + kx, 0), width - 1);
									sum += pixels[(sampleY * width + sampleX) * 4 + channel] * kernels[k][ky + radius, kx + radius];
								}
							}
							responses[k] = sum;
						}
						// A pair combines as a gradient length, so responses of 30 and 40 give 50.
						// A single kernel gives its own response and Kirsch's eight give the
						// largest.
						double value = kernels.Length == 2 ? Math.Sqrt(responses[0] * responses[0] + responses[1] * responses[1]) : responses.Max();
						// Rounded and clamped into a byte: -12 becomes 0 and 300 becomes 255, so
						// negative responses show as black.
						result[index + channel] = (byte)Math.Min(Math.Max(Math.Round(value), 0), 255);
					}
					// Output is fully opaque whatever the source alpha was.
					result[index + 3] = 255;
				}
			}
			return writePixels(result, width, height);
		}

		/// <summary>
		/// Luminosity; the bytes of a 32bpp ARGB pixel run blue, green, red, alpha.
		/// </summary>
		private static void toGrayscale(byte[] pixels)
		{
			for (int index = 0; index < pixels.Length; index += 4)
				pixels[index] = pixels[index + 1] = pixels[index + 2] = (byte)(0.07 * pixels[index] + 0.72 * pixels[index + 1] + 0.21 * pixels[index + 2]);
		}

		private static byte[] readPixels(Bitmap source)
		{
			// Asking LockBits for Format32bppArgb converts any source format, so the copy is four
			// bytes per pixel whatever the bitmap holds.
			BitmapData data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] pixels = new byte[source.Width * source.Height * 4];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			source.UnlockBits(data);
			return pixels;
		}

		private static Bitmap writePixels(byte[] pixels, int width, int height)
		{
			// The caller owns the returned bitmap and must dispose it.
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			bitmap.UnlockBits(data);
			return bitmap;
		}
	}
}
