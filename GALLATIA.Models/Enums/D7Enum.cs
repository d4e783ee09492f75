using System;

namespace GALLATIA.Models.Enums
{
    /// <summary>
    /// 燃料类型
    /// </summary>
    [Serializable]
    public enum FuelTypes
    {
        /// <summary>
        /// LPG（液化石油气）
        /// </summary>
        LPG = 0,
        /// <summary>
        /// CNG（压缩天然气）
        /// </summary>
        CNG = 1
    }

    /// <summary>
    /// 点火系统类型
    /// </summary>
    [Serializable]
    public enum IgnitionTypes
    {
        /// <summary>
        /// 1线圈
        /// </summary>
        OneCoil = 0,
        /// <summary>
        /// 2线圈
        /// </summary>
        TwoCoils = 1,
        /// <summary>
        /// RPM传感器
        /// </summary>
        RPMSensor = 2,
    }

    /// <summary>
    /// 喷射类型
    /// </summary>
    [Serializable]
    public enum Injections
    {
        /// <summary>
        /// 序列
        /// </summary>
        Sequential = 0,
        /// <summary>
        /// 半序列
        /// </summary>
        SemiSequential = 1,
        /// <summary>
        /// 全组
        /// </summary>
        FullGroup = 2,
    }
    /// <summary>
    /// 脉冲来源
    /// </summary>
    [Serializable]
    public enum PRMSources
    {
        /// <summary>
        /// 传感器
        /// </summary>
        Sensor = 0,
        /// <summary>
        /// 喷油器喷嘴
        /// </summary>
        InjectionNozzle = 1,
    }

    /// <summary>
    /// 水温降低模式
    /// </summary>
    [Serializable]
    public enum SwitchModes
    {
        /// <summary>
        /// 加速期间
        /// </summary>
        InAcceleration = 0,
        /// <summary>
        /// 减速期间
        /// </summary>
        InDecelertion = 1,
    }

    /// <summary>
    /// 温度传感器类型
    /// </summary>
    [Serializable]
    public enum TempSensTypes
    {
        /// <summary>
        /// 10K Ω
        /// </summary>
        Ohm10K = 0,
        /// <summary>
        /// 4.7K Ω
        /// </summary>
        Ohm4K7 = 1
    }

    /// <summary>
    /// 液位指示器的类型
    /// </summary>
    [Serializable]
    public enum LevelIndicatorSensTypes
    {
        /// <summary>
        /// CB-03
        /// </summary>
        CB03 = 0,
        /// <summary>
        /// 0-90Ω
        /// </summary>
        Ohm0_90 = 1,
        /// <summary>
        /// 110-0 Ω
        /// </summary>
        Ohm110_0 = 2,
    }

    /// <summary>
    /// Auto-calibration command. Exit, Auto and AutoFull have explicit values 0, 1 and 2, so
    /// reordering the members keeps their numbers. Changing a number changes the value seen by any
    /// code that converts the command to or from an integer.
    /// </summary>
    public enum AutoCalibrationCMD
    {
        /// <summary>
        /// 退出
        /// </summary>
        Exit = 0,
        /// <summary>
        /// 自动校准
        /// </summary>
        Auto = 1,
        /// <summary>
        /// 全自动校准
        /// </summary>
        AutoFull = 2
    }

    /// <summary>
    /// 自动校准结果枚举
    /// </summary>
    public enum AutoCalibrationResult
    {
        /// <summary>
        /// 成功
        /// </summary>
         Successed=0, 
         /// <summary>
         /// 转速过低
         /// </summary>
        RMPTooLow =1, 
        /// <summary>
        /// 转速过高
        /// </summary>
        RMPTooHigh =2, 
        /// <summary>
        /// 歧路管压力异常
        /// </summary>
        MAPPressNotRight =3,
        /// <summary>
        /// 无汽油脉冲信号
        /// </summary>
        NoPertolSignal=4
    }

    /// <summary>
    /// GALLATIA 自动校准状态枚举
    /// </summary>
    public enum AutoCalibrationState
    {
        /// <summary>
        /// 没有进入状态
        /// </summary>
           NotEnter,
        /// <summary>
        /// 等待发动起机
        /// </summary>
        WaitEngineStart,
        /// <summary>
        /// 等待气体传感器温度达到50度
        /// </summary>
        WaitRedArrive50,
        /// <summary>
        /// 检测发动机参数
        /// </summary>
        TestEngineInformation,
        /// <summary>
        /// 发送喷油器相关参数
        /// </summary>
        InjectorParamSend
    }

}
