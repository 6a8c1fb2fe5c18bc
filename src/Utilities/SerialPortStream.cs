/*
 * Wraps an open SerialPort for writes and timed request-and-response exchanges. Static helpers
 * list the port names and probe a port for a responding controller. Exceptions inside Write, Query
 * and IsValid are swallowed, so callers see only a missing reply or a false or null result.
 */
using System.IO.Ports;
using System.Threading;
using ParaHelper.Model;

namespace ParaHelper.Utilities
{
    public class SerialPortStream
    {
        private readonly SerialPort _port;

        public SerialPortStream(SerialPort port)
        {
            _port = port;
        }

        public void Write(byte[] buffer)
        {
            try
            {
                _port.Write(buffer, 0, buffer.Length);
            }
            catch { }
        }

        public byte[] Query(byte[] buffer)
        {
            byte[] result = null;
            try
            {
                // Stale input is dropped first so that the bytes read back belong to this request.
                // After a fixed 100 ms wait, whatever has arrived is returned, which may be fewer
                // bytes than a full reply.
                _port.DiscardInBuffer();
        
                Write(buffer);
                int msec = 100;
                Thread.Sleep(msec);
                int bytesRead = _port.BytesToRead;
                if (bytesRead != 0)
                {
                    result = new byte[bytesRead];
                    _port.Read(result, 0, bytesRead);
                }
            }
            catch { }
            return result;
        }

        public void Dispose()
        {
            _port.Close();
        }

        public static bool IsValid(string portName)
        {
            bool onLine = false;
            SerialPort serPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            VibrationParameter vibPara = new VibrationParameter();
            try
            {
                serPort.Open();
                serPort.DiscardInBuffer();
                serPort.DiscardOutBuffer();
                vibPara.OutNum = VibrationOutNum.Out1;
                var buffer = Protocol.CreateQueryCmd(vibPara);
                int timeout = 500;
                // Sends an Out1 query up to five times, 500 ms apart, and counts any received byte
                // as a live controller without checking its content; the probe can take up to 2.5
                // s.
                for (int i = 0; i < 5; i++)
                {
                    serPort.Write(buffer, 0, buffer.Length);
                    Thread.Sleep(timeout);
                    if (serPort.BytesToRead != 0)
                    {
                        onLine = true;
                        break;
                    }
                }
            }
            catch { }
            finally
            {
                if (serPort.IsOpen)
                {
                    serPort.Close();
                    serPort.Dispose();
                }
            }
            return onLine;
        }

        public static string[] GetAllPortNames()
        {
            return SerialPort.GetPortNames();
        }
    }
}
