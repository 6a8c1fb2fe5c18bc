/*
 * Builds and checks the byte frames exchanged with the vibration controller. A write frame is A5
 * 69, a length byte, a two-byte checksum and then the data. A query frame is A7 69, 0x77, the
 * output number and the checksum. A reply starts with A6 69 and is read with the same data layout
 * as a write frame. Every 16-bit value is sent high byte first, and each checksum is the plain sum
 * of the data bytes, split into a high byte and a low byte.
 */
using System.Collections.Generic;
using ParaHelper.Model;
using System;

namespace ParaHelper.Utilities
{
    public static class Protocol
    {
        public static byte[] CreateVibCmd(VibrationParameter vibPara)
        {
            List<byte> buffer = new List<byte> { 0xA5, 0x69 };
            List<byte> data = new List<byte>();

            data.Add((byte)vibPara.OutNum);
            byte isOpen = vibPara.IsOpen ? (byte)0x66 : (byte)0x99;
            data.Add(isOpen);
            data.Add((byte)vibPara.Shape);
            if (vibPara.Direction == VibrationDirection.Clockwise)
            {
                data.Add(0xAA);
            }
            else
            {
                data.Add(0x55);
            }
            data.Add((byte)vibPara.Angle);
            var speed = BitConverter.GetBytes((UInt16)vibPara.Speed);
            // BitConverter gives host byte order; taking [1] then [0] writes the value high byte
            // first on a little-endian machine. For example, Speed 6000 is 0x1770 and is sent as
            // 17 70.
            data.AddRange(new byte[] { speed[1], speed[0] });
            var speedMax = BitConverter.GetBytes((UInt16)vibPara.SpeedMax);
            data.AddRange(new byte[] { speedMax[1], speedMax[0] });
            // Sizes are scaled by 1000 and rounded before the 16-bit cast, so RadiusMax 20 becomes
            // 20000, which is 0x4E20; the largest size that fits is 65.535.
            var radiusMax = BitConverter.GetBytes((UInt16)Math.Round(vibPara.RadiusMax * 1000));
            data.AddRange(new byte[] { radiusMax[1], radiusMax[0] });
            data.Add((byte)(int)vibPara.XCompression);
            data.Add((byte)(int)vibPara.YCompression);
            data.Add((byte)(int)vibPara.TrapezoidCorrection);
            data.Add((byte)(int)vibPara.DiamondCorrection);
            // Circle and Eight carry a radius in this slot and the other shapes carry a length.
            // Only Rectangle appends a width, so the data is 19 bytes long for Rectangle and 17
            // bytes otherwise.
            if (vibPara.Shape == VibrationShapes.Circle || vibPara.Shape == VibrationShapes.Eight)
            {
                var radius = BitConverter.GetBytes((UInt16)Math.Round(vibPara.Radius * 1000));
                data.AddRange(new byte[] { radius[1], radius[0] });
            }
            else
            {
                var length = BitConverter.GetBytes((UInt16)Math.Round(vibPara.Length * 1000));
                data.AddRange(new byte[] { length[1], length[0] });
            }
            if (vibPara.Shape == VibrationShapes.Rectangle)
            {
                var width = BitConverter.GetBytes((UInt16)Math.Round(vibPara.Width * 1000));
                data.AddRange(new byte[] { width[1], width[0] });
            }


            UInt32 sum = 0;
            foreach (var b in data)
            {
                sum += b;
            }

            // The length byte counts itself, the two checksum bytes and the data, so the whole
            // frame is that value plus the two header bytes. CheckResponseValid expects the same
            // of replies.
            buffer.Add((byte)(data.Count + 3));
            buffer.Add((byte)(sum / 256));
            buffer.Add((byte)(sum % 256));
            buffer.AddRange(data);
            return buffer.ToArray();
        }

        public static byte[] CreateQueryCmd(VibrationParameter vibPara)
        {
            List<byte> buffer = new List<byte> { 0xA7, 0x69 };
            List<byte> data = new List<byte>();

            // 0x77 marks a query. For Out1 the frame is A7 69 77 01 00 78, where 0x77 + 0x01 =
            // 0x78 is the checksum.
            data.Add(0x77);
            data.Add((byte)vibPara.OutNum);
             
            UInt32 sum = 0;
            foreach (var b in data)
            {
                sum += b;
            }

            buffer.AddRange(data);
            buffer.Add((byte)(sum / 256));
            buffer.Add((byte)(sum % 256));
            return buffer.ToArray();
        }

        public static VibrationParameter ParseVibPara(byte[] buffer)
        {
            VibrationParameter vibPara = new VibrationParameter();
            // The data starts at index 5, after the header, the length byte and the checksum, and
            // follows the same order as a write frame.
            vibPara.OutNum = (VibrationOutNum)buffer[5];
            vibPara.IsOpen = (buffer[6] == 0x66);
            vibPara.Shape = (VibrationShapes)buffer[7];
            if (buffer[8] == 0xAA)
            {
                vibPara.Direction = VibrationDirection.Clockwise;
            }
            else
            {
                vibPara.Direction = VibrationDirection.Anticlockwise;
            }
            vibPara.Angle = buffer[9];
            var u16 = BitConverter.ToUInt16(new byte[] { buffer[11], buffer[10] }, 0);
            vibPara.Speed = u16;
            u16 = BitConverter.ToUInt16(new byte[] { buffer[13], buffer[12] }, 0);
            vibPara.SpeedMax = u16;
            u16 = BitConverter.ToUInt16(new byte[] { buffer[15], buffer[14] }, 0);
            // Scaled sizes are divided by 1000 and rounded to one decimal through a "0.0" string,
            // so 12345 gives 12.3.
            vibPara.RadiusMax = double.Parse((u16 / 1000.0f).ToString("0.0"));
            vibPara.XCompression = ToDouble(buffer[16]);//补偿X
            vibPara.YCompression = ToDouble(buffer[17]);//补偿Y
            vibPara.TrapezoidCorrection = ToDouble(buffer[18]);//梯形
            vibPara.DiamondCorrection = ToDouble(buffer[19]);//菱形
            u16 = BitConverter.ToUInt16(new byte[] { buffer[21], buffer[20] }, 0);
            if (vibPara.Shape == VibrationShapes.Circle || vibPara.Shape == VibrationShapes.Eight)
            {
                vibPara.Radius = double.Parse((u16 / 1000.0f).ToString("0.0"));
            }
            else
            {
                vibPara.Length = double.Parse((u16 / 1000.0f).ToString("0.0"));
            }
            if (vibPara.Shape == VibrationShapes.Rectangle)
            {
                u16 = BitConverter.ToUInt16(new byte[] { buffer[23], buffer[22] }, 0);
                vibPara.Width = double.Parse((u16 / 1000.0f).ToString("0.0"));
            }

            // The version sits at the fixed indexes 24 and 25 whatever the shape. Its hex digits
            // are read as a decimal number, so 0x0215 gives 215; any digit from a to f makes the
            // parse fail and leaves 0.
            if (buffer.Length > 25)
            {
                double t = 0;
                double.TryParse(Convert.ToString(BitConverter.ToUInt16(new byte[] { buffer[25], buffer[24] }, 0), 16), out t);
                vibPara.version = t;
            }
            return vibPara;
        }

        public static bool CheckResponseValid(byte[] buffer)
        {
            if (buffer[0] != 0xA6 || buffer[1] != 0x69)
            {
                return false;
            }
            // The frame length must equal the length byte plus 2, and the checksum covers every
            // byte from index 5 to the end.
            if (buffer.Length != buffer[2] + 2)
            {
                return false;
            }
            int sum0 = buffer[3] * 256 + buffer[4];
            int sum1 = 0;
            for (int i = 5; i < buffer.Length; i++)
            {
                sum1 += buffer[i];
            }
            if (sum0 != sum1)
            {
                return false;
            }
            return true;
        }

        private static double ToDouble(byte num)
        {
            return num <= 127 ? num : num - 256;
        }

        public static string CreateCmdString(byte[] buffer)
        {
            // Starting from null means an empty array returns null; otherwise each byte becomes
            // two uppercase hex digits followed by a space.
            string cmd = null;
            foreach (var b in buffer)
            {
                cmd += b.ToString("X2") + " ";
            }
            return cmd;
        }
    }
}
