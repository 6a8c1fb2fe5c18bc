using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace ParaHelper.Tests
{
    /// <summary>
    /// A socat pseudo-terminal pair in a temporary folder: what is written to A is read from B and
    /// the other way round.
    /// </summary>
    public class SocatPair : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("parahelper").FullName;
        private readonly Process _socat;

        public SocatPair()
        {
            _socat = Process.Start("socat", $"pty,raw,echo=0,link={A} pty,raw,echo=0,link={B}");
            for (int i = 0; i < 50 && !(File.Exists(A) && File.Exists(B)); i++)
            {
                Thread.Sleep(100);
            }
        }

        public string A => Path.Combine(_folder, "A");

        public string B => Path.Combine(_folder, "B");

        public void Dispose()
        {
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }

    /// <summary>
    /// The controller's stand-in running on end B of a pair; the tests talk to end A.
    /// </summary>
    public class DeviceFixture : SocatPair
    {
        public DeviceFixture()
        {
            // The stand-in runs until its port goes away with the pair.
            new Thread(() =>
            {
                try
                {
                    Device.Program.Main(new[] { B });
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }
    }
}
