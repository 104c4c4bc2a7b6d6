using PluginBLL;

namespace PluginTests
{
    public class PlugInUtilityTests
    {
        [Fact]
        public void GetSoftPath_GroupsIdsIntoFoldersOfAThousand()
        {
            Assert.Equal(@"1000\1\", PlugInUtility.GetSoftPath(1));
            Assert.Equal(@"1000\1000\", PlugInUtility.GetSoftPath(1000));
            Assert.Equal(@"2000\1001\", PlugInUtility.GetSoftPath(1001));
            Assert.Equal("2000/1001/", PlugInUtility.GetSoftPath(1001, true));
            Assert.Equal(@"2000\1001\images\", PlugInUtility.GetSoftImagePath(1001));
        }
    }
}
