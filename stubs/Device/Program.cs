// Stand-in for the wobble-head controller, which is not available here: a console program that keeps
// the parameters of outputs 1 to 6 and answers ParaHelper's write and query frames on a serial port
// at 115200 8N1. Usage: dotnet run --project stubs/Device -- <port>
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Device
{
    public static class Program
    {
        // Firmware version sent after the parameters of every reply; ParseVibPara reads it as 102.
        private static readonly byte[] Version = { 0x01, 0x02 };

        // The data of each output in the layout of a Rectangle write frame: output, on/off, shape,
        // direction, angle, speed, speed max, radius max, four corrections, length or radius, width.
        private static readonly byte[][] Outputs = new byte[7][];

        public static void Main(string[] args)
        {
            for (byte n = 1; n <= 6; n++)
            {
                // Line, off, clockwise, SpeedMax 6000, RadiusMax 20 (in thousandths), the rest 0.
                Outputs[n] = new byte[] { n, 0x99, 1, 0xAA, 0, 0, 0, 0x17, 0x70, 0x4E, 0x20, 0, 0, 0, 0, 0, 0, 0, 0 };
            }
            var port = new SerialPort(args[0], 115200, Parity.None, 8, StopBits.One);
            port.Open();
            Console.WriteLine("listening on " + args[0]);
            var input = new List<byte>();
            var buffer = new byte[256];
            while (true)
            {
                int count = port.Read(buffer, 0, buffer.Length);
                for (int i = 0; i < count; i++)
                {
                    input.Add(buffer[i]);
                }
                byte[] reply;
                while ((reply = Take(input)) != null)
                {
                    port.Write(reply, 0, reply.Length);
                }
            }
        }

        /// <summary>
        /// Handles the frame at the front of input and removes it; returns the reply (empty when
        /// there is none), or null while the frame is still incomplete.
        /// </summary>
        private static byte[] Take(List<byte> input)
        {
            if (input.Count < 3)
            {
                return null;
            }
            if (input[0] == 0xA5 && input[1] == 0x69)
            {
                // A write: A5 69 len sumH sumL data, len + 2 bytes in all.
                int length = input[2] + 2;
                if (input.Count < length)
                {
                    return null;
                }
                byte[] frame = Remove(input, length);
                int size = length - 5;
                if ((size == 17 || size == 19) && Sum(frame, 5, size) == frame[3] * 256 + frame[4] && frame[5] >= 1 && frame[5] <= 6)
                {
                    Array.Copy(frame, 5, Outputs[frame[5]], 0, size);
                    Console.WriteLine("write  " + Hex(frame));
                }
                return new byte[0];
            }
            if (input[0] == 0xA7 && input[1] == 0x69)
            {
                // A query: A7 69 77 NN sumH sumL.
                if (input.Count < 6)
                {
                    return null;
                }
                byte[] frame = Remove(input, 6);
                if (frame[2] == 0x77 && Sum(frame, 2, 2) == frame[4] * 256 + frame[5] && frame[3] >= 1 && frame[3] <= 6)
                {
                    Console.WriteLine("query  " + Hex(frame));
                    var data = new List<byte>(Outputs[frame[3]]);
                    data.AddRange(Version);
                    int sum = Sum(data.ToArray(), 0, data.Count);
                    var reply = new List<byte> { 0xA6, 0x69, (byte)(data.Count + 3), (byte)(sum / 256), (byte)(sum % 256) };
                    reply.AddRange(data);
                    return reply.ToArray();
                }
                return new byte[0];
            }
            // Not the start of a frame: dropped a byte at a time.
            input.RemoveAt(0);
            return new byte[0];
        }

        private static byte[] Remove(List<byte> input, int count)
        {
            byte[] frame = input.GetRange(0, count).ToArray();
            input.RemoveRange(0, count);
            return frame;
        }

        private static int Sum(byte[] bytes, int start, int count)
        {
            int sum = 0;
            for (int i = start; i < start + count; i++)
            {
                sum += bytes[i];
            }
            return sum;
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace('-', ' ');
        }
    }
}
