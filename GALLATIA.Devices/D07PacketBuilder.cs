/*
 * Builds outgoing frames and parses incoming ones, using a one-byte checksum that makes all frame
 * bytes add up to a multiple of 256. BuildRaw produces the bytes sent to the device, and
 * BuildPacket wraps the same values in a D07Packet. TryBuild checks a received array's length byte
 * and checksum and reports a status.
 */
using System;
using System.Linq;

namespace GALLATIA.Devices
{
    public class D07PacketBuilder
    {
        public static D07Packet BuildPacket(byte head, byte commond, byte[] data = null)
        {
            // Length counts the four fixed bytes plus the data, so three data bytes give 7.
            var lenght = (byte)(data == null ? D07Packet.MinBytes : D07Packet.MinBytes + data.Length);
            var checkCode = CalcCheckCode(head, lenght, commond, data);
            return new D07Packet(head, commond, lenght, checkCode, data);
        }

        public static byte[] BuildRaw(byte head, byte commond, params byte[] data)
        {
            byte[] raw;
            if (data == null)
            {
                raw = new byte[D07Packet.MinBytes];
            }
            else
            {
                raw = new byte[D07Packet.MinBytes + data.Length];
                // Data goes between the command at index 2 and the check byte at the end.
                Buffer.BlockCopy(data, 0, raw, 3, data.Length);
            }
            raw[0] = head;
            raw[1] = (byte)raw.Length;
            raw[2] = commond;
            raw[raw.Length - 1] = CalcCheckCode(head, (byte)raw.Length, commond, data);
            return raw;
        }

        public static byte[] BuildRaw(byte head, byte commond)
        {
            return BuildRaw(head, commond, null);
        }

        public static PacketParseStatus TryBuild(byte[] raw, out D07Packet packet)
        {
            packet = null;
            // The second byte must equal the real array length, so a short or merged read is
            // rejected before any data is copied.
            if (raw.Length < D07Packet.MinBytes || raw[1] != raw.Length)
            {
                return PacketParseStatus.LenghtError;
            }
            packet = new D07Packet(raw[0], raw[2]);
            packet.LenghtValue = raw[1];
            packet.CheckCodeValue = raw[raw.Length - 1];
            // Only frames longer than four bytes carry data; otherwise DataValues stays null.
            if (raw.Length > D07Packet.MinBytes)
            {
                packet.DataValues = new byte[raw.Length - D07Packet.MinBytes];
                Buffer.BlockCopy(raw, 3, packet.DataValues, 0, packet.DataValues.Length);
            }
            // packet is already filled at this point, so the caller receives it even when the
            // status is CheckFaild.
            if (raw[raw.Length-1] != CalcCheckCode(raw[0], raw[1], raw[2], packet.DataValues))
            {
                return PacketParseStatus.CheckFaild;
            }
            return PacketParseStatus.Successed;

        }

        public static byte CalcCheckCode(byte headValue, byte lenghtValue, byte commondValue, byte[] dataValues)
        {
            var sum = headValue + lenghtValue + commondValue;
            if (dataValues != null)
            {
                sum += dataValues.Sum(b => (int)b);
            }
            // Negating the sum and keeping the low byte gives the value that brings the total to a
            // multiple of 256. For example, head 0x10, length 4 and command 0x01 sum to 21, and
            // 256 - 21 = 235 (0xEB).
            return Convert.ToByte(-sum & 0xFF);
        }
    }
}
