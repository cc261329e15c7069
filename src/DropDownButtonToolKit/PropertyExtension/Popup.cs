/*
 * Defines an attached Background brush property that any dependency object can carry. It is read
 * and written through the static Get and Set accessors, and defaults to Transparent.
 */
using System.Windows;
using System.Windows.Media;

namespace DropDownButtonToolKit.PropertyExtension
{
    public class Popup
    {
        public static readonly DependencyProperty BackgroundProperty;

        public static void SetBackground(DependencyObject DepObject, Brush value)
        {
            DepObject.SetValue(BackgroundProperty, value);
        }

        public static Brush GetBackground(DependencyObject DepObject)
        {
            return (Brush)DepObject.GetValue(BackgroundProperty);
        }

        /// <summary>
        /// The static constructor runs before any static member is touched, so BackgroundProperty
        /// is registered before SetBackground or GetBackground use it.
        /// </summary>
        static Popup()
        {
            PropertyMetadata DependencyFramWork = new PropertyMetadata(Brushes.Transparent);

            BackgroundProperty = DependencyProperty.RegisterAttached("Background", typeof(Brush), typeof(Popup), DependencyFramWork);
        }
    }
}
