using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageOverlayUtility.Helpers
{
    public static class HelperMethods
    {
        /// <summary>
        /// Every getter below reads this assembly, the one that defines HelperMethods.
        /// </summary>
        private static readonly Assembly assembly = typeof(HelperMethods).Assembly;

        public static string getApplicationDirectory()
        {
            return Path.GetDirectoryName(assembly.Location);
        }

        public static string getApplicationName()
        {
            // GetCustomAttribute gives null when the attribute is absent, and then .Title throws;
            // SingleInstance builds its mutex name and window message from this title.
            return assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
        }

        public static Version getApplicationVersion()
        {
            return assembly.GetName().Version;
        }

        public static string getCopyright()
        {
            return assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
        }

        public static string getCompany()
        {
            return assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
        }

        public static string getDescription()
        {
            return assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description;
        }

        #region Web Pages

        /// <summary>
        /// Shaped as a RoutedEventHandler so it can be attached straight to a Click event; sender
        /// and e are unused.
        /// </summary>
        public static void openUpgradePage(object sender, RoutedEventArgs e)
        {
            Process.Start(Properties.Resources.upgradeURL);
        }

        public static void openDownloadPage(object sender, RoutedEventArgs e)
        {
            Process.Start(Properties.Resources.downloadURL);
        }

        public static void openContactPage(object sender, RoutedEventArgs e)
        {
            Process.Start(Properties.Resources.contactURL);
        }

        public static void openDonationsPage(object sender, RoutedEventArgs e)
        {
            Process.Start(Properties.Resources.donationsURL);
        }

        public static void openWebsite(object sender, RoutedEventArgs e)
        {
            Process.Start(Properties.Resources.websiteURL);
        }
        #endregion

        #region Image Conversions

        /// <summary>
        /// The copy goes through PNG, which keeps the alpha channel, and is detached from the stream.
        /// </summary>
        public static System.Drawing.Bitmap BitmapFromBitmapImage(BitmapImage bitmapImage)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(stream);
                // A GDI+ Bitmap read from a stream needs that stream for its whole life, so it is
                // copied into a new Bitmap before the stream is disposed.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream))
                    return new System.Drawing.Bitmap(bitmap);
            }
        }

        public static BitmapImage BitmapImageFromBitmap(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                // Saving leaves the position at the end, so without rewinding the decoder would
                // find no data.
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = stream;
                // OnLoad decodes during EndInit, so the stream can be disposed on return; it stays
                // as StreamSource, which ImageBehavior.SetAnimatedSource reads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
        #endregion

        #region Color Conversions

        public static System.Drawing.Color DrawingColorFromMediaBrush(Brush brush)
        {
            // Works only for a SolidColorBrush; any other brush makes this cast throw
            // InvalidCastException.
            return DrawingColorFromMediaColor(((SolidColorBrush)brush).Color);
        }

        public static SolidColorBrush SolidColorBrushFromMediaColor(Color color)
        {
            return new SolidColorBrush(color);
        }

        public static Color MediaColorFromDrawingColor(System.Drawing.Color color)
        {
            // The bytes are copied but not the name: the handlesColor1 default, Highlight, becomes
            // a plain colour with whatever ARGB the current Windows scheme gives it.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Color DrawingColorFromMediaColor(Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        #endregion
    }
}
