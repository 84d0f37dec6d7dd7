using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// A number in a text box with buttons that step it up and down by SmallChange. The Up and
    /// Down keys step it too; typed text becomes the value when Enter is pressed or the box loses
    /// focus.
    /// </summary>
    [TemplatePart(Name = "TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "UpButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "DownButton", Type = typeof(ButtonBase))]
    public class NumericUpDown : Control
    {
        private TextBox textBox;

        public NumericUpDown()
        {
            DefaultStyleKey = typeof(NumericUpDown);
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(double), typeof(NumericUpDown), new PropertyMetadata(0.0, (d, e) => ((NumericUpDown)d).ShowValue()));

        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange",
            typeof(double), typeof(NumericUpDown), new PropertyMetadata(1.0));

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable",
            typeof(bool), typeof(NumericUpDown), new PropertyMetadata(true, (d, e) => ((NumericUpDown)d).ShowValue()));

        public static readonly DependencyProperty ButtonBackgroundProperty = DependencyProperty.Register("ButtonBackground",
            typeof(Brush), typeof(NumericUpDown), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the step of the buttons and the arrow keys.
        /// </summary>
        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the number can be typed; otherwise only the buttons change it.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = GetTemplateChild("TextBox") as TextBox;
            if (textBox != null)
            {
                textBox.LostFocus += (s, e) => ReadText();
                // The text box handles Up and Down itself, so the handler takes handled keys too.
                textBox.AddHandler(KeyDownEvent, new KeyEventHandler(OnTextBoxKeyDown), true);
            }
            ButtonBase up = GetTemplateChild("UpButton") as ButtonBase;
            if (up != null)
                up.Click += (s, e) => Step(SmallChange);
            ButtonBase down = GetTemplateChild("DownButton") as ButtonBase;
            if (down != null)
                down.Click += (s, e) => Step(-SmallChange);
            ShowValue();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (textBox != null && e.OriginalSource == this)
                textBox.Focus();
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
                Step(SmallChange);
            else if (e.Key == Key.Down)
                Step(-SmallChange);
            else
            {
                // Enter is left to go on, so that a grid cell editing the value can commit it.
                if (e.Key == Key.Enter)
                    ReadText();
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Steps in decimal, so that each step lands on the decimal value: ten steps of 0.1 down
        /// from 1 give 0.
        /// </summary>
        private void Step(double change)
        {
            Value = (double)((decimal)Value + (decimal)change);
        }

        /// <summary>
        /// Puts typed text in the box in place of the number, with the caret at its end; it
        /// becomes the value on Enter or when the box loses focus.
        /// </summary>
        public void ReplaceText(string text)
        {
            if (textBox == null)
                return;
            textBox.Text = text;
            textBox.SelectionStart = text.Length;
        }

        /// <summary>
        /// Takes the typed number as the value; text that is no number brings the value back.
        /// </summary>
        private void ReadText()
        {
            double value;
            if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                Value = value;
            ShowValue();
        }

        private void ShowValue()
        {
            if (textBox == null)
                return;
            // Fifteen digits, a double's precision, show a typed or bound number as written.
            textBox.Text = Value.ToString("G15", CultureInfo.CurrentCulture);
            textBox.IsReadOnly = !IsEditable;
        }
    }
}
