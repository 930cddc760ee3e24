/*
 * Checks that BeanUtils.CopyProperties copies a value only into a target property with the same
 * name, the same type and a setter. It also checks that a null source or a null target does
 * nothing and throws nothing.
 */
using BusinessLogic.Common;
using Xunit;

namespace BusinessLogic.Tests
{
    public class BeanUtilsTests
    {
        public class Source
        {
            public string Name { get; set; }
            public int Count { get; set; }
            public string Fixed { get; set; }
        }

        public class Target
        {
            public string Name { get; set; }
            public string Count { get; set; }
            public string Fixed { get { return "target"; } }
        }

        [Fact]
        public void CopyPropertiesCopiesOnlyWritablePropertiesOfTheSameNameAndType()
        {
            var source = new Source { Name = "a", Count = 3, Fixed = "source" };
            // Count is an int in Source but a string in Target, so it keeps "old"; Fixed has no
            // setter, so it keeps "target".
            var target = new Target { Count = "old" };
            BeanUtils.CopyProperties(source, target);
            Assert.Equal("a", target.Name);
            Assert.Equal("old", target.Count);
            Assert.Equal("target", target.Fixed);

            // Neither null call throws, and the Name copied earlier stays as it was.
            BeanUtils.CopyProperties(null, target);
            BeanUtils.CopyProperties(source, null);
            Assert.Equal("a", target.Name);
        }
    }
}
