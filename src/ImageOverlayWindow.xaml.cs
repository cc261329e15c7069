/*
 * Shows one overlay image in a WPF window that can be dragged, resized from eight handle
 * rectangles, filtered, rotated, scaled, flipped and made click-through. The window shares its
 * ImageOverlayParameters object with the ControlBox. The update methods read those parameters and
 * apply them, while most context-menu handlers flip ControlBox controls instead of changing the
 * window directly. setImage must run before filtering or actual-size sizing, because updateFilters
 * rebuilds from the unfiltered bitmap it stores and setToActualSize uses its pixel size. Moves and
 * resizes are debounced by two 100 ms timers, after which the new values are written to parameters
 * and saved to the application settings.
 */
using ImageOverlayUtility.EdgeDetection;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.src;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace ImageOverlayUtility {

    /// <summary>
    /// Interaction logic for ImageOverlayWindow.xaml
    /// </summary>
    public partial class ImageOverlayWindow : Window {
        /// <summary>
        /// Message number passed to SendMessage by ResizeWindow so the window's own sizing command
        /// runs.
        /// </summary>
        private const int WM_SYSCOMMAND = 274;

        /// <summary>
        /// Unfiltered image as loaded by setImage; every filter pass starts again from this copy.
        /// </summary>
        private BitmapImage bitmapImage;
        /// <summary>
        /// Pixel size of the loaded image, read by setToActualSize.
        /// </summary>
        internal int imageWidth;
        internal int imageHeight;
        internal ControlBox controlBox;
        internal src.ImageOverlay imageOverlay;
        internal src.ImageOverlayParameters parameters;
        internal bool bordersOn { get; private set; }
        internal bool buttonsOn { get; private set; }
        /// <summary>
        /// While true, the move and resize timers skip writing position and size back to parameters
        /// and settings.
        /// </summary>
        internal bool restoringPositionAndSize { get; private set; }
        private HwndSource hwndSource;
        private System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
        private System.Windows.Media.ScaleTransform scaleTransform = new System.Windows.Media.ScaleTransform();
        private const int timerDuration = 100; // ms
        /// <summary>
        /// Debounce timers: each LocationChanged or SizeChanged restarts them, so Elapsed fires
        /// only after 100 ms without further change. Elapsed runs on a thread-pool thread, not the
        /// UI thread.
        /// </summary>
        private System.Timers.Timer moveTimer = new System.Timers.Timer(timerDuration) { Enabled = false };
        private System.Timers.Timer resizeTimer = new System.Timers.Timer(timerDuration) { Enabled = false };

        /// <summary>
        /// InitializeComponent must come first because updateHandles and the handlers use the
        /// XAML-created elements. The HWND hook is added later in SourceInitialized, since the
        /// native handle does not exist yet.
        /// </summary>
        internal ImageOverlayWindow(ControlBox controlBox, src.ImageOverlay imageOverlay) {
            InitializeComponent();

            this.SourceInitialized += new EventHandler(InitializeWindowSource);
            moveTimer.Elapsed += new System.Timers.ElapsedEventHandler(Window_LocationChangeComplete);
            resizeTimer.Elapsed += new System.Timers.ElapsedEventHandler(Window_SizeChangeComplete);

            this.controlBox = controlBox;
            this.imageOverlay = imageOverlay;
            this.parameters = imageOverlay.parameters;
            this.bordersOn = true;
            this.buttonsOn = false;
            this.restoringPositionAndSize = false;
            this.updateHandles();
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// locationX and locationY must have values, because Nullable.Value throws on null. Width
        /// and height are applied only when positive, so a null or zero size leaves the current
        /// size in place.
        /// </summary>
        internal void updatePositionAndSize() {
            this.Left = parameters.locationX.Value;
            this.Top = parameters.locationY.Value;
            if (parameters.width > 0 && parameters.width != null) {
                this.Width = parameters.width.Value;
            }
            if (parameters.height != null && parameters.height > 0 && parameters.height != null) {
                this.Height = parameters.height.Value;
            }
        }

        /// <summary>
        /// The handles take the Display preferences: fill from color 1, outline from color 2.
        /// </summary>
        internal void updateHandles() {
            // All eight handles share one fill brush, one outline brush and one drop-shadow effect
            // built from the current settings. Calling this again after a settings change restyles
            // every handle.
            Properties.Settings settings = Properties.Settings.Default;
            System.Windows.Media.SolidColorBrush fill = HelperMethods.SolidColorBrushFromMediaColor(HelperMethods.MediaColorFromDrawingColor(settings.handlesColor1));
            System.Windows.Media.SolidColorBrush outline = HelperMethods.SolidColorBrushFromMediaColor(HelperMethods.MediaColorFromDrawingColor(settings.handlesColor2));
            System.Windows.Media.Effects.DropShadowEffect dropShadow = new System.Windows.Media.Effects.DropShadowEffect { Opacity = settings.dropShadowOpacity, BlurRadius = settings.dropShadowBlurRadius };
            foreach (System.Windows.Shapes.Rectangle handle in new[] { topBorder, bottomBorder, leftBorder, rightBorder, topLeftBorder, topRightBorder, bottomLeftBorder, bottomRightBorder }) {
                handle.Fill = fill;
                handle.Stroke = outline;
                handle.StrokeThickness = settings.handlesOutlineSize;
                handle.Opacity = settings.handlesOpacity;
                handle.Effect = dropShadow;
            }
        }

        internal void updateOpacity() {
            // The window is only shown when there is an image to show. Showing it here undoes
            // setHidden, which hid the window and set the opacity to zero.
            if (parameters.opacity != null && this.pictureBox.Source != null) {
                this.Show();
                this.Opacity = parameters.opacity.Value / 100;
            }
        }

        internal void updateRotation() {
            if (parameters.rotation != null) {
                // Replaces only the rotation part. transform() keeps the current scale and flip.
                this.rotate((double)parameters.rotation.Value);
            }
        }

        internal void updateScale() {
            if (parameters.scale != null) {
                // Scale is stored as a percentage and converted to a factor here. For example, 150
                // becomes 1.5 before scale() applies any flip sign.
                this.scale(parameters.scale.Value / 100);
            }
        }

        internal void updateSizingType() {
            // ActualSize also hides the handles. Uniform keeps the aspect ratio and may leave
            // empty bands, while Fill stretches the image to the window. Any other sizing type,
            // such as Fullscreen, changes nothing here.
            switch (parameters.sizingType) {
                case ImageOverlayUtility.src.ImageOverlayParameters.SizingType.ActualSize:
                    setToActualSize();
                    disableBorders();
                    break;
                case ImageOverlayUtility.src.ImageOverlayParameters.SizingType.AspectFill:
                    this.pictureBox.Stretch = System.Windows.Media.Stretch.Uniform;
                    break;
                case ImageOverlayUtility.src.ImageOverlayParameters.SizingType.StretchFill:
                    this.pictureBox.Stretch = System.Windows.Media.Stretch.Fill;
                    break;
            }
        }

        internal void setImage(string filename) {
            this.parameters.imageFilename = filename;
            // The file is read fully into memory, and CacheOption.OnLoad decodes it during
            // EndInit. This lets the stream be disposed at the end of the using block without
            // keeping the file open.
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(filename))) {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = ms;
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                // Freezing makes the image immutable, so it can be shared by the Source property,
                // the animation behaviour and the filter methods.
                image.Freeze();
                this.bitmapImage = image;
                System.Drawing.Bitmap bitmap = HelperMethods.BitmapFromBitmapImage(image);
                // imageWidth and imageHeight must be set before setToActualSize below, because it
                // sizes the window from them. The GDI copy is needed for nothing else.
                this.imageWidth = bitmap.Width;
                this.imageHeight = bitmap.Height;
                bitmap.Dispose();
                // Registers the image with the GIF animation behaviour, so animated files play
                // frame by frame. A still image is shown as a single frame.
                WpfAnimatedGif.ImageBehavior.SetAnimatedSource(this.pictureBox, image);
                // When actual size is selected and the handles are visible, the window is sized to
                // the image and toggleBorders hides the handles, because bordersOn is true at that
                // point.
                if (controlBox.radioButtonActualSize.IsChecked == true && bordersOn) {
                    this.setToActualSize();
                    this.toggleBorders();
                }
                // The raw image is shown here. Any filter effect appears only after updateFilters
                // runs again.
                this.pictureBox.Source = image;
                this.imageOverlay.window.Show();
            }
        }

        internal void setToActualSize() {
            // Adds one handle size on each side. For example, an 800 px wide image with
            // handlesSize 10 gives a Width of 820.
            this.Width = imageWidth + Properties.Settings.Default.handlesSize * 2;
            this.Height = imageHeight + Properties.Settings.Default.handlesSize * 2;
        }

        internal void updateFilters() {
            // Filters always start from the unfiltered image and run in a fixed order: edge
            // detection, then grayscale, then invert. Turning a filter off and calling this again
            // therefore restores the earlier look.
            BitmapImage tempBitmapImage = this.bitmapImage;
            if (parameters.edgeDetection == true) {
                tempBitmapImage = this.getEdgeDetectedImage(tempBitmapImage);
            }
            if (parameters.grayscale == true) {
                tempBitmapImage = this.getGrayscaleImage(tempBitmapImage);
            }
            if (parameters.invert == true) {
                tempBitmapImage = this.getInvertedImage(tempBitmapImage);
            }
            this.pictureBox.Source = tempBitmapImage;
        }

        internal void applyFilters() {
            // Each chained assignment copies a ControlBox checkbox into both the context-menu
            // check mark and parameters. An unset (null) checkbox counts as false.
            parameters.edgeDetection = this.contextMenuItemEdgeDetection.IsChecked = controlBox.checkBoxEdges.IsChecked == true;
            parameters.grayscale = this.contextMenuItemGrayscale.IsChecked = controlBox.checkBoxGrayscale.IsChecked == true;
            parameters.invert = this.contextMenuItemInvert.IsChecked = controlBox.checkBoxInvert.IsChecked == true;
            this.updateFilters();
        }

        /// <summary>
        /// Converts to a GDI bitmap and runs the kernel named by the edgeDetectionAlgorithm
        /// setting. A name that matches no case leaves the bitmap unfiltered, so the result is a
        /// plain copy. The wait cursor is shown while the filter runs.
        /// </summary>
        private BitmapImage getEdgeDetectedImage(BitmapImage bitmapImage) {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            Bitmap original = HelperMethods.BitmapFromBitmapImage(bitmapImage);
            Bitmap bitmap = original;
            switch (Properties.Settings.Default.edgeDetectionAlgorithm) {
                case "kirsch":
                    bitmap = ExtBitmap.KirschFilter(bitmap, false);
                    break;
                case "laplacian3x3":
                    bitmap = ExtBitmap.Laplacian3x3Filter(bitmap, false);
                    break;
                case "laplacian3x3ofgaussian3x3":
                    bitmap = ExtBitmap.Laplacian3x3OfGaussian3x3Filter(bitmap);
                    break;
                case "laplacian3x3ofgaussian5x5_1":
                    bitmap = ExtBitmap.Laplacian3x3OfGaussian5x5Filter1(bitmap);
                    break;
                case "laplacian3x3ofgaussian5x5_2":
                    bitmap = ExtBitmap.Laplacian3x3OfGaussian5x5Filter2(bitmap);
                    break;
                case "laplacian5x5":
                    bitmap = ExtBitmap.Laplacian5x5Filter(bitmap, false);
                    break;
                case "laplacian5x5ofgaussian3x3":
                    bitmap = ExtBitmap.Laplacian5x5OfGaussian3x3Filter(bitmap);
                    break;
                case "laplacian5x5ofgaussian5x5_1":
                    bitmap = ExtBitmap.Laplacian5x5OfGaussian5x5Filter1(bitmap);
                    break;
                case "laplacian5x5ofgaussian5x5_2":
                    bitmap = ExtBitmap.Laplacian5x5OfGaussian5x5Filter2(bitmap);
                    break;
                case "laplacianofgaussian":
                    bitmap = ExtBitmap.LaplacianOfGaussianFilter(bitmap);
                    break;
                case "prewitt":
                    bitmap = ExtBitmap.PrewittFilter(bitmap, false);
                    break;
                case "sobel3x3":
                    bitmap = ExtBitmap.Sobel3x3Filter(bitmap, false);
                    break;
            }
            System.Windows.Input.Mouse.OverrideCursor = null;
            // The GDI bitmaps are released once converted; original and bitmap are the same one
            // when no filter ran, and disposing twice is harmless.
            using (original)
            using (bitmap)
                return HelperMethods.BitmapImageFromBitmap(bitmap);
        }

        /// <summary>
        /// Converts each pixel in place through a locked 32-bit ARGB buffer. In memory, each pixel
        /// is four bytes in the order blue, green, red, alpha, and the alpha byte is never changed.
        /// </summary>
        private BitmapImage getGrayscaleImage(BitmapImage bitmapImage) {
            /** from https://stackoverflow.com/a/305298 **/
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            Bitmap bitmap = HelperMethods.BitmapFromBitmapImage(bitmapImage);
            // Locking as Format32bppArgb fixes the pixel layout at four bytes, which the pointer
            // steps below depend on.
            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            unsafe {
                byte* pixel = (byte*)(void*)data.Scan0;
                // Byte gap between the end of one row's pixels and the start of the next row,
                // skipped after each row.
                int offset = data.Stride - bitmap.Width * 4;
                for (int y = 0; y < bitmap.Height; y++) {
                    for (int x = 0; x < bitmap.Width; pixel += 4, x++) {
                        // The setting is read for every pixel. A name that matches no case leaves
                        // the pixels unchanged.
                        switch (Properties.Settings.Default.grayscaleConversionAlgorithm) {
                            case "average":
                                *pixel = *(pixel + 1) = *(pixel + 2) = (byte)(((*pixel) + (*(pixel + 1)) + (*(pixel + 2))) / 3);
                                break;
                            case "lightness": // evaluates a midpoint between the highest/lowest intervals within each pixel's intensity
                                // The first byte is blue and the third is red. Max and min do not
                                // depend on channel order, so the result is unaffected.
                                int R = *pixel;
                                int G = *(pixel + 1);
                                int B = *(pixel + 2);
                                int max = System.Math.Max(R, System.Math.Max(G, B));
                                int min = System.Math.Min(R, System.Math.Min(G, B));
                                *pixel = *(pixel + 1) = *(pixel + 2) = (byte)((max + min) / 2);
                                break;
                            case "luminosity": // perceived lightness; the bytes run blue, green, red
                                *pixel = *(pixel + 1) = *(pixel + 2) = (byte)(0.07 * (*pixel) + 0.72 * (*(pixel + 1)) + 0.21 * (*(pixel + 2)));

                                break;
                        }
                    }
                    pixel += offset;
                }
            }
            // Unlocking commits the edited bytes to the bitmap before it is converted back to a
            // BitmapImage.
            bitmap.UnlockBits(data);
            System.Windows.Input.Mouse.OverrideCursor = null;
            using (bitmap)
                return HelperMethods.BitmapImageFromBitmap(bitmap);
        }

        /// <summary>
        /// Replaces each colour byte with 255 minus its value, so 200 becomes 55. Alpha is left as
        /// is. Row padding is skipped the same way as in getGrayscaleImage.
        /// </summary>
        private BitmapImage getInvertedImage(BitmapImage bitmapImage) {
            /** from https://stackoverflow.com/a/305298 **/
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            Bitmap bitmap = HelperMethods.BitmapFromBitmapImage(bitmapImage);
            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            unsafe {
                byte* pixel = (byte*)(void*)data.Scan0;
                int offset = data.Stride - bitmap.Width * 4;
                for (int y = 0; y < bitmap.Height; y++) {
                    for (int x = 0; x < bitmap.Width; x++) {
                        *pixel = (byte)(255 - *pixel);
                        *(pixel + 1) = (byte)(255 - *(pixel + 1));
                        *(pixel + 2) = (byte)(255 - *(pixel + 2));
                        pixel += 4;
                    }
                    pixel += offset;
                }
            }
            bitmap.UnlockBits(data);
            System.Windows.Input.Mouse.OverrideCursor = null;
            using (bitmap)
                return HelperMethods.BitmapImageFromBitmap(bitmap);
        }

        internal void rotate(double degrees) {
            // Only the rotation is replaced. The stored scaleTransform is reused, so a rotation
            // change keeps the current scale and flip.
            this.rotateTransform = new System.Windows.Media.RotateTransform(degrees);
            this.transform();
        }

        /// <summary>
        /// A flip is a negative scale on that axis. For example, amount 1.5 with only Flip X
        /// checked gives (-1.5, 1.5). The context-menu check marks are synced to the ControlBox
        /// checkboxes here.
        /// </summary>
        internal void scale(double amount) {
            double scaleX;
            double scaleY;
            if (controlBox.checkBoxFlipX.IsChecked == true) {
                scaleX = -amount;
                this.contextMenuItemFlipX.IsChecked = true;
            } else {
                scaleX = amount;
                this.contextMenuItemFlipX.IsChecked = false;
            }

            if (controlBox.checkBoxFlipY.IsChecked == true) {
                scaleY = -amount;
                this.contextMenuItemFlipY.IsChecked = true;
            } else {
                scaleY = amount;
                this.contextMenuItemFlipY.IsChecked = false;
            }

            this.scaleTransform = new System.Windows.Media.ScaleTransform(scaleX, scaleY);
            this.transform();
        }

        /// <summary>
        /// The group is rebuilt each time, rotation first and then scale. As a RenderTransform it
        /// changes only how the image is drawn, not the window's layout size.
        /// </summary>
        private void transform() {
            System.Windows.Media.TransformGroup transformGroup = new System.Windows.Media.TransformGroup();
            transformGroup.Children.Add(this.rotateTransform);
            transformGroup.Children.Add(this.scaleTransform);
            this.pictureBox.RenderTransform = transformGroup;
        }

        private void toolStripMenuItemClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        internal void toggleBorders() {
            if (this.bordersOn) {
                this.disableBorders();
            } else {
                this.enableBorders();
            }
        }

        internal void enableBorders() {
            this.bordersOn = true;
            // Hidden, unlike Collapsed, keeps the handles' layout space. The image area therefore
            // does not shift when handles are shown or hidden.
            this.topLeftBorder.Visibility = this.topRightBorder.Visibility = this.bottomBorder.Visibility = this.bottomLeftBorder.Visibility = this.bottomRightBorder.Visibility = this.leftBorder.Visibility = this.rightBorder.Visibility = this.topBorder.Visibility = Visibility.Visible;
        }

        internal void disableBorders() {
            this.bordersOn = false;
            this.topLeftBorder.Visibility = this.topRightBorder.Visibility = this.bottomBorder.Visibility = this.bottomLeftBorder.Visibility = this.bottomRightBorder.Visibility = this.leftBorder.Visibility = this.rightBorder.Visibility = this.topBorder.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets visibility from the old state first, then flips the flag.
        /// </summary>
        internal void toggleButtons() {
            if (this.buttonsOn) {
                this.buttonClose.Visibility = Visibility.Hidden;
            } else {
                this.buttonClose.Visibility = Visibility.Visible;
            }
            this.buttonsOn = !this.buttonsOn;
        }

        /** Using SendMessage indirectly triggers the WndProc function implementing WM_SYSCOMMAND message
         * as referenced in https://stackoverflow.com/a/22084302
         **/
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            return IntPtr.Zero;
        }

        void InitializeWindowSource(object sender, EventArgs e) {
            // SourceInitialized is the first point where the HWND exists. ResizeWindow needs
            // hwndSource, so it would fail with a null handle if called before this.
            hwndSource = PresentationSource.FromVisual((System.Windows.Media.Visual)sender) as HwndSource;
            hwndSource.AddHook(WndProc);
        }

        /// <summary>
        /// The numeric values matter: ResizeWindow adds them to a fixed base to build the command
        /// sent to the window.
        /// </summary>
        enum ResizeDirection {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8,
        }

        private void ResizeWindow(ResizeDirection direction) {
            // For example, BottomRight (8) sends 61448 as the wParam. Windows then runs its own
            // sizing loop while the mouse is held.
            SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(61440 + (int)direction), IntPtr.Zero);

        }

        /// <summary>
        /// Each handle rectangle is matched by reference. A sender that is not a handle triggers
        /// nothing.
        /// </summary>
        private void ResizeByHandles(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (sender == this.topBorder) {
                ResizeWindow(ResizeDirection.Top);
            }
            if (sender == this.topLeftBorder) {
                ResizeWindow(ResizeDirection.TopLeft);
            }
            if (sender == this.topRightBorder) {
                ResizeWindow(ResizeDirection.TopRight);
            }
            if (sender == this.bottomBorder) {
                ResizeWindow(ResizeDirection.Bottom);
            }
            if (sender == this.bottomLeftBorder) {
                ResizeWindow(ResizeDirection.BottomLeft);
            }
            if (sender == this.bottomRightBorder) {
                ResizeWindow(ResizeDirection.BottomRight);
            }
            if (sender == this.leftBorder) {
                ResizeWindow(ResizeDirection.Left);
            }
            if (sender == this.rightBorder) {
                ResizeWindow(ResizeDirection.Right);
            }
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // DragMove is only allowed while the left button is pressed, which is why the check
            // comes first.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed) {
                this.DragMove();
            }
        }

        private void closeMenuItem_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        internal void toggleClickThru(object sender, RoutedEventArgs e) {
            // The choice is based on parameters.clickThru, which enable and disable each write.
            if (parameters.clickThru == true) {
                this.disableClickThru(sender, e);
            } else {
                this.enableClickThru(sender, e);
            }
        }

        internal void enableClickThru(object sender, RoutedEventArgs e) {
            parameters.clickThru = true;
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            WindowServices.EnableClickThru(windowHandle);
            // Handles are hidden because the window no longer takes clicks. The checkbox is then
            // synced so the ControlBox shows the same state.
            this.disableBorders();
            this.controlBox.checkBoxClickThru.IsChecked = true;
        }

        internal void disableClickThru(object sender, RoutedEventArgs e) {
            parameters.clickThru = false;
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            WindowServices.DisableClickThru(windowHandle);
            // ActualSize and Fullscreen keep their handles hidden when click-through ends. Other
            // sizing types get them back.
            if (parameters.sizingType == ImageOverlayParameters.SizingType.ActualSize || parameters.sizingType == ImageOverlayParameters.SizingType.Fullscreen) {
                // maintain borders off
            } else {
                this.enableBorders();
            }
            this.controlBox.checkBoxClickThru.IsChecked = false;
        }

        private void toggleGrayscale(object sender, RoutedEventArgs e) {
            // Only the ControlBox checkbox is flipped here; the filter itself is not rerun by this
            // method.
            this.controlBox.checkBoxGrayscale.IsChecked = !this.controlBox.checkBoxGrayscale.IsChecked;
        }

        private void toggleInverted(object sender, RoutedEventArgs e) {
            this.controlBox.checkBoxInvert.IsChecked = !this.controlBox.checkBoxInvert.IsChecked;
        }

        private void toggleEdgeDetection(object sender, RoutedEventArgs e) {
            this.controlBox.checkBoxEdges.IsChecked = !this.controlBox.checkBoxEdges.IsChecked;
        }

        private void toggleFlipX(object sender, RoutedEventArgs e) {
            // Flips are applied at once by calling updateScale, which reads the checkbox through
            // scale().
            this.controlBox.checkBoxFlipX.IsChecked = !this.controlBox.checkBoxFlipX.IsChecked;
            this.updateScale();
        }

        private void toggleFlipY(object sender, RoutedEventArgs e) {
            this.controlBox.checkBoxFlipY.IsChecked = !this.controlBox.checkBoxFlipY.IsChecked;
            this.updateScale();
        }

        private void setHidden(object sender, RoutedEventArgs e) {
            // Opacity is set to zero through the ControlBox, so both sides agree, and then the
            // window is hidden.
            this.controlBox.setOpacity(0);
            this.Hide();
        }

        private void setFillNone(object sender, RoutedEventArgs e) {
            this.controlBox.radioButtonActualSize.IsChecked = true;
        }

        private void setFillUniform(object sender, RoutedEventArgs e) {
            this.controlBox.radioButtonAspectFill.IsChecked = true;
        }

        private void setFillStretch(object sender, RoutedEventArgs e) {
            this.controlBox.radioButtonStretchFill.IsChecked = true;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void setOpacityFromContextMenuItem(object sender, RoutedEventArgs e) {
            // Menu headers such as "50%" are parsed as 50 once the percent sign is removed.
            // double.Parse uses the current culture.
            this.controlBox.setOpacity(double.Parse((((System.Windows.Controls.MenuItem)sender).Header as string).Replace("%", string.Empty)));
        }

        private void setRotationFromContextMenuItem(object sender, RoutedEventArgs e) {
            // The rotation header is parsed as it stands, for example "90".
            this.controlBox.setRotation(double.Parse(((System.Windows.Controls.MenuItem)sender).Header as string));
        }

        private void setScaleFromContextMenuItem(object sender, RoutedEventArgs e) {
            this.controlBox.setScale(double.Parse((((System.Windows.Controls.MenuItem)sender).Header as string).Replace("%", string.Empty)));
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Escape closes the window, and arrow or WASD keys move it. Every other key is
            // forwarded to the ControlBox, so its shortcuts also work while this window has focus.
            if (e.Key == Key.Escape) {
                this.Close();
            } else if (new System.Collections.Generic.HashSet<Key> { Key.Up, Key.Left, Key.Down, Key.Right, Key.W, Key.A, Key.S, Key.D }.Contains(e.Key)) {
                Tuple<int, int> position = this.moveWindowByKey(e, this.Left, this.Top);
                // Setting Left and Top raises LocationChanged, so keyboard moves are saved through
                // the same debounce as mouse drags.
                this.Left = position.Item1;
                this.Top = position.Item2;
            } else {
                this.controlBox.Window_KeyDown(sender, e);
            }
        }

        private Tuple<int, int> moveWindowByKey(KeyEventArgs e, double x, double y) {
            int amount;
            // Ctrl is checked before Shift, so Ctrl's step size wins when both are held.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                amount = Properties.Settings.Default.arrowKeyMoveAmountCtrl;
            } else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) {
                amount = Properties.Settings.Default.arrowKeyMoveAmountShift;
            } else {
                amount = Properties.Settings.Default.arrowKeyMoveAmount;
            }
            if (e.Key == Key.Up || e.Key == Key.W) {
                y -= amount;
            }
            if (e.Key == Key.Left || e.Key == Key.A) {
                x -= amount;
            }
            if (e.Key == Key.Down || e.Key == Key.S) {
                y += amount;
            }
            if (e.Key == Key.Right || e.Key == Key.D) {
                x += amount;
            }
            // Coordinates are truncated to whole numbers. For example, Left 100.6 moved right by
            // 10 becomes 110.
            return new Tuple<int, int>((int)x, (int)y);
        }

        private void Window_LocationChanged(object sender, EventArgs e) {
            // location changed, but move is not necessarily finished ... start timer and update when complete
            moveTimer.Stop();
            moveTimer.Start();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e) {
            // size changed, but resize is not necessarily finished ... start timer and update when complete
            resizeTimer.Stop();
            resizeTimer.Start();
        }

        private void Window_LocationChangeComplete(object sender, System.Timers.ElapsedEventArgs e) {
            // The timer repeats by default, so it is stopped to save only once per burst of moves.
            moveTimer.Stop();
            if (this.restoringPositionAndSize) {
                // avoid updating location when reloading app-state on startup
            } else {
                // Left, Top and the settings are UI-thread objects, so the update is marshalled
                // through the Dispatcher from the timer thread.
                Dispatcher.BeginInvoke(new Action(() => {
                    this.parameters.locationX = this.Left;
                    this.parameters.locationY = this.Top;
                    Properties.Settings.Default.imageOverlayLocationX = this.parameters.locationX.Value;
                    Properties.Settings.Default.imageOverlayLocationY = this.parameters.locationY.Value;
                    Properties.Settings.Default.Save();
                }));
            }
        }

        private void Window_SizeChangeComplete(object sender, System.Timers.ElapsedEventArgs e) {
            resizeTimer.Stop();
            if (this.restoringPositionAndSize) {
                // avoid updating size when reloading app-state on startup
            } else {
                // Width and Height include the handle margins, and they are saved that way.
                // updatePositionAndSize later restores them as they are.
                Dispatcher.BeginInvoke(new Action(() => {
                    this.parameters.width = this.Width;
                    this.parameters.height = this.Height;
                    Properties.Settings.Default.imageOverlayWidth = this.parameters.width.Value;
                    Properties.Settings.Default.imageOverlayHeight = this.parameters.height.Value;
                    Properties.Settings.Default.Save();
                }));
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Clears the overlay's references to this window and to the image file, so that state
            // no longer points at a closing window.
            this.imageOverlay.window = null;
            this.imageOverlay.parameters.imageFilename = null;
        }
    }
}
