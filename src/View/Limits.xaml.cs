/*
 * Code-behind of a dialog whose button accepts it by setting DialogResult true and closing.
 */
using System.Windows;
using System.Windows.Controls;

namespace ParaHelper.View {
    /// <summary>
    /// Limits.xaml 的交互逻辑
    /// </summary>
    public partial class Limits : Window {
        public Limits() {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
            this.Close();
        }
    }
}
