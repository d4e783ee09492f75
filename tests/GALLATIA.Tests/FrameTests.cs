using GALLATIA.Devices;
using SerialPortsUtils.Analyzers;
using Xunit;

namespace GALLATIA.Tests
{
    public class FrameTests
    {
        [Fact]
        public void Packet_RoundTripsThroughTryBuild()
        {
            var packet = D07PacketBuilder.BuildPacket(InstructionSet.RecivedHead, 0x03, new byte[] { 2, 1 });
            var raw = D07PacketBuilder.BuildRaw(InstructionSet.RecivedHead, 0x03, 2, 1);
            Assert.Equal(raw, packet.GetBytes());

            Assert.Equal(PacketParseStatus.Successed, D07PacketBuilder.TryBuild(raw, out D07Packet parsed));
            Assert.Equal(raw, parsed.GetBytes());
            // ToString joins the bytes as hex with hyphens. The check byte 0x1A is 0x100 minus the
            // byte sum 0xDA+0x06+0x03+0x02+0x01 = 0xE6.
            Assert.Equal("DA-06-03-02-01-1A", parsed.ToString());
        }

        [Fact]
        public void CheckCode_IsTwosComplementOfTheSum()
        {
            // 0x10+0x04+0x20 = 0x34, and 0x100 - 0x34 = 0xCC.
            Assert.Equal(0xCC, D07PacketBuilder.CalcCheckCode(0x10, 0x04, 0x20, null));
        }

        [Fact]
        public void TryBuild_RefusesWrongLengthAndCheckByte()
        {
            var raw = D07PacketBuilder.BuildRaw(InstructionSet.RecivedHead, 0x07, 1);
            // Dropping the check byte leaves four bytes against a length byte that counts five.
            Assert.Equal(PacketParseStatus.LenghtError, D07PacketBuilder.TryBuild(raw[..4], out _));
            // Changing a data byte leaves the length right but the check byte stale.
            raw[3] = 0;
            Assert.Equal(PacketParseStatus.CheckFaild, D07PacketBuilder.TryBuild(raw, out _));
        }

        [Fact]
        public void Analyzer_AssemblesReplySplitOverReads()
        {
            IAnalyzer<D07Packet> analyzer = new D07Analyzer();
            var raw = D07PacketBuilder.BuildRaw(InstructionSet.RecivedHead, 0x03, 2, 1);

            // The bytes before the head are skipped. A partial frame answers None until the rest
            // arrives.
            Assert.Equal(AnalyzerResultStatus.None, analyzer.Analyzing(new byte[] { 0x00, 0x55, raw[0] }, out _));
            Assert.Equal(AnalyzerResultStatus.None, analyzer.Analyzing(raw[1..3], out _));
            Assert.Equal(AnalyzerResultStatus.Finsh, analyzer.Analyzing(raw[3..], out D07Packet packet));
            Assert.Equal(raw, packet.GetBytes());
        }

        [Fact]
        public void Analyzer_AnswersErrorOnBadFrames()
        {
            IAnalyzer<D07Packet> analyzer = new D07Analyzer();
            // A length of 1 is refused as Error rather than waited on.
            Assert.Equal(AnalyzerResultStatus.Error, analyzer.Analyzing(new byte[] { InstructionSet.RecivedHead, 1 }, out _));

            var raw = D07PacketBuilder.BuildRaw(InstructionSet.RecivedHead, 0x03, 2, 1);
            // Bumping the check byte makes an otherwise whole frame fail its check.
            raw[^1]++;
            Assert.Equal(AnalyzerResultStatus.Error, analyzer.Analyzing(raw, out _));
        }
    }
}
