using System;
using GALLATIA.Devices;
using Xunit;

namespace GALLATIA.Tests
{
    public class ValueConvertTests
    {
        [Fact]
        public void LowLevelTime_PassesFFThroughUnscaled()
        {
            // 0xFF is kept as is, while other codes are scaled by 5 (12 gives 60).
            Assert.Equal(255, ValueConvert.LowLevelTimeFrom(0xFF));
            Assert.Equal(60, ValueConvert.LowLevelTimeFrom(12));
            Assert.Equal(0xFF, ValueConvert.LowLevelTimeValue(ValueConvert.LowLevelTimeFrom(0xFF)));
        }

        [Fact]
        public void UnknownCode_GivesArgumentException()
        {
            // A code with no mapping throws instead of giving a default.
            Assert.Throws<ArgumentException>(() => ValueConvert.CylindersFrom(0x05));
            Assert.Throws<ArgumentException>(() => ValueConvert.LevelIndicatorSensFrom(0x01));
        }
    }
}
