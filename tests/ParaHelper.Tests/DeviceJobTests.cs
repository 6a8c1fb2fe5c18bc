/*
 * Drives ParaBroker over a real serial port against the device program that DeviceFixture runs on
 * end B of a socat pair, while the tests talk to end A. xUnit builds one DeviceFixture for the
 * whole class, so outputs written by one test stay on the device for the tests after it. Each test
 * opens its own broker through Connect and disposes it before asserting.
 */
using System;
using System.IO.Ports;
using ParaHelper.Model;
using ParaHelper.Utilities;
using Xunit;

namespace ParaHelper.Tests
{
    /// <summary>
    /// Connect, write, read and switching on and off through the product's own code, joined in the
    /// order ConnectCmd uses, against the controller's stand-in.
    /// </summary>
    public class DeviceJobTests : IClassFixture<DeviceFixture>
    {
        private readonly DeviceFixture _device;

        public DeviceJobTests(DeviceFixture device)
        {
            _device = device;
        }

        /// <summary>
        /// Asserts that IsValid finds an answering device on portName before opening the port at
        /// the device program's 115200 8N1; the broker then works through the opened port wrapped
        /// in SerialPortStream.
        /// </summary>
        private static ParaBroker Connect(string portName)
        {
            Assert.True(SerialPortStream.IsValid(portName));
            var port = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            port.Open();
            return new ParaBroker(new SerialPortStream(port), new Logger(false));
        }

        [Fact]
        public void Connect_probes_the_device_and_reads_output_1()
        {
            var broker = Connect(_device.A);
            var vibPara = broker.ReadVibPara(1);
            // Disposing before the asserts means a failing assert cannot leave the broker open.
            broker.Dispose();

            Assert.Equal(VibrationOutNum.Out1, vibPara.OutNum);
            // Only a defined shape is checked, since output 1 keeps whatever the device started
            // with.
            Assert.True(Enum.IsDefined(vibPara.Shape));
        }

        [Fact]
        public void Connect_finds_no_device_where_nobody_answers()
        {
            // A fresh pair with nothing on end B, so the probe on A gets no reply; disposing it
            // kills socat and deletes its folder.
            using (var pair = new SocatPair())
            {
                Assert.False(SerialPortStream.IsValid(pair.A));
            }
        }

        [Fact]
        public void Written_outputs_read_back_with_every_field_and_their_on_off_state()
        {
            // Every field gets a non-default value so a dropped or swapped field shows up; Length
            // and Width make this a 19-byte write.
            var rectangle = new VibrationParameter
            {
                OutNum = VibrationOutNum.Out2, Shape = VibrationShapes.Rectangle, IsOpen = true,
                Direction = VibrationDirection.Anticlockwise, Angle = 45, Speed = 1500, SpeedMax = 3000, RadiusMax = 12.5,
                XCompression = 3, YCompression = 4, TrapezoidCorrection = 5, DiamondCorrection = 6, Length = 10.5, Width = 7.2
            };
            // The circle leaves the other fields at their defaults and makes a 17-byte write that
            // ends with Radius.
            var circle = new VibrationParameter
            {
                OutNum = VibrationOutNum.Out3, Shape = VibrationShapes.Circle, Angle = 10, Speed = 800, Radius = 2.5
            };

            var broker = Connect(_device.A);
            // Output 1 is read before and after the writes to show that writing outputs 2 and 3
            // leaves it unchanged.
            string output1 = SerializeUtil.Serialize(broker.ReadVibPara(1));
            broker.WriteVibPara(rectangle);
            broker.WriteVibPara(circle);
            var readRectangle = broker.ReadVibPara(2);
            var readCircle = broker.ReadVibPara(3);
            string output1After = SerializeUtil.Serialize(broker.ReadVibPara(1));
            broker.Dispose();

            // The version is the device's own, not part of what was written.
            rectangle.version = readRectangle.version;
            circle.version = readCircle.version;
            // Comparing serialized text checks every serialized field at once, IsOpen included.
            Assert.Equal(SerializeUtil.Serialize(rectangle), SerializeUtil.Serialize(readRectangle));
            Assert.Equal(SerializeUtil.Serialize(circle), SerializeUtil.Serialize(readCircle));
            Assert.Equal(output1, output1After);
        }
    }
}
