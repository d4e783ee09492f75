/*
 * Drives the device over a serial port through one shared instance. Each setter converts its
 * argument with ValueConvert and sends one InstructionSet command, and each getter sends a request
 * and decodes the reply's data bytes at fixed offsets. All traffic goes through WriteAndRead,
 * which frames the command with D07PacketBuilder under InstructionSet.SendHead and passes it, with
 * the analyzer created in Init, to the base agent's synchronous write-and-read, so Init must run
 * before any command. HandShake and AutoShake choose the port, Status records handshake and
 * base-info progress, and closing the port clears that progress.
 */
using GALLATIA.Models.Feedback;
using GALLATIA.Models.Settings;
using GALLATIA.Models.Enums;
using SerialPortsUtils.Analyzers;
using SerialPortsUtils.SerialPortAgent;
using System;
using System.Linq;
using System.IO.Ports;
using SerialPortsUtils.Exceptions;

namespace GALLATIA.Devices
{
    public class DeviceController : SerialPortSyncModeAgent
    {
        /// <summary>
        /// Backing field for Instence, filled on first access.
        /// </summary>
        private static DeviceController instence;

        /// <summary>
        /// Stays null until Init runs; WriteAndRead and the Read override both use it.
        /// </summary>
        private IAnalyzer<D07Packet> Analyzer;
        /// <summary>
        /// 获取设备信息。
        /// </summary>
        public Models.DeviceBaseInfo BaseInfo { get; private set; }

        /// <summary>
        /// Reset by HandShake, AutoShake and ClosePort; set by a successful handshake and by
        /// GetBaseInfo.
        /// </summary>
        public DeviceInfosStatus Status { get; set; }

        public static string[] PortNames
        {
            get
            {
                // Queries the system for port names again on each access.
                return SerialPort.GetPortNames();
            }
        }

        /// <summary>
        /// 设置发动机日期。
        /// </summary>
        public void SetReslesDate()
        {
            var now = DateTime.Now;

            // Five data bytes: the year as an offset from 2000 (only years 2000 to 2255 fit in one
            // byte), then the month, day, hour and minute of local time.
            var bytes = new byte[]{
                (byte) (now.Year-2000),
                (byte) now.Month,
                (byte) now.Day,
                (byte) now.Hour,
                (byte) now.Minute};
            WriteAndRead(InstructionSet.ReleaseDateWrite, bytes);
        }

        /// <summary>
        /// 设置发动机4个注油头是否关闭
        /// </summary>
        /// <param name="onOrOff">4个注油头的开关情况</param>
        public void SetInjectOnOff(bool[] onOrOff)
        {
            // ValueConvert packs the four on/off states into a single data byte.
            WriteAndRead(InstructionSet.SetInjectOnOff, new byte[] { ValueConvert.InjectOnOffValue(onOrOff) });
        }

        /// <summary>
        /// 进气压力修正。
        /// </summary>
        /// <param name="value">大气压力数值（回发0X6C-MAP）</param>
        public void SetMapPressFix(int value)
        {
            // The cast keeps only the low eight bits of value, so 256 is sent as 0.
            WriteAndRead(InstructionSet.SetMapPressFix, new byte[] { (byte)value });
        }

        /// <summary>
        /// 附加值阈值设置。
        /// </summary>
        public void SetExtraThreshold(float value)
        {
            // Like the other single-value setters, this sends a five-byte frame: head, length 5,
            // command, the converted value and the check byte.
            WriteAndRead(InstructionSet.SetExtraThreshold, new byte[] { ValueConvert.ExtraThresholdValue(value) });
        }

        /// <summary>
        /// 热启动设置。
        /// </summary>
        /// <param name="value">开关(TRUE、FALSE)</param>
        public void SetHotStart(bool value)
        {
            WriteAndRead(InstructionSet.SetHotStart, new byte[] { ValueConvert.HotStartValue(value) });
        }

        /// <summary>
        /// 低压持续时间判断。
        /// </summary>
        /// <param name="value">时间数值</param>
        public void SetLowLevelTimeValue(int value)
        {
            WriteAndRead(InstructionSet.SetLowLevelTime, new byte[] { ValueConvert.LowLevelTimeValue(value) });
        }

        /// <summary>
        /// （Started Up）下发指令延时。
        /// </summary>
        /// <param name="value">下发指令延时时间值</param>
        public void SetOrderDelay(int value)
        {
            WriteAndRead(InstructionSet.SetOrderDelay, new byte[] { ValueConvert.OrderDelayValue(value) });
        }

        /// <summary>
        /// 设置发动机自动调整指令。
        /// </summary>
        /// <param name="cmd">自动调整指令</param>
        public void SetAutoCalibrationCMD(AutoCalibrationCMD cmd)
        {
            WriteAndRead(InstructionSet.SetAutoCalibrationCMD, new byte[] { ValueConvert.AutoCalibrationCMDValue(cmd) });

        }

        /// <summary>
        /// 关钥匙开关。
        /// </summary>
        public void SetKeySwitch()
        {
            // Sends the command with no data, which makes a four-byte frame.
            WriteAndRead(InstructionSet.SetKeySwitch, null);
        }

        public void SetPassword(string pwd)
        {
            // The password bytes from ValueConvert form the whole data part, so the frame length
            // depends on them.
            WriteAndRead(InstructionSet.SetPasssword, ValueConvert.PasswordValue(pwd));
        }

        /// <summary>
        /// The reset reply takes longer than usual, so the read timeout is raised to 2000 ms for
        /// this one call, and restored even if the call throws.
        /// </summary>
        public void SetReset()
        {
            var oldReadTimeOut = Setting.ReadTimeOut;

            Setting.ReadTimeOut = 2000;
            try
            {
                WriteAndRead(InstructionSet.SetReset, null);
            }
            finally
            {
                Setting.ReadTimeOut = oldReadTimeOut;
            }
        }

        /// <summary>
        /// 设置气温摄氏度修正。
        /// </summary>
        /// <param name="value">修正值</param>
        /// <param name="index">温度索引(0-8)</param>
        public void SetGasTempValueCorrection(int value, int index)
        {
            // index selects one command from the InstructionSet array and is not sent as data; an
            // index outside that array throws before anything is written.
            WriteAndRead(InstructionSet.SetGasTempValueCorrection[index], new byte[] { ValueConvert.TempCorrectionValue(value) });
        }

        /// <summary>
        /// 设置气温摄氏度。
        /// </summary>
        /// <param name="value">温度</param>
        /// <param name="index">温度索引(0-8)</param>
        public void SetGasTempCorrection(sbyte value, int index)
        {
            // Uses the same indexing as the correction setter, but the value is converted with
            // TempValue.
            WriteAndRead(InstructionSet.SetGasTempCorrection[index], new byte[]{ValueConvert.TempValue(value)});
        }

        /// <summary>
        /// 设置红区温度摄氏度修正值。
        /// </summary>
        /// <param name="value">修正值</param>
        /// <param name="index">温度索引(0-8)</param>
        public void SetRedTempValueCorrection(int value, int index)
        {
            WriteAndRead(InstructionSet.SetRedTempValueCorrection[index], new byte[] { ValueConvert.TempCorrectionValue(value) });
        }

        /// <summary>
        /// 设置红区温度摄氏度。
        /// </summary>
        /// <param name="value">温度</param>
        /// <param name="index">温度索引(0-8)</param>
        public void SetRedTempCorrection(sbyte value, int index)
        {
            WriteAndRead(InstructionSet.SetRedTempCorrection[index], new byte[] { ValueConvert.TempValue(value) });
        }

        /// <summary>
        /// 设置控制表内容。
        /// </summary>
        /// <param name="value">8个数值</param>
        public void SetMapContent(int[] value, int rpmIndex)
        {
            // Each entry is cast to a byte and keeps its low eight bits, so 300 becomes 44;
            // rpmIndex picks which row command is sent.
            WriteAndRead(InstructionSet.SetMapValue[rpmIndex], value.Select(m => (byte)m).ToArray());
        }

        /// <summary>
        /// 设置 Rpm。
        /// </summary>
        /// <param name="value">8个数值</param>
        public void SetMapRPM(int[] value)
        {
            // MapTableRPMValue turns each RPM into one byte, so the frame length is four plus the
            // array length.
            WriteAndRead(InstructionSet.SetMapRPMHead, value.Select(m => ValueConvert.MapTableRPMValue(m)).ToArray());
        }

        /// <summary>
        /// 设置喷射时间。
        /// </summary>
        /// <param name="value">12个数值</param>
        public void SetMapTinjHead(float[] value)
        {
            // Sends the upper six values first, then the lower six; value needs at least twelve
            // entries.
            SetMapTinjHead(value, true);
            SetMapTinjHead(value, false);
        }

        public void SetMapTinjHead(float[] value, bool isOver6)
        {
            // Six values of two bytes each fill all twelve data bytes.
            var data = new byte[12];
            if (isOver6 == false)
            {
                // Values 0 to 5 fill data positions 0 to 11, keeping the byte order that TinjValue
                // returns.
                for (int i = 0, j = 0; i < 6; i++, j += 2)
                {
                    var bytes = ValueConvert.TinjValue(value[i]);
                    data[j] = bytes[0];
                    data[j + 1] = bytes[1];
                }

            }
            else
            {
                // i starts at 6 while j restarts at 0, so value 6 lands at positions 0 and 1.
                for (int i = 6, j = 0; i < 12; i++, j += 2)
                {
                    var bytes = ValueConvert.TinjValue(value[i]);
                    data[j] = bytes[0];
                    data[j + 1] = bytes[1];
                }
            }
            // Command 0 carries values 0 to 5, and command 1 carries values 6 to 11.
            WriteAndRead(isOver6 == false ? InstructionSet.SetMapTinjHead[0] : InstructionSet.SetMapTinjHead[1], data);
        }

        /// <summary>
        /// 设置最低气温。
        /// </summary>
        /// <param name="value">最低气温值</param>
        public void SetMiniGasTemp(sbyte value)
        {
            WriteAndRead(InstructionSet.SetMiniGasTemp, new byte[] { ValueConvert.TempValue(value) });
        }

        /// <summary>
        /// 设置容量余量阈值。
        /// </summary>
        /// <param name="value">四个余量阈值</param>
        public void SetGasLevel(float[] value)
        {
            // GasLevelValue supplies the whole data part, so the frame length follows the array it
            // returns.
            WriteAndRead(InstructionSet.SetGasLevel, ValueConvert.GasLevelValue(value));
        }

        /// <summary>
        /// 设置容量余量检测线路。
        /// </summary>
        /// <param name="value">超表、开关、直接</param>
        public void SetLevelIndicatorSens(LevelIndicatorSensTypes value)
        {
            WriteAndRead(InstructionSet.SetLevelIndicatorSens, new byte[] { ValueConvert.LevelIndicatorSensValue(value) });
        }

        /// <summary>
        /// 设置气温表线路。
        /// </summary>
        /// <param name="value">Voltage、Resistor</param>
        public void SetGasTempSens(TempSensTypes value)
        {
            WriteAndRead(InstructionSet.SetGasTempSens, new byte[] { ValueConvert.TempSensValue(value) });
        }

        /// <summary>
        /// 设置气化器温度表线路。
        /// </summary>
        /// <param name="value">Voltage、Resistor</param>
        public void SetReducerTempSens(TempSensTypes value)
        {
            WriteAndRead(InstructionSet.SetReducerTempSens, new byte[] { ValueConvert.TempSensValue(value) });
        }
        /// <summary>
        /// 设置压力极限时间。
        /// </summary>
        /// <param name="value">压力极限时间值</param>
        public void SetPressErrorTime(int value)
        {
            WriteAndRead(InstructionSet.SetPressErrorTime, new byte[] { ValueConvert.PressErrorTimeValue(value) });
        }

        /// <summary>
        /// 设置最低气体转速。
        /// </summary>
        /// <param name="value">最低气体转速值</param>
        public void SetMinGasRPM(int value)
        {
            WriteAndRead(InstructionSet.SetMinGasRPM, new byte[] { ValueConvert.MinGasRPMValue(value) });
        }

        /// <summary>
        /// 是否启用控制表。
        /// </summary>
        public void SetEnableMapTable(bool value)
        {
            WriteAndRead(InstructionSet.SetEnableMapTable, new byte[] { ValueConvert.EnableMapTableValue(value) });
        }

        /// <summary>
        /// 设置最小喷射时间。
        /// </summary>
        /// <param name="value">最小喷射时间值</param>
        public void SetMinThreshold(float value)
        {
            WriteAndRead(InstructionSet.SetMinThreshold, new byte[] { ValueConvert.MinThresholdValue(value) });
        }

        /// <summary>
        /// 设置偏移。
        /// </summary>
        /// <param name="value">偏移值</param>
        public void SetOffset(float value)
        {
            // OffsetValue returns the data bytes directly; GetECUSetting reads the offset back
            // from two bytes.
            WriteAndRead(InstructionSet.SetOffset, ValueConvert.OffsetValue(value));
        }

        /// <summary>
        /// 设置公用系数。
        /// </summary>
        /// <param name="value">公用系数</param>
        public void SetAlfa(int value)
        {
            // Sent as the raw low byte; GetECUSetting reads it back unconverted from data byte 8.
            WriteAndRead(InstructionSet.SetAlfa, new byte[] { (byte)value });
        }

        /// <summary>
        /// 设置最低工作压力。
        /// </summary>
        /// <param name="value">最低工作压力</param>
        public void SetMinimumPress(float value)
        {
            WriteAndRead(InstructionSet.SetMinimumPress, new byte[] { ValueConvert.MinimumPressValue(value) });
        }

        /// <summary>
        /// 设置运行压力。
        /// </summary>
        /// <param name="value">运行压力值</param>
        public void SetOperationalPress(float value)
        {
            WriteAndRead(InstructionSet.SetOperationalPress, new byte[] { ValueConvert.OperationalPressValue(value) });
        }

        /// <summary>
        /// 设置混合切换重叠时间。
        /// </summary>
        /// <param name="value">混合切换重叠时间值</param>
        public void SetOverlapTimes(float value)
        {
            WriteAndRead(InstructionSet.SetOverlapTimes, new byte[] { ValueConvert.OverlapTimesValue(value) });
        }

        /// <summary>
        /// 设置切换模式。
        /// </summary>
        /// <param name="value">Temp、RPM</param>
        public void SetSwitchMode(SwitchModes value)
        {
            WriteAndRead(InstructionSet.SetSwitchMode, new byte[] { ValueConvert.SwitchModeValue(value) });
        }

        /// <summary>
        /// 设置切换转速。
        /// </summary>
        /// <param name="value">切换转速值</param>
        public void SetSwitchRPM(int value)
        {
            WriteAndRead(InstructionSet.SetSwitchRPM, new byte[] { ValueConvert.SwitchRPMValue(value) });
        }

        /// <summary>
        /// 设置切换温度。
        /// </summary>
        /// <param name="value">切换温度值</param>
        public void SetSwitchTemp(int value)
        {
            // Sent unconverted and read back as data byte 4 in GetECUSetting.
            WriteAndRead(InstructionSet.SetSwitchTemp, new byte[] { (byte)value });
        }

        /// <summary>
        /// 设置发动机缸数。
        /// </summary>
        /// <param name="cylinders">缸数（4、6、8）</param>
        public void SetCylinders(int cylinders)
        {
            WriteAndRead(InstructionSet.SetCylinders, new byte[] { ValueConvert.CylindersValue(cylinders) });
        }

        /// <summary>
        /// 设置点火类型。
        /// </summary>
        /// <param name="value">自动、单缸、多缸</param>
        public void SetIgnitionType(IgnitionTypes value)
        {
            WriteAndRead(InstructionSet.SetIgnitionType, new byte[] { ValueConvert.IgnitionTypeValue(value) });
        }

        /// <summary>
        /// 设置喷射类型。
        /// </summary>
        /// <param name="value">Single、Multi</param>
        public void SetInjection(Injections value)
        {
            WriteAndRead(InstructionSet.SetInjection, new byte[] { ValueConvert.InjectionValue(value) });
        }

        /// <summary>
        /// 设置燃料类型。
        /// </summary>
        /// <param name="value">Gd、Lpg、D</param>
        public void SetFuelType(FuelTypes value)
        {
            WriteAndRead(InstructionSet.SetFuelType, new byte[] { ValueConvert.FuleTypeValue(value) });
        }

        /// <summary>
        /// 设置RPM来源。
        /// </summary>
        /// <param name="value">Manifold、Spark、Crank</param>
        public void SetPRMSource(PRMSources value)
        {
            WriteAndRead(InstructionSet.SetPRMSource, new byte[] { ValueConvert.PRMSourceValue(value) });
        }

        /// <summary>
        /// 设置ECO状态。
        /// </summary>
        public void SetNoInjAutoOff(bool value)
        {
            WriteAndRead(InstructionSet.SetNoInjAutoOff, new byte[] { ValueConvert.NoInjAutoOffValue(value) });
        }

        /// <summary>
        /// 获取实时更新数据。
        /// </summary>
        public DeviceDetails GetRealyData()
        {
            // The reply must carry at least 24 data bytes, because the decoding below reads
            // indices 0 to 23.
            var packet = WriteAndRead(InstructionSet.RealyData);
            var result = new DeviceDetails();
            var petrolsTime = new float[4];
            // Bytes 0 to 7 hold four petrol injection times, two bytes each, in the order
            // TinjTimeFrom takes them.
            petrolsTime[0] = ValueConvert.TinjTimeFrom(packet.DataValues[0], packet.DataValues[1]);
            petrolsTime[1] = ValueConvert.TinjTimeFrom(packet.DataValues[2], packet.DataValues[3]);
            petrolsTime[2] = ValueConvert.TinjTimeFrom(packet.DataValues[4], packet.DataValues[5]);
            petrolsTime[3] = ValueConvert.TinjTimeFrom(packet.DataValues[6], packet.DataValues[7]);
            result.PetrolsTime = petrolsTime;

            // Bytes 8 to 15 hold the four gas injection times in the same two-byte form.
            var gasesTime = new float[4];
            gasesTime[0] = ValueConvert.TinjTimeFrom(packet.DataValues[8], packet.DataValues[9]);
            gasesTime[1] = ValueConvert.TinjTimeFrom(packet.DataValues[10], packet.DataValues[11]);
            gasesTime[2] = ValueConvert.TinjTimeFrom(packet.DataValues[12], packet.DataValues[13]);
            gasesTime[3] = ValueConvert.TinjTimeFrom(packet.DataValues[14], packet.DataValues[15]);
            result.GasesTime = gasesTime;

            // After the timings come RPM (two bytes), then reducer temperature, gas temperature,
            // MAP pressure, gas pressure, gas level and LED state, one byte each.
            result.RPM = ValueConvert.RealyDataFrom(packet.DataValues[16], packet.DataValues[17]);
            result.TempRed = ValueConvert.TempFrom(packet.DataValues[18]);
            result.TempGas = ValueConvert.TempFrom(packet.DataValues[19]);
            result.MAPPress = ValueConvert.PressFrom(packet.DataValues[20]);
            result.GasPress = ValueConvert.PressFrom(packet.DataValues[21]);
            // GasLevelFrom works on an array, so the single byte is wrapped in one and the first
            // result is taken.
            result.GasLevel = ValueConvert.GasLevelFrom(new byte[] { packet.DataValues[22] })[0];
            result.LEDLight = ValueConvert.LEDLightFrom(packet.DataValues[23]);
            return result;
        }

        /// <summary>
        /// 获取气化器（红区）温度修正表参数。
        /// </summary>
        public TempCorrectionSet GetRedTempCorrectionSettings()
        {

            var packet = WriteAndRead(InstructionSet.RedTempCorrectionSettings);
            var result = new TempCorrectionSet();
            // There are eight temperatures but nine corrections, so the reply needs at least 17
            // data bytes.
            result.Temps = new sbyte[8];
            result.Corrections = new int[9];
            // The first eight bytes hold temperatures, the next nine their corrections.
            for (int i = 0; i < 8; i++)
            {
                result.Temps[i] = ValueConvert.TempFrom(packet.DataValues[i]);
                result.Corrections[i] = ValueConvert.TempCorrectionFrom(packet.DataValues[i + 8]);
            }
            // The ninth correction has no paired temperature, so it is read after the loop from
            // byte 16.
            result.Corrections[8] = ValueConvert.TempCorrectionFrom(packet.DataValues[16]);
            return result;
        }

        /// <summary>
        /// 获取气温修正表参数。
        /// </summary>
        public TempCorrectionSet GetGasTempCorrectionSettings()
        {
            // Uses the same 17-byte layout as the red-zone table; only the request command
            // differs.
            var packet = WriteAndRead(InstructionSet.GasTempCorrectionSettings);
            var result = new TempCorrectionSet();
            result.Temps = new sbyte[8];
            result.Corrections = new int[9];
            for (int i = 0; i < 8; i++)
            {
                result.Temps[i] = ValueConvert.TempFrom(packet.DataValues[i]);
                result.Corrections[i] = ValueConvert.TempCorrectionFrom(packet.DataValues[i + 8]);
            }
            result.Corrections[8] = ValueConvert.TempCorrectionFrom(packet.DataValues[16]);
            return result;
        }

        /// <summary>
        /// 获取控制表。
        /// </summary>
        public MapTableSettings GetMapTable()
        {
            // The MapTableSettings commands are sent in order: RPM heads, then injection-time
            // heads, then one command for each data row.
            var cmds = InstructionSet.MapTableSettings;
            var result = new MapTableSettings();
            //RPM值
            var packet = WriteAndRead(cmds[0]);
            // Each RPM head takes one byte of the reply.
            result.RPMHeads = packet.DataValues.Select(m => ValueConvert.MapTableRPMFrom(m)).ToArray();
            //Tinj值
            packet = WriteAndRead(cmds[1]);
            // Injection-time heads take two bytes each, so 12 data bytes give 6 heads.
            result.TinjHeads = new float[packet.DataValues.Length / 2];
            int byteIndex = 0;
            int headIndex = 0;
            while (byteIndex < packet.DataValues.Length)
            {
                result.TinjHeads[headIndex] = ValueConvert.TinjTimeFrom(packet.DataValues[byteIndex], packet.DataValues[byteIndex + 1]);
                byteIndex += 2;
                headIndex++;
            }
            //数据
            result.Data = new int[cmds.Length - 2][];
            int i = 2;
            int j = 0;
            while (i < cmds.Length)
            {
                packet = WriteAndRead(cmds[i]);
                result.Data[j] = packet.DataValues.Select(m => (int)m).ToArray();
                i++;
                j++;
            }
            return result;
        }

        /// <summary>
        /// 获取发动机工作时间。
        /// </summary>
        public ECUWorkTime GetECUTime()
        {
            var packet = WriteAndRead(InstructionSet.ECUTime);
            // ValueConvert decodes all the work-time fields from the data bytes.
            return ValueConvert.ECUWorkTimeFrom(packet.DataValues);
        }

        /// <summary>
        /// 获取自动调节当前状态参数。
        /// </summary>
        public AutoCalibrationDetails GetAutoCalibrationState()
        {
            var packet = WriteAndRead(InstructionSet.GetAutoCalibrationState);
            return ValueConvert.AutoCalibrationDetailsFrom(packet.DataValues);
        }

        public bool PasswordIsSet()
        {
            var packet = WriteAndRead(InstructionSet.PasswordIsSet);
            // Any first byte other than 1 counts as no password set.
            return packet.DataValues[0] == 1;
        }

        public bool InputPassword(string pwd)
        {
            var data = ValueConvert.PasswordValue(pwd);
            // The lock state is queried again only if the reply echoes the command; the result is
            // true when the device then reports no password set.
            if(WriteAndGetRightFeedback(InstructionSet.InputPassword, data))
            {
                return !this.PasswordIsSet();
            }
            return false;
        }

        /// <summary>
        /// 获取发动机全部参数。
        /// </summary>
        public JobSettings GetECUSetting()
        {
            // Makes two requests: the base settings reply needs at least 18 data bytes, and the
            // extended reply needs at least 14.
            var packet = WriteAndRead(InstructionSet.ECUSetting);
            var packet2 = WriteAndRead(InstructionSet.ECUExtendSetting);
            var data = packet.DataValues;
            var data2 = packet2.DataValues;
            // Every section object is created up front, although MapTable gets only ExtraThreshold
            // here and TempCorrection keeps its defaults.
            JobSettings result = new JobSettings()
            {
                Calibration = new CalibrationSettings(),
                CarParmamters = new CarParametersSettings(),
                Diagnosis = new DiagnosisSettings(),
                MapTable = new MapTableSettings(),
                Sensors = new SensorsSettings(),
                Switch = new SwitchSettings(),
                TempCorrection = new TempCorrectionSettings()
            };
            result.CarParmamters.Cylinders = ValueConvert.CylindersFrom(data[0]);
            result.CarParmamters.FuelType = ValueConvert.FuelTypeFrom(data[1]);
            result.CarParmamters.Injection = ValueConvert.InjectionFrom(data[2]);
            result.Calibration.MinThreshold = ValueConvert.MinThresholdFrom(data[3]);
            result.Switch.SwitchTemp = data[4];
            result.Switch.SwitchRPM = ValueConvert.SwitchRPMFrom(data[5]);
            result.Switch.SwitchMode = ValueConvert.SwitchModeFrom(data[6]);
            result.Switch.OverlapTimes = ValueConvert.OverlapTimesFrom(data[7]);
            result.Calibration.Alfa = data[8];
            // Offset is the only base value spread over two bytes, 9 and 10; bytes 14 to 17 then
            // hold the four gas level thresholds.
            result.Calibration.Offset = ValueConvert.OffsetFrom(data[9], data[10]);
            result.Calibration.EnableMapTable = ValueConvert.EnableMapTableFrom(data[11]);
            result.Sensors.ReducerTempSens = ValueConvert.TempSensFrom(data[12]);
            result.Sensors.LevelIndicatorSens = ValueConvert.LevelIndicatorSensFrom(data[13]);
            result.Sensors.GasLevel = ValueConvert.GasLevelFrom(new byte[] { data[14], data[15], data[16], data[17] });
            //Extend data
            result.CarParmamters.NoInjAutoOff = ValueConvert.NoInjAutoOffFrom(data2[0]);
            result.Calibration.MinGasRPM = ValueConvert.MinGasRPMFrom(data2[1]);
            result.Sensors.GasTempSens = ValueConvert.TempSensFrom(data2[2]);
            result.Switch.OperationalPress = ValueConvert.OperationalPressFrom(data2[3]);
            result.Switch.MinimumPress = ValueConvert.MinimumPressFrom(data2[4]);
            result.Calibration.PressErrorTime = ValueConvert.PressErrorTimeFrom(data2[5]);
            result.CarParmamters.PRMSource = ValueConvert.PRMSourceFrom(data2[6]);
            result.CarParmamters.IgnitionType = ValueConvert.IgnitionTypeFrom(data2[7]);
            result.Sensors.MiniGasTemp = ValueConvert.TempFrom(data2[8]);
            result.Switch.OrderDelay = ValueConvert.OrderDelayFrom(data2[9]);
            result.MapTable.ExtraThreshold = ValueConvert.ExtraThresholdFrom(data2[10]);
            result.Sensors.MAPPressFix = data2[11];
            result.Sensors.LowLevelTime = ValueConvert.LowLevelTimeFrom(data2[12]);
            result.CarParmamters.HotStart = ValueConvert.HotStartFrom(data2[13]);
            //End extend data
            return result;
        }

        public float[] GetGasLevel()
        {
            // Sends the full base settings request again and keeps only bytes 14 to 17, the same
            // bytes GetECUSetting uses for GasLevel.
            var packet = WriteAndRead(InstructionSet.ECUSetting);
            var data = packet.DataValues;
            return ValueConvert.GasLevelFrom(new byte[] { data[14], data[15], data[16], data[17] });
        }

        public Models.DeviceBaseInfo GetBaseInfo()
        {
            // The hardware version is requested before the firmware version; if either request
            // throws, BaseInfo and its status flag stay unchanged.
            var result = new Models.DeviceBaseInfo();
            result.SoftVer = "";
            result.HardVer = GetHardVer();
            result.FirmwareInfo = GetFireWareVer();
            SetBaseInfo(result);
            return result;
        }

        private string GetFireWareVer()
        {
            var packet = WriteAndRead(InstructionSet.FireWareInfo);
            // The third byte becomes a character suffix, so bytes 2, 5 and 0x41 give "2.5A".
            var suffix = Char.ConvertFromUtf32(packet.DataValues[2]);
            return string.Format("{0}.{1}{2}"
                , packet.DataValues[0]
                , packet.DataValues[1]
                , suffix);
        }

        private string GetHardVer()
        {
            try
            {
                var packet = WriteAndRead(InstructionSet.HardVer);

                // Two bytes form major.minor, so 1 and 3 give "1.3".
                return string.Format("{0}.{1}", packet.DataValues[0], packet.DataValues[1]);
            }
            catch(Exception ex)
            {
                // Writes the message to the console, then rethrows the same exception unchanged.
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Opens the port, checks that the reply echoes the handshake, then closes it again; any
        /// failure, including a wrong port name, gives false and closes the port. The status reset
        /// happens first, so a failed try leaves the status cleared.
        /// </summary>
        public bool HandShake(string portName)
        {
            var result = false;
            // The port is switched first, so the open below uses the given name.
            ChangePort(portName);
            Status.Reset();
            try
            {
                OpenPort();
                result = WriteAndGetRightFeedback(InstructionSet.HandShake);
            }
            catch (TimeoutException) { }
            catch (ReadErrorDataException) { }
            catch (Exception) { }
            finally
            {
                // Runs on success and failure alike, so the port is closed either way.
                ClosePort();
            }
            // This is set only after the finally, because ClosePort resets Status and would clear
            // a value set inside the try.
            Status.HandShakedComplete = result;

            return result;
        }

        public string FindDeviceByHandShake()
        {
            return AutoShake();
        }

        /// <summary>
        /// Tries each port in turn and stops at the first one that echoes the handshake; every
        /// other port is closed again. An empty string means no port answered.
        /// </summary>
        private string AutoShake()
        {
            Status.Reset();
            var portNames = SerialPort.GetPortNames();
            string result = string.Empty;
            foreach (var name in portNames)
            {
                ChangePort(name);
                // Ports that fail to open are skipped without a handshake attempt.
                if (OpenPort())
                {
                    try
                    {
                        if (!WriteAndGetRightFeedback(InstructionSet.HandShake))
                            continue;
                        result = name;
                        // The port is closed before the flag is set, because ClosePort resets
                        // Status.
                        ClosePort();
                        Status.HandShakedComplete = true;
                        break;
                    }
                    catch (TimeoutException) { continue; }
                    catch (ReadErrorDataException) { continue; }
                    catch (Exception) { continue; }
                    finally
                    {
                        // A matched port was already closed in the try, so only unmatched ports
                        // are closed here.
                        if (result == string.Empty) ClosePort();
                    }
                }
            }
            return result;
        }

        public void Init(DeviceSetting setting)
        {
            // Base setup runs first, then this creates the analyzer that every later WriteAndRead
            // uses.
            base.Init(setting);
            Analyzer = CreateD07Analyzer();
        }

        private bool WriteAndGetRightFeedback(byte cmd, byte[] data = null)
        {
            var packet = WriteAndRead(cmd, data);
            // A reply counts as right when its command byte echoes the one sent; its data is not
            // checked.
            if (packet.CommondValue == cmd)
            {
                return true;
            }
            return false;
        }

        private D07Packet WriteAndRead(byte cmd, byte[] data = null)
        {
            var raw = CreateRaw(cmd, data);
            // The base agent's generic write-and-read sends raw and decodes the reply with the
            // shared analyzer.
            return WriteAndRead<D07Packet>(raw, Analyzer);
        }

        public override TPacket Read<TPacket>(IAnalyzer<TPacket> analyzer)
        {
            // Resets the controller's own analyzer rather than the argument; when called through
            // WriteAndRead, they are the same object.
            this.Analyzer.Reset();
            return base.Read(analyzer);
        }

        private byte[] CreateRaw(byte cmd, byte[] data = null)
        {
            byte[] raw;
            if (data == null)
            {
                // Without data the frame is the four-byte minimum; in both branches the head byte
                // is InstructionSet.SendHead.
                raw = D07PacketBuilder.BuildRaw(InstructionSet.SendHead, cmd);
            }
            else
            {
                raw = D07PacketBuilder.BuildRaw(InstructionSet.SendHead, cmd, data);
            }
            return raw;
        }

        private IAnalyzer<D07Packet> CreateD07Analyzer()
        {
            return new D07Analyzer();
        }

        private void SetBaseInfo(Models.DeviceBaseInfo info)
        {
            BaseInfo = info;
            // Set together with BaseInfo, and cleared again by Status.Reset.
            Status.BaseInfoFilled = true;
        }

        public override void ClosePort()
        {
            base.ClosePort();
            // Every close clears the handshake and base-info flags, including the closes made
            // inside HandShake and AutoShake.
            Status.Reset();
        }

        public static DeviceController Instence
        {
            get
            {
                // Created on first access and reused afterwards; the private constructor makes
                // this property the only way to get one from outside the class.
                if (instence == null)
                {
                    instence = new DeviceController();
                }
                return instence;
            }
        }

        private DeviceController()
        {
            // Status exists from construction, but Init is still needed to create the analyzer.
            Status = new DeviceInfosStatus();
        }




    }
}
