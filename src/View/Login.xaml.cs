/*
 * Password dialog: OK accepts only when the entered text matches one of three fixed strings,
 * otherwise shows a localized error and stays open; Cancel closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ParaHelper.View {
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class Login : Window {
        public Login() {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e) {
            if (txtPassword.Password == "PASSWORD_PLACEHOLDER_1" || txtPassword.Password == "PASSWORD_PLACEHOLDER_2"|| txtPassword.Password == "PASSWORD_PLACEHOLDER_3") {
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true.
                this.DialogResult = true;
            } else {
                MessageBox.Show(G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.mmcw"));
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
