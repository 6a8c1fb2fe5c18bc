/*
 * Main window code-behind: on load it relabels two buttons from view model events, fills the
 * serial port list and syncs the language combo box with the config opened for G_CommonDll.dll.
 * Changing language writes the new file name into that config and, if confirmed, saves it,
 * releases the single-instance mutex and restarts; declining reverts the selection.
 */
using G_CommonDll;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;
using ParaHelper.Model;
using ParaHelper.Utilities;
using ParaHelper.View;
using ParaHelper.ViewModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ParaHelper.View {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// Opens G_CommonDll.dll's own .config rather than this app's; HasFile is false when that
        /// file is absent.
        /// </summary>
        private System.Configuration.Configuration config =
                   System.Configuration.ConfigurationManager.OpenExeConfiguration("G_CommonDll.dll");

        /// <summary>
        /// Language active at startup: 0 for zh-CN, 1 for en-US; stays 0 when neither setting
        /// matches.
        /// </summary>
        int languageIndex;
        public MainWindow() {
            InitializeComponent();         
            this.Closing += (s, e) => ViewModelLocator.Cleanup();
            this.Loaded += (s, e) => {
               
                var vm = (MainViewModel)this.DataContext;
                vm.OpenChanged += (isOpen) => OpenBtn.Content = isOpen ? G_CommonDll.LanguagesHelper.Localize("mainwindow.button.gzj"):
                G_CommonDll.LanguagesHelper.Localize("mainwindow.button.kzj");
                vm.ConnectedChanged += (isConnected) => ConnectBtn.Content =
                isConnected ? G_CommonDll.LanguagesHelper.Localize("mainwindow.button.closeconnect") : G_CommonDll.LanguagesHelper.Localize("mainwindow.button.connectdevice");
                vm.PortList = new List<string>(SerialPortStream.GetAllPortNames());
                // Preselects the first port only when one exists, so an empty list leaves PortName
                // unset.
                if (vm.PortList.Any()) vm.PortName = vm.PortList[0];


                if (config.HasFile)
                    if (config.AppSettings.Settings["LanguagesXmlFilePathName"].Value.Equals("Languages.language.zh-CN.xml"))
                    {
                        // languageIndex is assigned before SelectedIndex, so the SelectionChanged
                        // handler this triggers sees no change and shows no restart prompt.
                        languageIndex = 0;
                        cmblangue.SelectedIndex = 0;
                    }
                    else if (config.AppSettings.Settings["LanguagesXmlFilePathName"].Value.Equals("Languages.language.en-US.xml"))
                    {
                    languageIndex = 1;
                    cmblangue.SelectedIndex = 1;
                }
                    
            };
           
        }
    
        /// <summary>
        /// 拖动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseMove(object sender, MouseEventArgs e) {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();

        }


        /// <summary>
        /// 最小化和关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMin_Click(object sender, RoutedEventArgs e) => this.WindowState = WindowState.Minimized;
        private void buttonClose_Click(object sender, RoutedEventArgs e) => Close();


        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            var result = MessageBox.Show(G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.qdtccx"), G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.xx"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Any answer other than Yes cancels the close.
            if (result != MessageBoxResult.Yes)  
                e.Cancel = true;

        }

        private void Cmblangue_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            int value = cmblangue.SelectedIndex;
            // Writes the choice into the in-memory config at once; it reaches disk only if the
            // restart is confirmed.
            if (cmblangue.SelectedIndex == 0) {
                config.AppSettings.Settings["LanguagesXmlFilePathName"].Value = "Languages.language.zh-CN.xml";
            }
            else if (cmblangue.SelectedIndex == 1) {
                config.AppSettings.Settings["LanguagesXmlFilePathName"].Value = "Languages.language.en-US.xml";
            }
            
            // Compared with the startup language, so reselecting it, or the revert below, prompts
            // nothing.
            if (value != languageIndex) {
                if (MessageBox.Show(G_CommonDll.LanguagesHelper.Localize("mainwindow.combobox.reboot"), G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.xx"), MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                    config.Save(ConfigurationSaveMode.Modified);
                    // The single-instance mutex is closed first, so the new process that Restart
                    // starts can take it.
                    ((App)System.Windows.Application.Current)._mutex.Close();
                    // Restart launches a new process, then Shutdown ends this one; the new
                    // instance reads the saved language.
                    System.Windows.Forms.Application.Restart();
                    System.Windows.Application.Current.Shutdown();//退出程序
                }
                else {
                    // Reverting re-enters this handler, which rewrites the original file name in
                    // memory and sees no change, so nothing is saved.
                    cmblangue.SelectedIndex = languageIndex;
                }
            }

        }
    }
}
