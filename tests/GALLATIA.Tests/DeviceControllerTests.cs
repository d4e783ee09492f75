using System;
using System.Linq;
using GALLATIA.Devices;
using GALLATIA.Models.Enums;
using Xunit;

namespace GALLATIA.Tests
{
    /// <summary>
    /// The jobs through DeviceController.Instence against the controller stand-in; each test starts
    /// from the stand-in's defaults.
    /// </summary>
    [Collection("controller")]
    public class DeviceControllerTests
    {
        /// <summary>
        /// Tests in the "controller" collection run one at a time. This matters because
        /// DeviceController.Instence is a single shared object and every test talks to the same
        /// device.
        /// </summary>
        readonly StandInFixture fixture;
        readonly DeviceController controller;

        public DeviceControllerTests(StandInFixture fixture)
        {
            this.fixture = fixture;
            // Each test connects afresh through the fixture; the class relies on that to start
            // from default values.
            controller = fixture.Connect();
        }

        [Fact]
        public void Connect_HandShakeOpenAndClose()
        {
            // A successful handshake does not leave the connection open; only OpenPort sets
            // IsConniction.
            Assert.True(controller.HandShake(fixture.Port));
            Assert.False(controller.Status.IsConniction);
            Assert.True(controller.OpenPort());
            Assert.True(controller.Status.IsConniction);
            controller.ClosePort();
            Assert.False(controller.Status.IsConniction);

            // A port with nothing answering gives false and leaves no port open.
            Assert.False(controller.HandShake(fixture.SilentPort));
            Assert.False(controller.PortIsOpen);
        }

        [Fact]
        public void FindDevice_GivesEmptyWhenNoPortAnswers()
        {
            // The answering port is not among PortNames, so the search finds nothing and gives an
            // empty string, not null.
            Assert.DoesNotContain(fixture.Port, DeviceController.PortNames);
            Assert.Equal("", controller.FindDeviceByHandShake());
            Assert.False(controller.PortIsOpen);
        }

        [Fact]
        public void GetBaseInfo_ComputesVersions()
        {
            var info = controller.GetBaseInfo();
            // Hardware bytes 2, 1 give "2.1"; firmware bytes 3, 1, 'b' give "3.1b".
            Assert.Equal("2.1", info.HardVer);
            Assert.Equal("3.1b", info.FirmwareInfo);
            // GetBaseInfo keeps its result as BaseInfo, the same object, and marks it filled.
            Assert.Same(info, controller.BaseInfo);
            Assert.True(controller.Status.BaseInfoFilled);
        }

        [Fact]
        public void GetECUSetting_DecodesBothFrames()
        {
            var settings = controller.GetECUSetting();
            var car = settings.CarParmamters;
            Assert.Equal((4, FuelTypes.LPG, Injections.Sequential, true, PRMSources.Sensor, IgnitionTypes.OneCoil, false),
                (car.Cylinders, car.FuelType, car.Injection, car.NoInjAutoOff, car.PRMSource, car.IgnitionType, car.HotStart));
            var calibration = settings.Calibration;
            Assert.Equal((1.6f, 10, 1.0f, true, 800, 200),
                (calibration.MinThreshold, calibration.Alfa, calibration.Offset, calibration.EnableMapTable, calibration.MinGasRPM, calibration.PressErrorTime));
            var sw = settings.Switch;
            Assert.Equal((40, 3000, SwitchModes.InAcceleration, 100), (sw.SwitchTemp, sw.SwitchRPM, sw.SwitchMode, sw.OrderDelay));
            // Fractions stored as scaled bytes come back as inexact floats, so only three decimals
            // are compared.
            Assert.Equal(2.5f, sw.OverlapTimes, 3);
            Assert.Equal(2.0f, sw.OperationalPress, 3);
            Assert.Equal(0.8f, sw.MinimumPress, 3);
            var sensors = settings.Sensors;
            Assert.Equal((TempSensTypes.Ohm10K, TempSensTypes.Ohm10K, LevelIndicatorSensTypes.Ohm0_90, (sbyte)20, 60, 100),
                (sensors.ReducerTempSens, sensors.GasTempSens, sensors.LevelIndicatorSens, sensors.MiniGasTemp, sensors.LowLevelTime, sensors.MAPPressFix));
            Assert.Equal(new[] { 0.5f, 1.0f, 1.5f, 2.0f }, sensors.GasLevel);
            Assert.Equal(1.0f, settings.MapTable.ExtraThreshold);
            // GetGasLevel gives the same four values as the settings read.
            Assert.Equal(sensors.GasLevel, controller.GetGasLevel());
        }

        [Fact]
        public void Setters_AreReadBackBySettings()
        {
            // Every setter sends its own write, and a single GetECUSetting reads them all back. A
            // wrong offset in any setter shows up as a changed neighbour.
            controller.SetCylinders(3);
            controller.SetFuelType(FuelTypes.CNG);
            controller.SetInjection(Injections.FullGroup);
            controller.SetMinThreshold(0.8f);
            controller.SetSwitchTemp(55);
            controller.SetSwitchRPM(2400);
            controller.SetSwitchMode(SwitchModes.InDecelertion);
            controller.SetOverlapTimes(1.2f);
            controller.SetAlfa(33);
            // A negative fractional value checks the signed encoding of Offset.
            controller.SetOffset(-2.5f);
            controller.SetEnableMapTable(false);
            controller.SetReducerTempSens(TempSensTypes.Ohm4K7);
            controller.SetLevelIndicatorSens(LevelIndicatorSensTypes.Ohm110_0);
            controller.SetGasLevel(new[] { 0.2f, 0.4f, 0.6f, 0.8f });
            controller.SetNoInjAutoOff(false);
            controller.SetMinGasRPM(1200);
            controller.SetGasTempSens(TempSensTypes.Ohm4K7);
            controller.SetOperationalPress(1.5f);
            controller.SetMinimumPress(0.5f);
            controller.SetPressErrorTime(400);
            controller.SetPRMSource(PRMSources.InjectionNozzle);
            controller.SetIgnitionType(IgnitionTypes.RPMSensor);
            controller.SetMiniGasTemp(-15);
            controller.SetOrderDelay(300);
            controller.SetExtraThreshold(2.0f);
            controller.SetMapPressFix(90);
            controller.SetLowLevelTimeValue(45);
            controller.SetHotStart(true);

            var settings = controller.GetECUSetting();
            var car = settings.CarParmamters;
            Assert.Equal((3, FuelTypes.CNG, Injections.FullGroup, false, PRMSources.InjectionNozzle, IgnitionTypes.RPMSensor, true),
                (car.Cylinders, car.FuelType, car.Injection, car.NoInjAutoOff, car.PRMSource, car.IgnitionType, car.HotStart));
            var calibration = settings.Calibration;
            Assert.Equal((0.8f, 33, -2.5f, false, 1200, 400),
                (calibration.MinThreshold, calibration.Alfa, calibration.Offset, calibration.EnableMapTable, calibration.MinGasRPM, calibration.PressErrorTime));
            var sw = settings.Switch;
            Assert.Equal((55, 2400, SwitchModes.InDecelertion, 300), (sw.SwitchTemp, sw.SwitchRPM, sw.SwitchMode, sw.OrderDelay));
            Assert.Equal(1.2f, sw.OverlapTimes, 3);
            Assert.Equal(1.5f, sw.OperationalPress, 3);
            Assert.Equal(0.5f, sw.MinimumPress, 3);
            var sensors = settings.Sensors;
            Assert.Equal((TempSensTypes.Ohm4K7, TempSensTypes.Ohm4K7, LevelIndicatorSensTypes.Ohm110_0, (sbyte)-15, 45, 90),
                (sensors.ReducerTempSens, sensors.GasTempSens, sensors.LevelIndicatorSens, sensors.MiniGasTemp, sensors.LowLevelTime, sensors.MAPPressFix));
            Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0.8f }, sensors.GasLevel);
            Assert.Equal(2.0f, settings.MapTable.ExtraThreshold);
        }

        [Fact]
        public void GetRealyData_DecodesLiveData()
        {
            var details = controller.GetRealyData();
            Assert.Equal(new[] { 3.5f, 3.5f, 3.5f, 3.5f }, details.PetrolsTime);
            Assert.Equal(new[] { 4.2f, 4.2f, 4.2f, 4.2f }, details.GasesTime);
            Assert.Equal((850, 60, 25, 1.5f), (details.RPM, details.TempRed, details.TempGas, details.GasLevel));
            Assert.Equal(0.45f, details.MAPPress, 3);
            Assert.Equal(1.2f, details.GasPress, 3);
            Assert.Equal(new[] { true, false, true, false, false, false, false, false }, details.LEDLight);
        }

        [Fact]
        public void TempCorrections_ReadBackAtTheirIndex()
        {
            // Temperature points run 0 to 7 and corrections 0 to 8, hence nine passes with the
            // point setters skipped on the last.
            for (int i = 0; i < 9; i++)
            {
                if (i < 8)
                {
                    // -30 to 40 in steps of 10 for red and -10 to 25 for gas, so an index mix-up
                    // between the two tables shows.
                    controller.SetRedTempCorrection((sbyte)(i * 10 - 30), i);
                    controller.SetGasTempCorrection((sbyte)(i * 5 - 10), i);
                }
                controller.SetRedTempValueCorrection(i - 5, i);
                controller.SetGasTempValueCorrection(4 - i, i);
            }

            var red = controller.GetRedTempCorrectionSettings();
            var gas = controller.GetGasTempCorrectionSettings();
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (sbyte)(i * 10 - 30)), red.Temps);
            Assert.Equal(Enumerable.Range(0, 9).Select(i => i - 5), red.Corrections);
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (sbyte)(i * 5 - 10)), gas.Temps);
            Assert.Equal(Enumerable.Range(0, 9).Select(i => 4 - i), gas.Corrections);
        }

        [Fact]
        public void MapTable_ReadsBackAsWritten()
        {
            var rpm = new[] { 800, 1200, 1600, 2000, 2500, 3000, 4000, 5000 };
            // 1.25 to 15.0 ms in steps of 1.25.
            var tinj = Enumerable.Range(1, 12).Select(i => i * 1.25f).ToArray();
            controller.SetMapRPM(rpm);
            controller.SetMapTinjHead(tinj);
            for (int row = 0; row < 12; row++)
                controller.SetMapContent(Enumerable.Range(row * 8, 8).ToArray(), row);

            var table = controller.GetMapTable();
            Assert.Equal(rpm, table.RPMHeads);
            Assert.Equal(tinj, table.TinjHeads);
            Assert.Equal(Enumerable.Range(0, 12).Select(row => Enumerable.Range(row * 8, 8).ToArray()), table.Data);
        }

        [Fact]
        public void GetECUTime_DecodesHoursAndMinutes()
        {
            var time = controller.GetECUTime();
            // The TimeSpan constructor accepts 1234 hours and carries them into days.
            Assert.Equal(new TimeSpan(1234, 56, 0), time.System);
            Assert.Equal(new TimeSpan(789, 12, 0), time.Gas);
        }

        [Fact]
        public void AutoCalibration_CommandAndState()
        {
            controller.SetAutoCalibrationCMD(AutoCalibrationCMD.Auto);
            var state = controller.GetAutoCalibrationState();
            Assert.Equal((AutoCalibrationState.TestEngineInformation, AutoCalibrationResult.Successed, 20),
                (state.State, state.AutoCalibrationResult, state.InjectorBoreValue));
        }

        [Fact]
        public void Password_RightOneUnlocksWrongOneDoesNot()
        {
            // Defaults have no password. "4200" starts with "42" but is refused, so the whole
            // value is compared.
            Assert.False(controller.PasswordIsSet());
            controller.SetPassword("42");
            Assert.True(controller.PasswordIsSet());
            Assert.False(controller.InputPassword("4200"));
            Assert.True(controller.InputPassword("42"));
        }

        [Fact]
        public void Commands_AcknowledgedAndResetRestoresDefaults()
        {
            // These commands are only checked to be answered without an exception.
            controller.SetKeySwitch();
            controller.SetInjectOnOff(new[] { true, false, true, false });
            controller.SetReslesDate();
            controller.SetSwitchTemp(70);

            // The stand-in answers the reset later than the usual read timeout.
            controller.SetReset();
            // The longer wait for the reset leaves the configured read timeout at 1000 ms.
            Assert.Equal(1000, controller.Setting.ReadTimeOut);
            // 40 is the default switch temperature, so the reset undid the write of 70.
            Assert.Equal(40, controller.GetECUSetting().Switch.SwitchTemp);
        }
    }
}
