// Stand-in for the Extended WPF Toolkit's ColorCanvas (see DropDownButton.cs): a grid of the named
// colours; clicking one selects it.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorCanvas : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorCanvas),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorCanvas));

        public ColorCanvas()
        {
            // The toolkit's ColorCanvas lets any ARGB colour be picked through a shade canvas, a
            // spectrum slider and value and hex inputs; this stub offers only the named Colors, as
            // one 16-pixel button each.
            UniformGrid swatches = new UniformGrid { Columns = 12, Margin = new Thickness(4) };
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Color color = (Color)property.GetValue(null);
                Button swatch = new Button { Width = 16, Height = 16, Margin = new Thickness(1), Background = new SolidColorBrush(color), ToolTip = property.Name };
                swatch.Click += (sender, e) => SelectedColor = color;
                swatches.Children.Add(swatch);
            }
            Content = swatches;
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static void onSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColorCanvas)d).RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, SelectedColorChangedEvent));
        }
    }
}
