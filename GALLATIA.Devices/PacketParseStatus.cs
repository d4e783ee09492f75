namespace GALLATIA.Devices
{
    /// <summary>
    /// 包解析状态
    /// </summary>
    public enum PacketParseStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        Successed = 0,
        /// <summary>
        /// 长度异常
        /// </summary>
        LenghtError = 1,
        /// <summary>
        /// 校验失败
        /// </summary>
        CheckFaild = 2,
    }
}
