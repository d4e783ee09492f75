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
