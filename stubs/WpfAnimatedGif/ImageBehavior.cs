// Stand-in for the WpfAnimatedGif library, which no package registry here serves. It holds only
// ImageBehavior.SetAnimatedSource, which ImageOverlayWindow.setImage calls, written for this program.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        /// <summary>
        /// Shows the source on the image. A GIF with several frames, loaded from a stream, steps through
        /// them for as long as it is shown; its animation wins over later Source assignments.
        /// </summary>
        public static void SetAnimatedSource(Image image, ImageSource value)
        {
            image.BeginAnimation(Image.SourceProperty, null);
            image.Source = value;

            BitmapImage bitmapImage = value as BitmapImage;
            MemoryStream stream = bitmapImage == null ? null : bitmapImage.StreamSource as MemoryStream;
            if (stream == null)
                return;
            // ToArray still works on the stream that a BitmapImage loaded with OnLoad has closed.
            BitmapDecoder decoder = BitmapDecoder.Create(new MemoryStream(stream.ToArray()), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            if (decoder is GifBitmapDecoder && decoder.Frames.Count > 1)
                image.BeginAnimation(Image.SourceProperty, animate(decoder));
        }

        /// <summary>
        /// Each frame is drawn at its offset over the frames before it, unless the frame before asked
        /// for the picture to be cleared (disposal method 2).
        /// </summary>
        private static ObjectAnimationUsingKeyFrames animate(BitmapDecoder decoder)
        {
            int width = decoder.Frames[0].PixelWidth;
            int height = decoder.Frames[0].PixelHeight;
            ObjectAnimationUsingKeyFrames animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
            TimeSpan time = TimeSpan.Zero;
            BitmapSource background = null;
            foreach (BitmapFrame frame in decoder.Frames)
            {
                BitmapMetadata metadata = frame.Metadata as BitmapMetadata;
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext context = visual.RenderOpen())
                {
                    if (background != null)
                        context.DrawImage(background, new Rect(0, 0, width, height));
                    context.DrawImage(frame, new Rect(query(metadata, "/imgdesc/Left"), query(metadata, "/imgdesc/Top"), frame.PixelWidth, frame.PixelHeight));
                }
                RenderTargetBitmap composed = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                composed.Render(visual);
                composed.Freeze();

                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(composed, KeyTime.FromTimeSpan(time)));
                // The delay is kept in hundredths of a second; like browsers, 0 or 1 plays at 10 frames a second.
                int delay = query(metadata, "/grctlext/Delay");
                time += TimeSpan.FromMilliseconds(delay > 1 ? delay * 10 : 100);
                background = query(metadata, "/grctlext/Disposal") == 2 ? null : composed;
            }
            animation.Duration = time;
            return animation;
        }

        private static int query(BitmapMetadata metadata, string path)
        {
            return metadata != null && metadata.ContainsQuery(path) ? Convert.ToInt32(metadata.GetQuery(path)) : 0;
        }
    }
}
