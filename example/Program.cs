using System;
using GALLATIA.Devices;

namespace Example
{
    /// <summary>
    /// Connects to the controller on the port given as the argument, reads it and writes one setting.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Exit codes: 2 for wrong usage, 1 when no controller answers, 0 on success.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example <port>");
                return 2;
            }
            var controller = DeviceController.Instence;
            controller.Init(new DeviceSetting { PortName = args[0], BaudRate = 9600, ReadTimeOut = 1000 });
            // HandShake leaves the port closed, as the tests check, so OpenPort is still needed
            // before reading.
            if (!controller.HandShake(args[0]))
            {
                Console.Error.WriteLine("no controller answers on " + args[0]);
                return 1;
            }
            controller.OpenPort();
            Console.WriteLine("connected: " + controller.Status.IsConniction);

            var info = controller.GetBaseInfo();
            Console.WriteLine("hardware " + info.HardVer + ", firmware " + info.FirmwareInfo);

            var settings = controller.GetECUSetting();
            Console.WriteLine("cylinders " + settings.CarParmamters.Cylinders + ", fuel " + settings.CarParmamters.FuelType
                + ", switch at " + settings.Switch.SwitchTemp + " °C and " + settings.Switch.SwitchRPM + " rpm");

            // This changes the controller's stored setting. The read-back takes a fresh
            // GetECUSetting because the earlier settings object keeps the old value.
            controller.SetSwitchTemp(settings.Switch.SwitchTemp + 5);
            Console.WriteLine("switch temperature written, read back: " + controller.GetECUSetting().Switch.SwitchTemp + " °C");

            var details = controller.GetRealyData();
            Console.WriteLine("live: " + details.RPM + " rpm, reducer " + details.TempRed + " °C, gas " + details.TempGas
                + " °C, MAP " + details.MAPPress + " bar, gas level " + details.GasLevel);

            controller.ClosePort();
            Console.WriteLine("connected: " + controller.Status.IsConniction);
            return 0;
        }
    }
}
