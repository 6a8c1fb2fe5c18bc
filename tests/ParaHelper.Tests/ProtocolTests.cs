/*
 * Builds write frames with Protocol.CreateVibCmd and device-style replies with Reply, then checks
 * the length byte, the checksum, the data layout and the parsing. Data positions follow the write
 * layout: output, on/off, shape, direction and angle in one byte each, speed, speed max and radius
 * max in two each, four one-byte corrections, then two-byte length or radius and, for a rectangle
 * only, two-byte width.
 */
using System.Linq;
using ParaHelper.Model;
using ParaHelper.Utilities;
using Xunit;

namespace ParaHelper.Tests
{
    /// <summary>
    /// The frame rules that the device jobs rest on.
    /// </summary>
    public class ProtocolTests
    {
        private static VibrationParameter Para(VibrationShapes shape)
        {
            // Length, Width and Radius differ so the test can tell which one lands in bytes 15 and
            // 16; sizes go out in thousandths, 1.5 as 1500.
            return new VibrationParameter { OutNum = VibrationOutNum.Out2, Shape = shape, Speed = 1000, Length = 1.5, Width = 2.5, Radius = 3.5 };
        }

        // A reply as the device sends it: A6 69, the length byte, the byte sum of the data, the data.
        private static byte[] Reply(byte[] data)
        {
            int sum = data.Sum(b => b);
            // The length byte is the data count plus three, so the whole frame, five header bytes
            // plus data, is the length byte plus two; the sum is split into a high byte and a low
            // byte.
            return new byte[] { 0xA6, 0x69, (byte)(data.Length + 3), (byte)(sum / 256), (byte)(sum % 256) }.Concat(data).ToArray();
        }

        /// <summary>
        /// Line and Rectangle put Length (1500) in bytes 15 and 16 while Circle puts Radius (3500)
        /// there; only Rectangle adds Width in two more bytes, hence 19 against 17.
        /// </summary>
        [Theory]
        [InlineData(VibrationShapes.Line, 17, 1500)]
        [InlineData(VibrationShapes.Circle, 17, 3500)]
        [InlineData(VibrationShapes.Rectangle, 19, 1500)]
        public void CreateVibCmd_counts_sums_and_lays_out_the_data_by_shape(VibrationShapes shape, int dataCount, int size)
        {
            byte[] frame = Protocol.CreateVibCmd(Para(shape));
            byte[] data = frame.Skip(5).ToArray();

            Assert.Equal(new byte[] { 0xA5, 0x69 }, frame.Take(2));
            Assert.Equal(dataCount, data.Length);
            Assert.Equal(dataCount + 3, frame[2]);
            Assert.Equal(data.Sum(b => b), frame[3] * 256 + frame[4]);
            Assert.Equal(size, data[15] * 256 + data[16]);
            if (shape == VibrationShapes.Rectangle)
            {
                Assert.Equal(2500, data[17] * 256 + data[18]);
            }
        }

        [Fact]
        public void CheckResponseValid_refuses_a_wrong_header_length_or_sum()
        {
            // A rectangle's data wrapped as a device reply is the valid case that each change
            // below must break.
            byte[] reply = Reply(Protocol.CreateVibCmd(Para(VibrationShapes.Rectangle)).Skip(5).ToArray());
            Assert.True(Protocol.CheckResponseValid(reply));

            // The header, the length byte, and a data byte that the sum covers.
            foreach (int index in new[] { 0, 2, 6 })
            {
                byte[] wrong = (byte[])reply.Clone();
                wrong[index]++;
                Assert.False(Protocol.CheckResponseValid(wrong));
            }
        }

        [Fact]
        public void ParseVibPara_reads_signed_corrections_and_the_version_as_hex_digits()
        {
            byte[] data = Protocol.CreateVibCmd(Para(VibrationShapes.Rectangle)).Skip(5).ToArray();
            // Bytes 11 to 13 are the first three corrections; read as signed bytes, 0xFF is -1,
            // 0x80 is -128 and 0x7F is 127.
            data[11] = 0xFF;
            data[12] = 0x80;
            data[13] = 0x7F;

            // The two bytes after the parameters are the version; 01 and 02 read as hex digits
            // give 102.
            var vibPara = Protocol.ParseVibPara(Reply(data.Concat(new byte[] { 0x01, 0x02 }).ToArray()));

            Assert.Equal(-1, vibPara.XCompression);
            Assert.Equal(-128, vibPara.YCompression);
            Assert.Equal(127, vibPara.TrapezoidCorrection);
            Assert.Equal(102, vibPara.version);
            // With no version bytes the version comes back as NaN, not as an exception.
            Assert.True(double.IsNaN(Protocol.ParseVibPara(Reply(data)).version));
        }
    }
}
