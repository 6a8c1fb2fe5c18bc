/*
 * Links the frame encoder to the serial link. It builds a frame with Protocol, logs it in hex with
 * a "<- " prefix and sends it through SerialPortStream. A read sends a query frame, checks the
 * reply's header, length and checksum, logs the reply with "-> " and decodes it into a
 * VibrationParameter. Dispose closes the underlying port.
 */
using ParaHelper.Model;

namespace ParaHelper.Utilities
{
    public class ParaBroker
    {
        private readonly SerialPortStream _serial;
        private readonly Logger _logger;

        public ParaBroker(SerialPortStream serial, Logger logger)
        {
            _serial = serial;
            _logger = logger;
        }

        public void WriteVibPara(VibrationParameter vibPara)
        {
            var buffer = Protocol.CreateVibCmd(vibPara);
            var str = Protocol.CreateCmdString(buffer);
            _logger.Log("<- " + str);
            _serial.Write(buffer);
        }

        public VibrationParameter ReadVibPara(uint uOutnum)
        {
            VibrationParameter vibPara = new VibrationParameter();
            vibPara.OutNum = (VibrationOutNum)uOutnum;

            var buffer = Protocol.CreateQueryCmd(vibPara);
            var str = Protocol.CreateCmdString(buffer);
            _logger.Log("<- " + str);
            // Query returns null when no byte arrived within its wait. That case and an invalid
            // reply both make this method return null, which callers use as the failure signal.
            var result = _serial.Query(buffer);
            if (result != null)
            {
                if (Protocol.CheckResponseValid(result))
                {
                    str = Protocol.CreateCmdString(result);
                    _logger.Log("-> " + str);
                    vibPara = Protocol.ParseVibPara(result);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            return vibPara;
        }

        public void Dispose()
        {
            _serial.Dispose();
        }
    }
}
