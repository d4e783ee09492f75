/*
 * Converts between raw protocol bytes and the typed or scaled values used by the models, with one
 * method pair per setting. Methods ending in From decode bytes read from the device; methods
 * ending in Value encode a value to send. Most code-mapped settings accept only a fixed set of
 * codes and throw on anything else. Numeric settings use fixed scale factors, such as 20 per unit
 * for speeds and times and 0.01 per unit for pressures. Two-byte numbers are taken low byte first,
 * and no method keeps state.
 */
using System;
using System.Linq;
using GALLATIA.Models.Feedback;
using GALLATIA.Models.Enums;

namespace GALLATIA.Devices
{
    class ValueConvert
    {
        #region 值转换
        /// <summary>
        /// Only 0x07 (3 cylinders) and 0x0F (4 cylinders) are accepted; CylindersValue is the exact
        /// inverse.
        /// </summary>
        internal static int CylindersFrom(byte cylinders)
        {
            switch (cylinders)
            {
                case 0x07:
                    return 3;
                case 0x0F:
                    return 4;
                default:
                    throw new ArgumentException();//值不对就报错
            }
        }

        internal static byte CylindersValue(int value)
        {
            switch (value)
            {
                case 3:
                    return 0x07;
                case 4:
                    return 0x0F;
                default:
                    throw new ArgumentException();
            }
        }

        internal static FuelTypes FuelTypeFrom(byte fuleType)
        {
            switch (fuleType)
            {
                case 0x00:
                    return FuelTypes.LPG;
                case 0x01:
                    return FuelTypes.CNG;
                default:
                    throw new ArgumentException();//值不对就报错
            }
        }

        internal static byte FuleTypeValue(FuelTypes fuleType)
        {
            switch (fuleType)
            {
                case FuelTypes.LPG:
                    return 0x00;
                case FuelTypes.CNG:
                    return 0x01;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Codes 0 to 2 map in declaration order, and InjectionValue reverses them, so a decoded
        /// value can be written back unchanged.
        /// </summary>
        internal static Injections InjectionFrom(byte value)
        {
            switch (value)
            {
                case 0x00:
                    return Injections.Sequential;
                case 0x01:
                    return Injections.SemiSequential;
                case 0x02:
                    return Injections.FullGroup;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte InjectionValue(Injections injection)
        {
            switch (injection)
            {
                case Injections.Sequential:
                    return 0x00;
                case Injections.SemiSequential:
                    return 0x01;
                case Injections.FullGroup:
                    return 0x02;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Each unit is 16/1000, rounded to one decimal place. For example, byte 100 gives
        /// 1600/1000 = 1.6.
        /// </summary>
        internal static float MinThresholdFrom(byte value)
        {
            return (float)Math.Round(((value * 16) / 1000f), 1);
        }

        /// <summary>
        /// The cast truncates, so 1.65 becomes 103.125 and then 103, which reads back as 1.648 and
        /// rounds to 1.6.
        /// </summary>
        internal static byte MinThresholdValue(float minThreshold)
        {
            return (byte)((minThreshold * 1000) / 16);
        }

        /// <summary>
        /// Each unit is 20 rpm, giving a range of 0 to 5100.
        /// </summary>
        internal static int SwitchRPMFrom(byte value)
        {
            return value * 20;
        }

        /// <summary>
        /// Integer division truncates, so 1234 becomes 61, which reads back as 1220. Convert.ToByte
        /// throws OverflowException once the quotient leaves 0..255, for example at 5120.
        /// </summary>
        internal static byte SwitchRPMValue(int switchRPM)
        {
            return Convert.ToByte(switchRPM / 20);
        }

        internal static SwitchModes SwitchModeFrom(byte value)
        {
            switch (value)
            {
                case 0x00:
                    return SwitchModes.InAcceleration;
                case 0x01:
                    return SwitchModes.InDecelertion;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte SwitchModeValue(SwitchModes switchMode)
        {
            switch (switchMode)
            {
                case SwitchModes.InAcceleration:
                    return 0x00;
                case SwitchModes.InDecelertion:
                    return 0x01;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Each unit is a tenth, so byte 25 gives 2.5.
        /// </summary>
        internal static float OverlapTimesFrom(byte value)
        {
            return value * 0.10f;
        }

        /// <summary>
        /// Truncating cast: 0.35 gives 3, which reads back as 0.3.
        /// </summary>
        internal static byte OverlapTimesValue(float time)
        {
            return (byte)(time * 10);
        }

        /// <summary>
        /// The two bytes form a signed 16-bit count of hundredths. For example, low 0x9C and high
        /// 0xFF give 0xFF9C, which is -100 as a short, so the result is -1.00.
        /// </summary>
        internal static float OffsetFrom(byte low, byte high)
        {
            return (short)((high << 8) | low) / 100.0f;
        }

        internal static byte[] OffsetValue(float value)
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour, instead of truncating.
            int hundredths = Convert.ToInt32(value * 100);
            // Turns a negative count into its 16-bit two's complement form. For example, -100
            // becomes 65535 - 100 + 1 = 65436 = 0xFF9C, which is sent as 0x9C then 0xFF and
            // decodes back to -1.00 in OffsetFrom.
            if (hundredths < 0) hundredths = 0xffff + hundredths + 1;
            return new byte[] { (byte)(hundredths & 0xff), (byte)((hundredths & 0xff00) >> 8) };
        }

        /// <summary>
        /// Strict: only 0 and 1 are accepted. NoInjAutoOffFrom and HotStartFrom instead treat every
        /// byte other than 1 as false.
        /// </summary>
        internal static bool EnableMapTableFrom(byte value)
        {
            switch (value)
            {
                case 0:
                    return false;
                case 1:
                    return true;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte EnableMapTableValue(bool value)
        {
            return (byte)(value ? 0x01 : 0x00);
        }

        /// <summary>
        /// Same 20-per-unit scale as SwitchRPMFrom. The matching encoders MinGasRPMValue,
        /// OrderDelayValue and PressErrorTimeValue truncate and throw outside 0..255 units in the
        /// same way.
        /// </summary>
        internal static int MinGasRPMFrom(byte value)
        {
            return value * 20;
        }

        internal static int OrderDelayFrom(byte value)
        {
            return value * 20;
        }

        internal static byte MinGasRPMValue(int value)
        {
            return Convert.ToByte(value / 20);
        }

        internal static int PressErrorTimeFrom(byte value)
        {
            return value * 20;
        }

        internal static byte PressErrorTimeValue(int value)
        {
            return Convert.ToByte(value / 20);
        }

        internal static TempSensTypes TempSensFrom(byte value)
        {
            switch (value)
            {
                case 0x00:
                    return TempSensTypes.Ohm10K;
                case 0x01:
                    return TempSensTypes.Ohm4K7;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte TempSensValue(TempSensTypes value)
        {
            switch (value)
            {
                case TempSensTypes.Ohm10K:
                    return 0x00;
                case TempSensTypes.Ohm4K7:
                    return 0x01;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// The valid codes are 0, 2 and 5, which are not contiguous; 1, 3, 4 and any other byte
        /// throw.
        /// </summary>
        internal static LevelIndicatorSensTypes LevelIndicatorSensFrom(byte value)
        {
            switch (value)
            {
                case 0x00:
                    return LevelIndicatorSensTypes.CB03;
                case 0x02:
                    return LevelIndicatorSensTypes.Ohm0_90;
                case 0x05:
                    return LevelIndicatorSensTypes.Ohm110_0;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte LevelIndicatorSensValue(LevelIndicatorSensTypes value)
        {
            switch (value)
            {
                case LevelIndicatorSensTypes.CB03:
                    return 0x00;
                case LevelIndicatorSensTypes.Ohm0_90:
                    return 0x02;
                case LevelIndicatorSensTypes.Ohm110_0:
                    return 0x05;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Each byte is scaled separately by 1/50, so 100 gives 2.0. The output has the same length
        /// as the input.
        /// </summary>
        internal static float[] GasLevelFrom(params byte[] values)
        {
            return values.Select(m => (m / 50.0f)).ToArray();
        }

        /// <summary>
        /// Truncates each entry after multiplying by 50, so 2.03 gives 101, which reads back as
        /// 2.02.
        /// </summary>
        internal static byte[] GasLevelValue(float[] value)
        {
            return value.Select(m => ((byte)(m * 50))).ToArray();
        }

        internal static bool NoInjAutoOffFrom(byte value)
        {
            return value == 0x01;
        }

        internal static byte NoInjAutoOffValue(bool value)
        {
            return (byte)(value ? 0x01 : 0x00);
        }

        /// <summary>
        /// Each unit is 0.01, so byte 250 gives 2.5. PressFrom and MinimumPressFrom use the same
        /// scale.
        /// </summary>
        internal static float OperationalPressFrom(byte value)
        {
            return value * 0.01f;
        }

        /// <summary>
        /// Truncating cast after multiplying by 100; the matching encoders PressValue and
        /// MinimumPressValue work the same way.
        /// </summary>
        internal static byte OperationalPressValue(float value)
        {
            return (byte)(value * 100);
        }

        internal static float MinimumPressFrom(byte value)
        {
            return value * 0.01f;
        }

        internal static byte MinimumPressValue(float value)
        {
            return (byte)(value * 100);
        }

        internal static PRMSources PRMSourceFrom(byte value)
        {
            switch (value)
            {
                case 0x00:
                    return PRMSources.Sensor;
                case 0x01:
                    return PRMSources.InjectionNozzle;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte PRMSourceValue(PRMSources value)
        {
            switch (value)
            {
                case PRMSources.Sensor:
                    return 0x00;
                case PRMSources.InjectionNozzle:
                    return 0x01;
                default:
                    throw new ArgumentException();
            }
        }

        internal static IgnitionTypes IgnitionTypeFrom(byte value)
        {
            switch (value)
            {
                case 0x00:
                    return IgnitionTypes.OneCoil;
                case 0x01:
                    return IgnitionTypes.TwoCoils;
                case 0x02:
                    return IgnitionTypes.RPMSensor;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte IgnitionTypeValue(IgnitionTypes value)
        {
            switch (value)
            {
                case IgnitionTypes.OneCoil:
                    return 0x00;
                case IgnitionTypes.TwoCoils:
                    return 0x01;
                case IgnitionTypes.RPMSensor:
                    return 0x02;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Reads the byte as a two's-complement signed value, so 0xF6 gives -10 and the range is
        /// -128 to 127. TempValue reverses this.
        /// </summary>
        internal static sbyte TempFrom(byte value)
        {
            return ((sbyte)value);
        }

        internal static byte TempValue(sbyte value)
        {
            return ((byte)value);
        }

        /// <summary>
        /// Unsigned 16-bit count of thousandths. For example, low 0xE8 and high 0x03 give 1000,
        /// which is 1.0.
        /// </summary>
        internal static float TinjTimeFrom(byte lowBit, byte hightBit)
        {
            return ((hightBit << 8) | lowBit) / 1000f;
        }

        /// <summary>
        /// Truncates to whole thousandths, and only the low 16 bits of the count are sent.
        /// </summary>
        internal static byte[] TinjValue(float value)
        {
            int thousandths = (int)(value * 1000);

            return new byte[] { (byte)(thousandths & 0xff), (byte)((thousandths & 0xff00) >> 8) };
        }

        /// <summary>
        /// Each unit is 100 rpm. MapTableRPMValue divides by 100, truncates, and throws from 25600
        /// upward.
        /// </summary>
        internal static int MapTableRPMFrom(byte value)
        {
            return value * 100;
        }

        internal static byte MapTableRPMValue(int value)
        {
            return Convert.ToByte(value / 100);
        }

        /// <summary>
        /// Signed like TempFrom, but widened to int, so 0xFB gives -5.
        /// </summary>
        internal static int TempCorrectionFrom(byte value)
        {
            return (sbyte)value;
        }

        internal static byte TempCorrectionValue(int value)
        {
            return (byte)value;
        }

        /// <summary>
        /// Plain unsigned 16-bit value with no scaling, from 0 to 65535.
        /// </summary>
        internal static int RealyDataFrom(byte lowBit, byte hightBit)
        {
            return (hightBit << 8) | lowBit;
        }

        internal static float PressFrom(byte p)
        {
            return p / 100f;
        }

        internal static byte PressValue(float value)
        {
            return (byte)(value * 100);
        }


        /// <summary>
        /// Needs at least three bytes: state code, result code, then a raw value.
        /// </summary>
        internal static AutoCalibrationDetails AutoCalibrationDetailsFrom(byte[] value)
        {
            AutoCalibrationDetails details = new AutoCalibrationDetails();
            // A state code not listed here leaves State unassigned by this method.
            switch (value[0])
            {
                case 0:
                    details.State = AutoCalibrationState.NotEnter;//初始化
                    break;
                case 1:
                    details.State = AutoCalibrationState.WaitEngineStart;//纯液
                    break;
                case 2:
                    details.State = AutoCalibrationState.WaitRedArrive50;//转气
                    break;
                case 3:
                    details.State = AutoCalibrationState.TestEngineInformation;//纯气
                    break;
                case 4:
                // Codes 4, 5 and 6 all map to InjectorParamSend.
                case 5:
                case 6:
                    details.State = AutoCalibrationState.InjectorParamSend;//结束
                    break;
            }

            // Result codes 1 to 5 are mapped. Any other code leaves AutoCalibrationResult
            // unassigned by this method.
            switch (value[1])
            {
                case 1:
                    details.AutoCalibrationResult = AutoCalibrationResult.Successed;//正常
                    break;
                case 2:
                    details.AutoCalibrationResult = AutoCalibrationResult.RMPTooLow;//RPM异常
                    break;
                case 3:
                    details.AutoCalibrationResult = AutoCalibrationResult.RMPTooHigh;//参考阈异常
                    break;
                case 4:
                    details.AutoCalibrationResult = AutoCalibrationResult.MAPPressNotRight;//油温异常
                    break;
                case 5:
                    details.AutoCalibrationResult = AutoCalibrationResult.NoPertolSignal;//冷却水异常
                    break;
            }

            // Copied without scaling.
            details.InjectorBoreValue = value[2];
            return details;
        }

        /// <summary>
        /// Reads six bytes as two groups: hours low byte first, then minutes. Bytes 0 to 2 give
        /// system time and bytes 3 to 5 give gas time. For example, 0x10, 0x00, 0x1E gives 16 h 30
        /// min. Minutes above 59 carry into hours through TimeSpan.
        /// </summary>
        internal static ECUWorkTime ECUWorkTimeFrom(byte[] value)
        {
            return new ECUWorkTime()
            {
                System = new TimeSpan(value[0] | (value[1] << 8), value[2], 0),
                Gas = new TimeSpan((value[3] | (value[4] << 8)), value[5], 0)
            };
        }

        /// <summary>
        /// Exit, Auto and AutoFull map to 0, 1 and 2. Any other value throws
        /// NotImplementedException rather than the ArgumentException used elsewhere.
        /// </summary>
        internal static byte AutoCalibrationCMDValue(AutoCalibrationCMD value)
        {
            switch (value)
            {
                case AutoCalibrationCMD.Exit:
                    return 0;
                case AutoCalibrationCMD.Auto:
                    return 1;
                case AutoCalibrationCMD.AutoFull:
                    return 2;
                default:
                    throw new NotImplementedException();
            }
        }

        internal static byte OrderDelayValue(int value)
        {
            return Convert.ToByte(value / 20);
        }

        /// <summary>
        /// 0xFF is passed through as 255 instead of being scaled to 1275. Other bytes scale by 5,
        /// so 12 gives 60.
        /// </summary>
        internal static int LowLevelTimeFrom(byte value)
        {
            if (value == 0xff)
                return value;
            else
                return value * 5;
        }

        internal static byte LowLevelTimeValue(int value)
        {
            // 255, read from 0xFF, goes back unscaled as 0xFF; Convert.ToByte throws above 1279.
            if (value == 0xff)
                return 0xff;
            return Convert.ToByte(value / 5);
        }

        internal static bool HotStartFrom(byte value)
        {
            return value == 0x01;
        }

        internal static byte HotStartValue(bool value)
        {
            if (value == false)
                return 0x00;
            else
                return 0x01;
        }

        /// <summary>
        /// Each unit is 20/1000, rounded to one decimal place. For example, 50 gives 1.0, and 37
        /// gives 0.74, which rounds to 0.7.
        /// </summary>
        internal static float ExtraThresholdFrom(byte value)
        {
            return (float)Math.Round(((value * 20) / 1000f), 1);
        }

        /// <summary>
        /// Truncating cast after multiplying by 1000 and dividing by 20, so 1.0 gives 50.
        /// </summary>
        internal static byte ExtraThresholdValue(float value)
        {
            return (byte)((value * 1000) / 20);
        }

        /// <summary>
        /// Entry i holds bit i, lowest bit first. For example, 0x05 gives true, false, true, then
        /// five false entries.
        /// </summary>
        internal static bool[] LEDLightFrom(byte value)
        {
            return new bool[] { 
             (value & 0x01) == 0x01,
             (value & 0x02) == 0x02,
             (value & 0x04) == 0x04,
             (value & 0x08) == 0x08,
             (value & 0x10) == 0x10,
             (value & 0x20) == 0x20,
             (value & 0x40) == 0x40,
             (value & 0x80) == 0x80,
            };
        }

        /// <summary>
        /// Uses only the first four entries, so the array must have at least four. The bits are
        /// inverted: a false entry sets its bit, so {true, false, true, true} gives 0x02.
        /// </summary>
        internal static byte InjectOnOffValue(bool[] onOrOff)//关喷置位
        {
            return (byte)((onOrOff[0] ? 0 : 0x01) |
            (onOrOff[1] ? 0 : 0x02) |
            (onOrOff[2] ? 0 : 0x04) |
            (onOrOff[3] ? 0 : 0x08));
        }

        /// <summary>
        /// Always returns four bytes, one per character. Convert.ToByte throws OverflowException
        /// for characters above 255, and a null string fails at pwd.Length.
        /// </summary>
        internal static byte[] PasswordValue(string pwd)
        {
            byte[] value = null;
            // Shorter strings are padded with 0xFF, so "abc" gives 0x61, 0x62, 0x63, 0xFF and an
            // empty string gives four 0xFF bytes.
            if (pwd.Length < 4)
            {
                value = new byte[4];
                int i = 0;
                for (; i < pwd.Length; i++)
                    value[i] = Convert.ToByte(pwd[i]);
                for (; i < 4; i++)
                    value[i] = 0xff;//非命令位补0xff
            }
            else
            {
                // Characters after the fourth are ignored.
                value = pwd.ToCharArray(0, 4).Select(m => Convert.ToByte(m)).ToArray();
            }
            return value;
        }
        #endregion
    }
}
