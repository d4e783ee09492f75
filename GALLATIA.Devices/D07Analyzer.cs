/*
 * Reassembles packets that begin with InstructionSet.RecivedHead from serial data that may arrive
 * split across several chunks. Head, Lenght, ReadBuffer and FillLenght carry a partly received
 * packet from one Analyzing call to the next. Each call works through the same steps in order:
 * find the head byte, read the length byte, copy bytes until the buffer is full, then pass the
 * buffer to D07PacketBuilder.TryBuild. Reset clears that state after a length error and after
 * every packet that reaches TryBuild.
 */
using SerialPortsUtils.Analyzers;
using System;

namespace GALLATIA.Devices
{
    /// <summary>
    /// D07解释器
    /// </summary>
    class D07Analyzer : IAnalyzer<D07Packet>
    {
        /// <summary>
        /// 填充长度
        /// </summary>
        int FillLenght;
        /// <summary>
        /// 头，包头
        /// </summary>
        byte? Head;
        /// <summary>
        /// 上一条数据中包含的包长度
        /// </summary>
        byte? Lenght;
        /// <summary>
        /// 读取缓冲
        /// </summary>
        byte[] ReadBuffer;

        /// <summary>
        /// Returns None while a packet is still incomplete, Finsh when TryBuild succeeds, and Error
        /// for a bad length byte or a failed build.
        /// </summary>
        AnalyzerResultStatus IAnalyzer<D07Packet>.Analyzing(byte[] data, out D07Packet packet)
        {
            packet = null;
            AnalyzerResultStatus status = AnalyzerResultStatus.None;
            int offset = 0;
            if (data.Length < 1)
                return status;

            //查找包投
            if (!Head.HasValue)
                for (int i = 0; i < data.Length; i++)
                {
                    byte head = data[i];
                    // Bytes before the head are skipped. If no head is found, offset ends at
                    // data.Length and none of the later steps do anything for this chunk.
                    offset = i + 1;
                    if (head == InstructionSet.RecivedHead)
                    {
                        Head = head;
                        break;
                    }
                }

            //查找包长度
            if (!Lenght.HasValue && Head.HasValue && (data.Length > offset))
            {
                // If the head was the last byte of the previous chunk, the length is taken from
                // data[0] of this chunk. The length counts the whole packet, including the head
                // and the length byte, which take slots 0 and 1 of the buffer.
                Lenght = data[offset];
                offset += 1;
                // A length below 2 has no room for the head and length bytes written below.
                if (Lenght.Value < 2)
                {
                    //长度异常通知分析错误
                    Reset();
                    return AnalyzerResultStatus.Error;
                }
                ReadBuffer = new byte[Lenght.Value];
                ReadBuffer[0] = Head.Value;
                ReadBuffer[1] = Lenght.Value;
                FillLenght = 2;
            }

            //包头和包长度都通过后，开始接包
            if ((data.Length > offset) && Head.HasValue && Lenght.HasValue)
                try
                {
                    // Copies at most Lenght minus FillLenght bytes. For example, with length 6 and
                    // 3 bytes already filled, only 3 more bytes are taken from this chunk, and any
                    // later bytes in data are not kept.
                    while (offset < data.Length && FillLenght < Lenght.Value)
                    {
                        ReadBuffer[FillLenght] = data[offset];
                        FillLenght++;
                        offset++;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            //填充完毕后构建包
            if (Lenght.HasValue && FillLenght == Lenght.Value)
            {
                // A length of exactly 2 reaches this point with no payload bytes.
                switch (D07PacketBuilder.TryBuild(ReadBuffer, out packet))
                {
                    case PacketParseStatus.Successed://分析成功通知解释完成
                        status = AnalyzerResultStatus.Finsh;
                        break;
                    default://校验失败或长度异常通知分析错误
                        status = AnalyzerResultStatus.Error;
                        break;
                }
                //完成后复位
                Reset();
            }
            return status;
        }

        /// <summary>
        /// 复位
        /// </summary>
        public void Reset()
        {
            Head = null;
            Lenght = null;
            ReadBuffer = null;
            FillLenght = 0;
        }
    }
}
