namespace GALLATIA.Devices
{
    /// <summary>
    /// 指令集
    /// </summary>
    public static class InstructionSet
    {
        //头
        /// <summary>
        /// 发往内部的头
        /// </summary>
        public static byte SendHead { get { return 253; } }
        /// <summary>
        /// 收到内部的头
        /// </summary>
        public static byte RecivedHead { get { return 218; } }
        /// <summary>
        /// 校验字节
        /// </summary>
        public static byte HandShake { get { return 255; } }

        //读设备信息相关指令
        /// <summary>
        /// 软件版本号指令
        /// </summary>
        public static byte SoftVer { get { return 1; } }
        /// <summary>
        /// 硬件版本号指令
        /// </summary>
        public static byte HardVer { get { return 3; } }
        /// <summary>
        /// 固件标识指令
        /// </summary>
        public static byte FireWareInfo { get { return 2; } }
        /// <summary>
        /// 版本发布日期指令
        /// </summary>
        public static byte ReleaseDate { get { return 4; } }
        /// <summary>
        /// 序列号指令
        /// </summary>
        public static byte SerialNumber { get { return 8; } }
        /// <summary>
        /// 初次进入到系统中的时间指令
        /// </summary>
        public static byte FirstUsingTime { get { return 9; } }
        /// <summary>
        /// 系统工作时间指令
        /// </summary>
        public static byte ECUTime { get { return 48; } }

        /// <summary>
        /// 信号调整及预热设置指令
        /// </summary>
        public static byte ECUSetting { get { return 0x11; } }
        /// <summary>
        /// 信号校正系数设置扩展指令
        /// </summary>
        public static byte ECUExtendSetting { get { return 0x13; } }
        /// <summary>
        /// 调精减压器温度查表法校正设置
        /// </summary>
        public static byte RedTempCorrectionSettings { get { return 0x12; } }
        /// <summary>
        /// 调精液位传感器温度查表法校正设置
        /// </summary>
        public static byte GasTempCorrectionSettings { get { return 0x14; } }
        /// <summary>
        /// Map-table系列
        /// </summary>
        public static byte[] MapTableSettings { get { return new byte[] { 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28, 0x29, 0x2A, 0x2B, 0x2C, 0x2D }; } }

        /// <summary>
        /// 获取运行数据
        /// </summary>
        public static byte RealyData { get { return 0x10; } }

        /// <summary>
        /// 密码是否已经设置指令
        /// </summary>
        public static byte PasswordIsSet { get { return 0x07; } }
        /// <summary>
        /// 过程验证密码指令
        /// </summary>
        public static byte InputPassword { get { return 0xf6; } }
        /// <summary>
        /// 取自动校准工作状态指令
        /// </summary>
        public static byte GetAutoCalibrationState { get { return 0x40; } }


        //设置设备如下指令
        /// <summary>
        /// 设置气缸数
        /// </summary>
        public static byte SetCylinders { get { return 0x81; } }
        /// <summary>
        /// 设置燃料类型指令
        /// </summary>
        public static byte SetFuelType { get { return 0x82; } }
        /// <summary>
        /// 设置喷射方式(喷射模式)指令
        /// </summary>
        public static byte SetInjection { get { return 0x83; } }
        /// <summary>
        /// 设置液化气参考阈指令
        /// </summary>
        public static byte SetMinThreshold { get { return 0x84; } }
        /// <summary>
        /// 设置切换油温设置
        /// </summary>
        public static byte SetSwitchTemp { get { return 0x85; } }
        /// <summary>
        /// 切换大小油工况指令
        /// </summary>
        public static byte SetSwitchRPM { get { return 0x86; } }
        /// <summary>
        /// 切换工作模式设置
        /// </summary>
        public static byte SetSwitchMode { get { return 0x87; } }
        /// <summary>
        /// 设置转气重叠泄压时间
        /// </summary>
        public static byte SetOverlapTimes { get { return 0x88; } }
        /// <summary>
        /// 设置气液调整系数
        /// </summary>
        public static byte SetAlfa { get { return 0x89; } }
        /// <summary>
        /// 设置气液微调量指令
        /// </summary>
        public static byte SetOffset { get { return 0x8a; } }
        /// <summary>
        /// 启用基本油量MAP表
        /// </summary>
        public static byte SetEnableMapTable { get { return 0x8b; } }
        /// <summary>
        /// 设置减压器温度传感器类型
        /// </summary>
        public static byte SetReducerTempSens { get { return 0x8c; } }
        /// <summary>
        /// 设置液位传感器类型
        /// </summary>
        public static byte SetLevelIndicatorSens { get { return 0x8d; } }
        /// <summary>
        /// 设置满量指示值
        /// </summary>
        public static byte SetGasLevel { get { return 0x8e; } }
        /// <summary>
        /// 设置怠速不喷自动转油
        /// </summary>
        public static byte SetNoInjAutoOff { get { return 0xb0; } }
        /// <summary>
        /// 设置气油最低启动转速
        /// </summary>
        public static byte SetMinGasRPM { get { return 0xB1; } }
        /// <summary>
        /// 液位传感器温度类型指令
        /// </summary>
        public static byte SetGasTempSens { get { return 0xB2; } }
        /// <summary>
        /// 设置气瓶标称气压指令
        /// </summary>
        public static byte SetOperationalPress { get { return 0xB3; } }
        /// <summary>
        /// 设置报警压力指令
        /// </summary>
        public static byte SetMinimumPress { get { return 0xB4; } }
        /// <summary>
        /// 设置压力报警维持时间
        /// </summary>
        public static byte SetPressErrorTime { get { return 0xB5; } }
        /// <summary>
        /// 设置压力传感器来源指令
        /// </summary>
        public static byte SetPRMSource { get { return 0xB6; } }
        /// <summary>
        /// 设置点火线圈类型
        /// </summary>
        public static byte SetIgnitionType { get { return 0xB7; } }
        /// <summary>
        /// 设置气源最低温度
        /// </summary>
        public static byte SetMiniGasTemp { get { return 0xB8; } }
        /// <summary>
        /// 设置油气顺序时间延迟指令
        /// </summary>
        public static byte SetOrderDelay { get { return 0xB9; } }
        /// <summary>
        /// 设置真油门额定行程设置
        /// </summary>
        public static byte SetExtraThreshold { get { return 0xBA; } }
        /// <summary>
        /// 设置歧管压力修正值指令
        /// </summary>
        public static byte SetMapPressFix { get { return 0xBB; } }
        /// <summary>
        /// 设置低电平时间指令
        /// </summary>
        public static byte SetLowLevelTime { get { return 0xBC; } }
        /// <summary>
        /// 设置低燃料温度启动关闭
        /// </summary>
        public static byte SetHotStart { get { return 0xBD; } }

        /// <summary>
        /// Tinj
        /// </summary>
        public static byte[] SetMapTinjHead { get { return new byte[] { 0xA0, 0xA1 }; } }
        /// <summary>
        /// RPM
        /// </summary>
        public static byte SetMapRPMHead { get { return 0xA2; } }
        /// <summary>
        /// 设置基本油量MAP表
        /// </summary>
        public static byte[] SetMapValue { get { return new byte[] { 0xA3, 0xA4, 0xA5, 0xA6, 0xA7, 0xA8, 0xA9, 0xAA, 0xAB, 0xAC, 0xAD, 0xAE }; } }

        /// <summary>
        /// 设置调精减压器(或冷却液)温度查表法校正参数
        /// </summary>
        public static byte[] SetRedTempCorrection { get { return new byte[] { 0x8f, 0x90, 0x91, 0x92, 0x93, 0x94, 0x95, 0x96 }; } }
        /// <summary>
        /// 设置调精减压器(或冷却液)温度查表法校正数值
        /// </summary>
        public static byte[] SetRedTempValueCorrection { get { return new byte[] { 0x97, 0x98, 0x99, 0x9a, 0x9b, 0x9c, 0x9d, 0x9e, 0x9f }; } }
        /// <summary>
        /// 设置调精液位传感器温度查表法校正参数
        /// </summary>
        public static byte[] SetGasTempCorrection { get { return new byte[] { 0xcf, 0xd0, 0xd1, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6 }; } }
        /// <summary>
        /// 设置调精液位传感器温度查表法校正数值
        /// </summary>
        public static byte[] SetGasTempValueCorrection { get { return new byte[] { 0xd7, 0xd8, 0xd9, 0xda, 0xdb, 0xdc, 0xdd, 0xde, 0xdf }; } }

        /// <summary>
        /// 设置参数恢复出厂默认设置指令
        /// </summary>
        public static byte SetReset { get { return 0xf0; } }
        /// <summary>
        /// 设置验证识别码指令
        /// </summary>
        public static byte SetPasssword { get { return 0xf7; } }
        /// <summary>
        /// 设置钥匙开关
        /// </summary>
        public static byte SetKeySwitch { get { return 0xf2; } }
        /// <summary>
        /// 设置自动校准指令
        /// </summary>
        public static byte SetAutoCalibrationCMD { get { return 0xf3; } }
        /// <summary>
        /// 设置关喷指示灯
        /// </summary>
        public static byte SetInjectOnOff { get { return 0xf4; } }

        /// <summary>
        /// 写生产时间指令
        /// </summary>
        public static byte ReleaseDateWrite { get { return 0xf9; } }
    }
}
