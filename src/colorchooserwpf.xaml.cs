/*
 * An owned window that closes on Escape; PreviewKeyDown sees the key before any focused child
 * control can handle it.
 */
using System.Windows;
using System.Windows.Input;

namespace ImageOverlayUtility
{
    public partial class ColorChooserWPF : Window
    {
        public ColorChooserWPF(Window owner)
        {
            InitializeComponent();
            this.Owner = owner;
            PreviewKeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
