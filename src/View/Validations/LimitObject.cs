/*
 * Wraps a double limit in a dependency property defaulting to 34, so a validation rule's bound can
 * take a value through XAML binding.
 */
using System.Windows;

namespace ParaHelper.View.Validations {
    public class LimitObject : DependencyObject {
        public double Limit {
            get { return (double)GetValue(LimitProperty); }
            set { SetValue(LimitProperty, value); }
        }

        public static readonly DependencyProperty LimitProperty =
            DependencyProperty.Register("Limit", typeof(double), typeof(LimitObject), new PropertyMetadata(34D));
    }
}
