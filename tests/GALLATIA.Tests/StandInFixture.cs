using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GALLATIA.Devices;
using Xunit;

namespace GALLATIA.Tests
{
    /// <summary>
    /// Two socat pty pairs: the controller stand-in on one end of the first, nothing on the
    /// second. The library opens the other ends.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        readonly string folder = Directory.CreateTempSubdirectory("gallatia").FullName;
        readonly Process answeringPair;
        readonly Process silentPair;
        Process standIn;

        public string Port => Path.Combine(folder, "library");

        public string SilentPort => Path.Combine(folder, "silent");

        public StandInFixture()
        {
            answeringPair = Pair("device", "library");
            silentPair = Pair("nobody", "silent");
        }

        Process Pair(string one, string other)
        {
            // The link paths are symlinks to the two pty ends socat creates.
            var socat = Process.Start("socat", $"pty,raw,echo=0,link={Path.Combine(folder, one)} pty,raw,echo=0,link={Path.Combine(folder, other)}");
            // Waits at most 5 s (50 × 100 ms). After that it returns even if the link never
            // appeared.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(folder, other)); i++)
                Thread.Sleep(100);
            return socat;
        }

        /// <summary>
        /// Starts a fresh stand-in, with its defaults, and opens the library's end of the pair.
        /// </summary>
        public DeviceController Connect()
        {
            Stop(standIn);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "EcuStandIn.dll"));
            start.ArgumentList.Add(Path.Combine(folder, "device"));
            standIn = Process.Start(start);
            standIn.StandardOutput.ReadLine();
            // One shared instance. It is re-initialised on every Connect.
            var controller = DeviceController.Instence;
            controller.Init(new DeviceSetting { PortName = Port, BaudRate = 9600, ReadTimeOut = 1000 });
            Assert.True(controller.OpenPort());
            return controller;
        }

        static void Stop(Process process)
        {
            // Null when Connect was never called.
            if (process == null)
                return;
            process.Kill();
            process.WaitForExit();
        }

        public void Dispose()
        {
            DeviceController.Instence.ClosePort();
            Stop(standIn);
            Stop(answeringPair);
            Stop(silentPair);
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Tests in this collection share one fixture and run one at a time, which the shared
    /// controller needs.
    /// </summary>
    [CollectionDefinition("controller")]
    public class ControllerCollection : ICollectionFixture<StandInFixture>
    {
    }
}
