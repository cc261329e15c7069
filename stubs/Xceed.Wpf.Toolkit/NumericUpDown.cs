// Stand-in for the Extended WPF Toolkit's DoubleUpDown and IntegerUpDown (see DropDownButton.cs):
// a text box with up and down buttons. Typed values and steps are kept within Minimum and Maximum.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public abstract class NumericUpDown : ContentControl
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(NumericUpDown), new PropertyMetadata(1.0));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            "FormatString", typeof(string), typeof(NumericUpDown), new PropertyMetadata(string.Empty, (d, e) => ((NumericUpDown)d).showValue()));

        private readonly TextBox textBox = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        protected NumericUpDown()
        {
            RepeatButton up = new RepeatButton { Content = "▲", FontSize = 6, Width = 16 };
            RepeatButton down = new RepeatButton { Content = "▼", FontSize = 6, Width = 16 };
            up.Click += (sender, e) => step(Increment);
            down.Click += (sender, e) => step(-Increment);
            textBox.LostFocus += (sender, e) => commitText();
            // Only Enter and lost focus commit text here; the Up and Down keys and the mouse wheel
            // do not step the value, unlike the toolkit's controls.
            textBox.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                    commitText();
            };

            UniformGrid buttons = new UniformGrid { Rows = 2 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel.SetDock(buttons, Dock.Right);
            DockPanel panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(textBox);
            Content = panel;
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// The subclass's Value, as a double.
        /// </summary>
        protected abstract double? number { get; set; }

        protected double? clamp(double? value)
        {
            if (value == null)
                return null;
            return Math.Max(Minimum, Math.Min(Maximum, value.Value));
        }

        protected void showValue()
        {
            textBox.Text = number == null ? string.Empty : number.Value.ToString(FormatString);
        }

        private void step(double amount)
        {
            number = (number ?? 0) + amount;
        }

        /// <summary>
        /// Text that is no number is replaced by the value again.
        /// </summary>
        private void commitText()
        {
            double typed;
            if (double.TryParse(textBox.Text, out typed))
                number = typed;
            showValue();
        }
    }

    public class DoubleUpDown : NumericUpDown
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(DoubleUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DoubleUpDown)d).showValue(), (d, value) => ((DoubleUpDown)d).clamp((double?)value)));

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override double? number
        {
            get { return Value; }
            set { Value = value; }
        }
    }

    public class IntegerUpDown : NumericUpDown
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((IntegerUpDown)d).showValue(), (d, value) => (int?)((IntegerUpDown)d).clamp((int?)value)));

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override double? number
        {
            get { return Value; }
            set { Value = value == null ? null : (int?)Math.Round(value.Value); }
        }
    }
}
