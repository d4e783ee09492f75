using System;
using GALLATIA.Models.Enums;
namespace GALLATIA.Models.Feedback
{
    public class AutoCalibrationDetails
    {
        /// <summary>
        /// 当前工作状态
        /// </summary>
        public AutoCalibrationState State { get; set; }
        /// <summary>
        /// 自动校准结果
        /// </summary>
        public AutoCalibrationResult AutoCalibrationResult { get; set; }
        /// <summary>
        /// 喷油器孔径值
        /// </summary>
        public int InjectorBoreValue { get; set; }
    }

        public class DiagnosisDetails
        {
            /// <summary>
            /// 汽油喷射时间
            /// </summary>
            public float[] PetrolsTime { get; set; }
            /// <summary>
            /// 燃气喷射时间
            /// </summary>
            public float[] GasesTime { get; set; }
            /// <summary>
            /// 燃气连续工作时间
            /// </summary>
            public TimeSpan GassOperatingTime { get; set; }
            /// <summary>
            /// 汽油连续工作时间
            /// </summary>
            public TimeSpan PetrolOpratingTime { get; set; }
        }

        public class DeviceDetails : DiagnosisDetails
        {
            /// <summary>
            /// 转速
            /// </summary>
            public int RPM { get; set; }
            /// <summary>
            /// 减压器温度
            /// </summary>
            public int TempRed { get; set; }
            /// <summary>
            /// 燃气温度
            /// </summary>
            public int TempGas { get; set; }
            /// <summary>
            /// 进气压力
            /// </summary>
            public float MAPPress { get; set; }
            /// <summary>
            /// 燃气压力
            /// </summary>
            public float GasPress { get; set; }
            /// <summary>
            /// 燃气液位
            /// </summary>
            public float GasLevel { get; set; }
            /// <summary>
            /// 指示灯状态
            /// </summary>
            public bool[] LEDLight { get; set; }
        }

        public class ECUWorkTime
        {
            /// <summary>
            /// 系统工作时间
            /// </summary>
            public TimeSpan System { get; set; }
            /// <summary>
            /// 燃气工作时间
            /// </summary>
            public TimeSpan Gas { get; set; }
        }
    }
