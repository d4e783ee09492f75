namespace GALLATIA.Models
{
    /// <summary>
    /// 设备的基本信息
    /// </summary>
    public class DeviceBaseInfo
    { 

        /// <summary>
        /// 设备软件版本号
        /// </summary>
        public string SoftVer { get; set; }

        /// <summary>
        /// 设备硬件版本
        /// </summary>
        public string HardVer { get; set; }

        /// <summary>
        /// 固件信息
        /// </summary>
        public string FirmwareInfo { get; set; }

        /// <summary>
        /// 发行日期
        /// </summary>
        public string ReleaseDate { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 首次使用日期
        /// </summary>
        public string FirstUsingDate { get; set; }
    }


}
