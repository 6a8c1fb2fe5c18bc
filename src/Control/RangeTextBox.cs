/*
 * Numeric text box that, when it loses focus and its text parses as a number, clamps that number
 * into the Min to Max range and sets a localized tooltip built from the two bounds. Min and Max
 * are dependency properties, so they can be bound in XAML. Both default to 0, which turns any
 * other parsed number into 0 until they are set.
 */
using System.Windows;
using System.Windows.Controls;

namespace ParaHelper.Control
{
    public class RangeTextBox : TextBox
    {
        public RangeTextBox()
        {
            // Checking runs only on LostFocus, so typing is never interrupted; the text is
            // corrected after the user leaves the box.
            this.LostFocus += RangeTextBox_LostFocus;
        }

        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(double), typeof(RangeTextBox), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(RangeTextBox), new PropertyMetadata(0.0));


        private Thickness thickness;
        private System.Windows.Media.Brush brush;

        private void RangeTextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            
            try
            {
                double d;
                // Text that does not parse as a double is left as typed and the tooltip is not
                // touched. Example: with Min 0 and Max 50, typing 80 sets Text to "50" and typing
                // -5 sets it to "0".
                if(double.TryParse(base.Text,out d))
                {
                    if (d > this.Max || d < this.Min)
                    {
                        if (d > this.Max)
                        {
                            this.Text = this.Max.ToString();
                        }
                        if (d < this.Min)
                        {
                            this.Text = this.Min.ToString();
                        }
                        this.ToolTip = string.Format(G_CommonDll.LanguagesHelper.Localize("limits.laber.srfw"), this.Min, this.Max);
                    }
                    else
                    {
                        this.ToolTip = string.Format(G_CommonDll.LanguagesHelper.Localize("limits.laber.srfw"), this.Min, this.Max);
                    }
                }
            }
            catch (System.Exception)
            {
                this.ToolTip = string.Format(G_CommonDll.LanguagesHelper.Localize("limits.laber.srfw"), this.Min, this.Max);
            }
        }

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }
    }
}
