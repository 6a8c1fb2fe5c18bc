/*
 * View model behind the main window. It connects to a controller over a serial port, reads and
 * writes one output's vibration parameters, switches that output on and off, and imports or
 * exports parameters as .wpd JSON files. ConnectCmd must succeed first, because it creates the
 * ParaBroker that OpenCmd, WriteCmd and ReadCmd call directly, and it sets OperationEnabled. The
 * _isOpen flag mirrors the on/off state: reads copy it from the device, and writes copy it onto
 * VibPara before sending. ConnectedChanged and OpenChanged tell listeners when these two states
 * change.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using ParaHelper.Model;
using ParaHelper.Utilities;

namespace ParaHelper.ViewModel
{
    public class MainViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private VibrationParameter _vibPara;
        private ParaLimits _limit;
        private List<string> _portList;
        private bool _operEnabled;
        private RelayCommand _connectCmd;        
        private RelayCommand _openCmd;
        private RelayCommand _writeCmd;
        private RelayCommand _readCmd;
        private RelayCommand _importCmd;
        private RelayCommand _exportCmd;
        private RelayCommand _visiableCmd;
        private RelayCommand _limitCmd;

        /// <summary>
        /// Created by ConnectCmd on each connect attempt that gets past the port probe, and
        /// disposed on disconnect or when the first read fails.
        /// </summary>
        private ParaBroker _paraBroker;
        private string _portName;
        private bool _isConnected;
        /// <summary>
        /// On/off state last read from the device or toggled by OpenCmd. This flag, not
        /// VibPara.IsOpen, decides what WriteCmd sends.
        /// </summary>
        private bool _isOpen;
        private bool _level;

        public event Action<bool> ConnectedChanged;
        public event Action<bool> OpenChanged;

        public MainViewModel()
        {
            // Device commands stay disabled until ConnectCmd reads a valid parameter set.
            this.OperationEnabled = false;
        }
        /// <summary>
        /// 工艺参数性  /高级参数
        /// </summary>
        public bool Level
        {
            // Flipped only by VisiableCmd.
            set { base.Set<bool>(ref this._level, value); }
            get
            {
                return this._level;
            }
        }
        public bool OperationEnabled
        {
            set { base.Set<bool>(ref this._operEnabled, value); }
            get
            {
                return this._operEnabled;
            }
        }
        public VibrationParameter VibPara
        {
            set { base.Set<VibrationParameter>(ref this._vibPara, value); }
            get
            {
                return this._vibPara;
            }
        }

        public ParaLimits Limits
        {
            set { base.Set<ParaLimits>(ref this._limit, value); }
            get
            {
                // Created on first access with minimums of 0 and maximums of 2000 for speed and
                // 200 for the sizes, replacing the initial values of ParaLimits.
                if (this._limit == null)
                {
                    this._limit = new ParaLimits();
                    _limit.SpeedMin = 0;
                    _limit.LengthMin = 0;
                    _limit.WidthMin = 0;
                    _limit.RadiusMin = 0;

                    _limit.SpeedMax = 2000;
                    _limit.LengthMax = 200;
                    _limit.WidthMax = 200;
                    _limit.RadiusMax = 200;

                }
                return this._limit;
            }
        }

        public List<string> PortList
        {
            set { base.Set<List<string>>(ref this._portList, value); }
            get
            {
                return this._portList;
            }
        }

        public string PortName
        {
            set { base.Set<string>(ref this._portName, value); }
            get
            {
                return this._portName;
            }
        }


        public RelayCommand OpenCmd
        {
            get
            {
                // Each command is created once on first access and kept in its field.
                return this._openCmd ?? (this._openCmd = new RelayCommand(() =>
                {
                    // Toggles the flag first, then updates VibPara, notifies listeners and sends
                    // the whole parameter set so the device gets the new on/off byte. With no
                    // VibPara, only the flag changes and the event is raised.
                    _isOpen = !_isOpen;
                    if (VibPara != null)
                    {
                        VibPara.IsOpen = _isOpen;
                    }

                    if (OpenChanged != null)
                    {
                        OpenChanged(_isOpen);
                    }

                    if (VibPara != null)
                    {
                        _paraBroker.WriteVibPara(VibPara);
                    }
                }));
            }
        }

        public RelayCommand WriteCmd
        {
            get
            {
                return this._writeCmd ?? (this._writeCmd = new RelayCommand(() =>
                {
                    if (VibPara != null)
                    {
                        // Overwrites IsOpen with the current toggle, so an imported file cannot
                        // switch the output on or off by itself.
                        VibPara.IsOpen = _isOpen;
                        _paraBroker.WriteVibPara(VibPara);
                    }
                }));
            }
        }

        public RelayCommand ConnectCmd
        {
            get
            {
                return this._connectCmd ?? (this._connectCmd = new RelayCommand(() =>
                {
                    // The same command disconnects when a connection exists: the port is closed,
                    // listeners are told, and device commands are disabled.
                    if (_isConnected)
                    {
                        _paraBroker.Dispose();
                        _isConnected = false;
                        if (ConnectedChanged != null)
                        {
                            ConnectedChanged(_isConnected);
                        }

                        OperationEnabled = false;

                        return;
                    }

                    if(String.IsNullOrEmpty(PortName))
                    {
                        System.Windows.MessageBox.Show("端口不能为空！", "错误",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return;
                    }

                    // IsValid opens and closes its own port to probe the controller, so the port
                    // is opened again below for the real session.
                    bool isValid = SerialPortStream.IsValid(PortName);
                    if (!isValid)
                    {
                        System.Windows.MessageBox.Show("没找到下位机！", "错误",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return;
                    }

                    var port = new System.IO.Ports.SerialPort(PortName, 115200, System.IO.Ports.Parity.None, 8,
                        System.IO.Ports.StopBits.One);
                    port.Open();

                    var serial = new SerialPortStream(port);
                    bool logEnabled;
                    // A missing or unparsable LogEnabled app setting leaves logging off.
                    bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["LogEnabled"], out logEnabled);
                    _paraBroker = new ParaBroker(serial, new Logger(logEnabled));

                    // The first read always asks for output 1. A null result or a Shape of 0 means
                    // no usable reply, so the broker is closed again and the connection is
                    // refused.
                    VibPara = _paraBroker.ReadVibPara(1);

                    if (!isValid || VibPara == null || VibPara.Shape == 0)
                    {
                        _paraBroker.Dispose();
                        _isConnected = false;
                        System.Windows.MessageBox.Show("没找到下位机！", "错误",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return;
                    }

                    _isConnected = true;
                    if (ConnectedChanged != null)
                    {
                        ConnectedChanged(_isConnected);
                    }

                    OperationEnabled = true;

                    // The device's on/off state seeds _isOpen, so the next OpenCmd toggles from
                    // the real state.
                    if (VibPara != null)
                    {
                        _isOpen = VibPara.IsOpen;
                    }

                    if (OpenChanged != null)
                    {
                        OpenChanged(_isOpen);
                    }
                }));
            }
        }

        public RelayCommand ReadCmd
        {
            get
            {
                return this._readCmd ?? (this._readCmd = new RelayCommand(() =>
                {
                    if (VibPara != null)
                    {
                        // Re-reads the output that is currently shown. On success the whole
                        // VibPara is replaced and the on/off flag is synced again; on failure a
                        // localized message with the output number is shown and VibPara is kept.
                        var vp = _paraBroker.ReadVibPara((uint)VibPara.OutNum);
                        if (vp != null)
                        {
                            VibPara = vp;

                            _isOpen = VibPara.IsOpen;
                            if (OpenChanged != null)
                            { 
                                OpenChanged(_isOpen);
                            }
                                
                            return;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(String.Format(G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.dkdqsb"), (uint)VibPara.OutNum));
                        }
                    }
                }));
            }
        }

        public RelayCommand ImportCmd
        {
            get
            {
                return this._importCmd ?? (this._importCmd = new RelayCommand(() =>
                {
                    Microsoft.Win32.OpenFileDialog fd = new Microsoft.Win32.OpenFileDialog();
                    fd.Filter = "parameter files (*.wpd)|*.wpd";
                    fd.RestoreDirectory = true;
                    if (fd.ShowDialog() == true)
                    {
                        try
                        {
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(fd.FileName))
                            {
                                // A file that deserializes to null leaves VibPara unchanged, and
                                // read or parse errors show a localized error box. The imported
                                // IsOpen is not copied to _isOpen.
                                VibrationParameter vp = SerializeUtil.Deserialize<VibrationParameter>(sr.ReadToEnd());
                                if (vp != null)
                                {
                                    VibPara = vp;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            System.Windows.MessageBox.Show(G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.dkwjsb"), G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.cw"),
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                }));
            }
        }

        public RelayCommand ExportCmd
        {
            get
            {
                return this._exportCmd ?? (this._exportCmd = new RelayCommand(() =>
                {
                    Microsoft.Win32.SaveFileDialog sf = new Microsoft.Win32.SaveFileDialog();
                    sf.Filter = "parameter files (*.wpd)|*.wpd";
                    sf.RestoreDirectory = true;
                    // Proposes a file name stamped with the current time in yyMMddHHmmss form
                    // after the Para_ prefix.
                    sf.FileName = "Para_" + DateTime.Now.ToString("yyMMddHHmmss") + ".wpd";
                    if (sf.ShowDialog() == true)
                    {
                        try
                        {
                            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(sf.FileName))
                            {
                                // Writes the current VibPara as indented JSON; with no VibPara the
                                // file holds the JSON literal null.
                                string str = SerializeUtil.Serialize(VibPara);
                                sw.Write(str);
                            }
                        }
                        catch (Exception)
                        {
                            System.Windows.MessageBox.Show(G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.dkwjsb"), G_CommonDll.LanguagesHelper.Localize("mainwindow.laber.cw"),
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                }));
            }
        }

        public RelayCommand VisiableCmd
        {
            get
            {
                return this._visiableCmd ?? (this._visiableCmd = new RelayCommand(() =>
                {
                    // Leaving the advanced level needs no login; entering it requires the Login
                    // dialog to return true.
                    if (Level)
                    {
                        Level = !Level;
                        return;
                    }
                    View.Login l = new View.Login();
                    bool ? Result = l.ShowDialog();
                    if ((bool)Result)
                    {
                        Level = !Level;
                    }

                }));
            }
        }
        /// <summary>
        /// 参数设置界面
        /// </summary>
        public RelayCommand LimitCmd
        {
            get
            {
                return this._limitCmd ?? (this._limitCmd = new RelayCommand(() =>
                {
                    // The Limits window opens only after the Login dialog returns true, and its
                    // result is not used here.
                    View.Login login = new View.Login();
                    bool? Result = login.ShowDialog();
                    if (Result == true)
                    {
                        View.Limits l = new View.Limits();
                        Result = l.ShowDialog();
                    }

                }));
            }
        }
    }
}
