using System;
using GALLATIA.Models.Enums;

namespace GALLATIA.Models.Settings
{
    [Serializable]
    public class CalibrationSettings
    {
        // 滤波系数
        public int Alfa { get; set; }
        // 迟滞温度
        public float Offset { get; set; }
        //油压降低报警门限
        public float MinThreshold { get; set; }
        //地图喷射表格是否启用标志
        public bool EnableMapTable { get; set; }
        //最低工作转数
        public int MinGasRPM { get; set; }
        //压力不足切换
        public int PressErrorTime { get; set; }
    }

    [Serializable]
    public class CarParametersSettings
    {
        /// <summary>
        /// 燃料类型
        /// </summary>
        public FuelTypes FuelType { get; set; }
        /// <summary>
        /// 气缸数
        /// </summary>
        public int Cylinders { get; set; }
        /// <summary>
        /// 点火系统类型
        /// </summary>
        public IgnitionTypes IgnitionType { get; set; }
        /// <summary>
        /// 喷射类型
        /// </summary>
        public Injections Injection { get; set; }
        /// <summary>
        /// 脉冲来源
        /// </summary>
        public PRMSources PRMSource { get; set; }

        /// <summary>
        /// 关闭喷油器自动关闭
        /// </summary>
        public bool NoInjAutoOff { get; set; }
        /// <summary>
        /// 是否启用热启动
        /// </summary>
        public bool HotStart { get; set; }
    }


    [Serializable]
    public class DiagnosisSettings
    {
        public int[] Petrols { get; set; }
        public int[] GasPress  { get; set; }
        public int MapPress { get; set; }
        public int TemPed { get; set; }
        public int GasLevel { get; set; }
        public int RPM { get; set; }

    }

    [Serializable]
    public class JobSettings
    {
        /// <summary>
        /// 校准项
        /// </summary>
        public CalibrationSettings Calibration { get; set; }

        /// <summary>
        /// 汽车的参数设置
        /// </summary>
        public CarParametersSettings CarParmamters { get; set; }

        /// <summary>
        /// 诊断参数
        /// </summary>
        public DiagnosisSettings Diagnosis { get; set; }

        /// <summary>
        /// 地图表格
        /// </summary>
        public MapTableSettings MapTable { get; set; }

        /// <summary>
        /// 传感器设置
        /// </summary>
        public SensorsSettings Sensors { get; set; }

        /// <summary>
        /// 切换器设置
        /// </summary>
        public SwitchSettings Switch { get; set; }

        /// <summary>
        /// 温度补尝设置
        /// </summary>
        public TempCorrectionSettings TempCorrection { get; set; }
    }

    [Serializable]
    public class MapTableSettings
    {
        //表头(转速)
        public int[] RPMHeads { get; set; }
        //修正表格的表头(喷油时间)
        public float[] TinjHeads { get; set; }
        //表格项，串联起来的数据
        public int[][] Data { get; set; }

        public float ExtraThreshold { get; set; }
    }

    [Serializable]
    public class SensorsSettings
    {
        /// <summary>
        /// 减压温度传感类型
        /// </summary>
        public TempSensTypes ReducerTempSens { get; set; }
        /// <summary>
        /// 气体温度传感器
        /// </summary>
        public TempSensTypes GasTempSens { get; set; }
        /// <summary>
        /// 液位指示器类型
        /// </summary>
        public LevelIndicatorSensTypes LevelIndicatorSens { get; set; }
        /// <summary>
        /// 气体容量
        /// </summary>
        public float[] GasLevel { get; set; }
        /// <summary>
        /// 最低工作温度
        /// </summary>
        public sbyte MiniGasTemp { get; set; }
        /// <summary>
        /// 油位过低时间
        /// </summary>
        public int LowLevelTime { get; set; }
        /// <summary>
        /// MAP 压力修正
        /// </summary>
        public int MAPPressFix { get; set; }
    }

    [Serializable]
    public class SwitchSettings
    {
        /// <summary>
        /// 切换温度
        /// </summary>
        public int SwitchTemp { get; set; }

        /// <summary>
        /// 切换转速
        /// </summary>
        public int SwitchRPM { get; set; }
        /// <summary>
        /// 切换模式
        /// </summary>
        public SwitchModes SwitchMode { get; set; }
        /// <summary>
        /// 喷油重叠时间
        /// </summary>
        public float OverlapTimes { get; set; }
        /// <summary>
        /// 异步工作压力
        /// </summary>
        public float OperationalPress { get; set; }
        /// <summary>
        /// 工作压力
        /// </summary>
        public float MinimumPress { get; set; }
        /// <summary>
        /// 工作时间
        /// </summary>
        public int OrderDelay { get; set; }

    }


    [Serializable]
    public class TempCorrectionSettings
    {
        /// <summary>
        /// 减压温度
        /// </summary>
        public TempCorrectionSet RedTemp { get; set; }

        public TempCorrectionSet GasTemp { get; set; }
    }

    [Serializable]
    public class TempCorrectionSet
    {
        /// <summary>
        /// 温度点
        /// </summary>
        public sbyte[] Temps { get; set; }

        /// <summary>
        /// 修正值
        /// </summary>
        public int[] Corrections { get; set; }
    }
}
