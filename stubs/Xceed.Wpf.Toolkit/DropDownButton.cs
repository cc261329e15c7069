// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no package registry here serves.
// It holds only what preferences.xaml and preferences.xaml.cs use, written for this program.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A button that shows DropDownContent in a popup below it while IsOpen, and raises Opened when
    /// the popup opens. A click outside the popup closes it.
    /// </summary>
    public class DropDownButton : Button
    {
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(
            "DropDownContent", typeof(object), typeof(DropDownButton),
            new PropertyMetadata(null, (d, e) => ((DropDownButton)d).popup.Child = e.NewValue as UIElement));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(DropDownButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DropDownButton)d).onIsOpenChanged((bool)e.NewValue)));

        public static readonly RoutedEvent OpenedEvent = EventManager.RegisterRoutedEvent(
            "Opened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DropDownButton));

        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public DropDownButton()
        {
            popup.PlacementTarget = this;
            popup.Closed += (sender, e) => IsOpen = false;
        }

        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public event RoutedEventHandler Opened
        {
            add { AddHandler(OpenedEvent, value); }
            remove { RemoveHandler(OpenedEvent, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            IsOpen = !IsOpen;
        }

        private void onIsOpenChanged(bool isOpen)
        {
            popup.IsOpen = isOpen;
            if (isOpen)
                RaiseEvent(new RoutedEventArgs(OpenedEvent, this));
        }
    }
}
