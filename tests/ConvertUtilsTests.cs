/*
 * Checks ConvertUtils conversions with worked values. These cover hex text to padded bytes and
 * back, parsing text by a property's type including empty text, BCD in both directions, and
 * filling a byte range with 0xFF and testing it.
 */
using BusinessLogic.Common;
using BusinessLogic.CSVDataAccess.EntityModel;
using Xunit;

namespace BusinessLogic.Tests
{
    public class ConvertUtilsTests
    {
        [Fact]
        public void HexStringsConvertBothWays()
        {
            // An odd-length string gets a leading zero, so "ABC" becomes 0A BC. Length 0 lets the
            // bytes take their natural count.
            Assert.Equal(new byte[] { 0x0A, 0xBC }, ConvertUtils.HexStrToBytes("ABC", 0));
            // A given length pads on the left with zero bytes, so "1" in 3 bytes gives 00 00 01,
            // and "" gives two zeros.
            Assert.Equal(new byte[] { 0x00, 0x00, 0x01 }, ConvertUtils.HexStrToBytes("1", 3));
            Assert.Equal(new byte[2], ConvertUtils.HexStrToBytes("", 2));
            Assert.Equal("0AFF", ConvertUtils.BytesToHexStr(new byte[] { 0x0A, 0xFF }));
        }

        [Fact]
        public void ParseByTypeFollowsThePropertyType()
        {
            // Enums parse from their numeric text, where 1 is Write. Empty text gives 0 for int
            // and null for string.
            Assert.Equal(CSVSynchronizeEnum.Write, ConvertUtils.ParseByType(typeof(CSVSynchronizeEnum), "1"));
            Assert.Equal(42, ConvertUtils.ParseByType(typeof(int), "42"));
            Assert.Equal("x", ConvertUtils.ParseByType(typeof(string), "x"));
            Assert.Equal(0, ConvertUtils.ParseByType(typeof(int), ""));
            Assert.Null(ConvertUtils.ParseByType(typeof(string), ""));
        }

        [Fact]
        public void BcdConvertsBothWays()
        {
            // Each BCD byte holds two decimal digits, so 0x42 is 42. For 1234 only the last two
            // digits survive, as 0x34.
            Assert.Equal(42, ConvertUtils.BcdToDecimal(0x42));
            Assert.Equal(0x34, ConvertUtils.DecimalToBCD(1234));
        }

        [Fact]
        public void FixWith0xFFFillsExactlyTheRangeFromStartIndex()
        {
            var bytes = new byte[8];
            // The arguments are start index 2 and count 3, so indexes 2 to 4 become 0xFF.
            // IsFixedWith0xFF turns false once any one of them is changed.
            ConvertUtils.FixWith0xFF(bytes, 2, 3);
            Assert.Equal(new byte[] { 0, 0, 0xFF, 0xFF, 0xFF, 0, 0, 0 }, bytes);
            Assert.True(ConvertUtils.IsFixedWith0xFF(bytes, 2, 3));
            bytes[4] = 0;
            Assert.False(ConvertUtils.IsFixedWith0xFF(bytes, 2, 3));
        }
    }
}
