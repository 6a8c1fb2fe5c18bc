/*
 * Enforces a single running instance: startup takes a named system mutex and, if another process
 * already holds that name, shows a localized notice and exits before base startup runs.
 */
using GalaSoft.MvvmLight.Threading;
using System;
using System.Threading;
using System.Windows;

namespace ParaHelper {
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application {
        static App() => DispatcherHelper.Initialize();
        /// <summary>
        /// Held for the process lifetime; MainWindow closes it before a restart.
        /// </summary>
        internal Mutex _mutex;
        protected override void OnStartup(StartupEventArgs e) {
            bool createdNew;   //描述是否授予阻止线程 的初始所属权
            _mutex = new Mutex(true, "ParaHelper_Mutex", out createdNew);
            if (!createdNew) {
                MessageBox.Show(G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.cxruning"));
                Environment.Exit(0);
            }
            base.OnStartup(e);
        }
    }
}
