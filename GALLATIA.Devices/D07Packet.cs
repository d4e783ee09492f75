/*
 * Holds one frame of the device protocol as head, length, command, optional data and check byte,
 * and lays them back out in that order. D07PacketBuilder either fills it with a computed length
 * and check code or parses it from received bytes. ToString shows the frame as dash-separated hex.
 */
using System;

namespace GALLATIA.Devices
{
    public class D07Packet
    {
        /// <summary>
        /// Size of a frame with no data: head, length, command and check byte.
        /// </summary>
        public static readonly int MinBytes = 4;
        public byte[] GetBytes()
        {
            // The length byte is the whole frame size, so a frame with two data bytes has length 6
            // and gets a 6-byte array.
            var dest = new byte[LenghtValue];
            var i = 0;
            dest[i] = HeadValue;
            dest[++i] = LenghtValue;
            dest[++i] = CommondValue;

            // Data starts at index 3; with no data, the check byte goes there directly.
            i++;
            if (DataValues != null)
            {
                for (var j = 0; j < DataValues.Length; j++, i++)
                {
                    dest[i] = DataValues[j];
                }
            }
            dest[i++] = CheckCodeValue;
            return dest;
        }

        public byte CheckCodeValue { get; set; }

        public byte LenghtValue { get; set; }

        public byte HeadValue { get; set; }

        public byte CommondValue { get; set; }

        public byte[] DataValues { get; set; }

        public D07Packet(byte head, byte cmd, byte lenght, byte checkCode, byte[] data)
        {
            LenghtValue = lenght;
            HeadValue = head;
            CommondValue = cmd;
            DataValues = data;
            CheckCodeValue = checkCode;
        }

        /// <summary>
        /// Leaves length, data and check at their defaults; TryBuild fills them in afterwards.
        /// </summary>
        public D07Packet(byte head, byte cmd)
        {
            HeadValue = head;
            CommondValue = cmd;
        }

        public override string ToString()
        {
            return BitConverter.ToString(GetBytes());
        }
    }
}
