// Stand-in for the engine controller, which cannot be had here: a plain console program that
// answers the library's request frames on one end of a socat pty pair. It keeps one reply per
// read command and lets writes land where the reads take them from; it is not the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GALLATIA.Devices;

namespace EcuStandIn
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: EcuStandIn <pty path>");
                return 2;
            }
            var device = new StandInDevice();
            using (var port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                Console.WriteLine("controller stand-in answering on " + args[0]);
                int head;
                while ((head = port.ReadByte()) != -1)
                {
                    if (head != InstructionSet.SendHead)
                        continue;
                    var lenght = port.ReadByte();
                    if (lenght < D07Packet.MinBytes)
                        continue;
                    var raw = new byte[lenght];
                    raw[0] = (byte)head;
                    raw[1] = (byte)lenght;
                    port.ReadExactly(raw, 2, lenght - 2);
                    if (D07PacketBuilder.TryBuild(raw, out D07Packet request) != PacketParseStatus.Successed)
                        continue;
                    var reply = D07PacketBuilder.BuildRaw(InstructionSet.RecivedHead, request.CommondValue,
                        device.Answer(request.CommondValue, request.DataValues));
                    port.Write(reply, 0, reply.Length);
                    port.Flush();
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// The controller's memory: one reply per read command, starting from valid defaults.
    /// </summary>
    class StandInDevice
    {
        Dictionary<byte, byte[]> replies;
        byte[] password;
        bool passwordEntered;

        public StandInDevice()
        {
            LoadDefaults();
        }

        void LoadDefaults()
        {
            replies = new Dictionary<byte, byte[]>
            {
                // cylinders 4, LPG, sequential, threshold 1.6, 40 °C, 3000 rpm, mode 0, overlap 2.5,
                // alfa 10, offset 1.00, map table on, sensor 0, level sensor 0-90 Ω, levels 0.5-2.0
                [InstructionSet.ECUSetting] = new byte[] { 0x0F, 0, 0, 100, 40, 150, 0, 25, 10, 100, 0, 1, 0, 2, 25, 50, 75, 100 },
                // auto off, 800 rpm, sensor 0, 2.00 and 0.80 bar, 200, sensor source, one coil,
                // 20 °C, 100, threshold 1.0, MAP fix 100, low level 60, no hot start
                [InstructionSet.ECUExtendSetting] = new byte[] { 1, 40, 0, 200, 80, 10, 0, 0, 20, 5, 50, 100, 12, 0 },
                [InstructionSet.RedTempCorrectionSettings] = TempTable(),
                [InstructionSet.GasTempCorrectionSettings] = TempTable(),
                [InstructionSet.MapTableSettings[0]] = new byte[] { 10, 15, 20, 25, 30, 40, 50, 60 },
                [InstructionSet.MapTableSettings[1]] = Enumerable.Range(2, 12).SelectMany(ms => new byte[] { (byte)(ms * 1000 & 0xFF), (byte)(ms * 1000 >> 8) }).ToArray(),
                // petrol times 3.500 ms, gas times 4.200 ms, 850 rpm, 60 and 25 °C, 0.45 and 1.20
                // bar, level 1.5, lights 0x05
                [InstructionSet.RealyData] = new byte[] { 0xAC, 0x0D, 0xAC, 0x0D, 0xAC, 0x0D, 0xAC, 0x0D, 0x68, 0x10, 0x68, 0x10, 0x68, 0x10, 0x68, 0x10, 0x52, 0x03, 60, 25, 45, 120, 75, 0x05 },
                // system 1234 h 56 min, gas 789 h 12 min
                [InstructionSet.ECUTime] = new byte[] { 0xD2, 0x04, 56, 0x15, 0x03, 12 },
                [InstructionSet.GetAutoCalibrationState] = new byte[] { 3, 1, 20 },
                [InstructionSet.HardVer] = new byte[] { 2, 1 },
                [InstructionSet.FireWareInfo] = new byte[] { 3, 1, (byte)'b' },
            };
            foreach (var row in InstructionSet.MapTableSettings.Skip(2))
                replies[row] = Enumerable.Repeat((byte)100, 8).ToArray();
            password = null;
            passwordEntered = false;
        }

        static byte[] TempTable()
        {
            // eight temperatures from -20 to 50 °C, then nine corrections of 0
            return new sbyte[] { -20, -10, 0, 10, 20, 30, 40, 50 }.Select(t => (byte)t).Concat(new byte[9]).ToArray();
        }

        /// <summary>
        /// Gives the reply data for one request: the stored reply of a read command, nothing for
        /// the handshake and writes.
        /// </summary>
        public byte[] Answer(byte cmd, byte[] data)
        {
            if (cmd >= InstructionSet.SetCylinders && cmd <= InstructionSet.SetGasLevel)
                Put(InstructionSet.ECUSetting, cmd - InstructionSet.SetCylinders + (cmd > InstructionSet.SetOffset ? 1 : 0), data);// SetOffset writes two bytes
            else if (cmd >= InstructionSet.SetNoInjAutoOff && cmd <= InstructionSet.SetHotStart)
                Put(InstructionSet.ECUExtendSetting, cmd - InstructionSet.SetNoInjAutoOff, data);
            else if (cmd >= InstructionSet.SetRedTempCorrection[0] && cmd <= InstructionSet.SetRedTempValueCorrection[8])
                Put(InstructionSet.RedTempCorrectionSettings, cmd - InstructionSet.SetRedTempCorrection[0], data);
            else if (cmd >= InstructionSet.SetGasTempCorrection[0] && cmd <= InstructionSet.SetGasTempValueCorrection[8])
                Put(InstructionSet.GasTempCorrectionSettings, cmd - InstructionSet.SetGasTempCorrection[0], data);
            else if (cmd == InstructionSet.SetMapRPMHead)
                Put(InstructionSet.MapTableSettings[0], 0, data);
            else if (cmd == InstructionSet.SetMapTinjHead[0] || cmd == InstructionSet.SetMapTinjHead[1])
                Put(InstructionSet.MapTableSettings[1], (cmd - InstructionSet.SetMapTinjHead[0]) * 12, data);
            else if (cmd >= InstructionSet.SetMapValue[0] && cmd <= InstructionSet.SetMapValue[11])
                Put(InstructionSet.MapTableSettings[cmd - InstructionSet.SetMapValue[0] + 2], 0, data);
            else if (cmd == InstructionSet.SetPasssword)
            {
                password = data;
                passwordEntered = false;
            }
            else if (cmd == InstructionSet.InputPassword)
                passwordEntered = password != null && data != null && data.SequenceEqual(password);
            else if (cmd == InstructionSet.SetReset)
            {
                Thread.Sleep(1500);// the reset takes longer than a usual reply
                LoadDefaults();
            }
            else if (cmd == InstructionSet.PasswordIsSet)
                return new byte[] { (byte)(password != null && !passwordEntered ? 1 : 0) };
            else if (replies.TryGetValue(cmd, out byte[] reply))
                return reply;
            return null;
        }

        void Put(byte readCmd, int offset, byte[] data)
        {
            if (data != null)
                Buffer.BlockCopy(data, 0, replies[readCmd], offset, data.Length);
        }
    }
}
