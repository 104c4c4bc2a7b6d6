/*
 * Checks PlugInUtility's pure helpers: the folder path derived from a plug-in ID and the label for
 * each PlugState.
 */
using PluginBLL;
using PluginBLL.Model;

namespace PluginTests
{
    public class PlugInUtilityTests
    {
        [Fact]
        public void GetSoftPath_GroupsIdsIntoFoldersOfAThousand()
        {
            // IDs are grouped by thousands, rounded up: 1 and 1000 go under 1000, and 1001 under
            // 2000. Passing true switches to forward slashes, and the image path adds an images
            // folder.
            Assert.Equal(@"1000\1\", PlugInUtility.GetSoftPath(1));
            Assert.Equal(@"1000\1000\", PlugInUtility.GetSoftPath(1000));
            Assert.Equal(@"2000\1001\", PlugInUtility.GetSoftPath(1001));
            Assert.Equal("2000/1001/", PlugInUtility.GetSoftPath(1001, true));
            Assert.Equal(@"2000\1001\images\", PlugInUtility.GetSoftImagePath(1001));
        }
    
        [Fact]
        public void GetStateString_NamesEveryStateAndLeavesOthersEmpty()
        {
            Assert.Equal("未审核", PlugInUtility.GetStateString(PlugState.Unaudited));
            Assert.Equal("审核通过", PlugInUtility.GetStateString(PlugState.Validated));
            Assert.Equal("审核未通过", PlugInUtility.GetStateString(PlugState.NoValidated));
            Assert.Equal("上架", PlugInUtility.GetStateString(PlugState.Hit));
            Assert.Equal("已下架", PlugInUtility.GetStateString(PlugState.Undershelf));
            Assert.Equal("已删除", PlugInUtility.GetStateString(PlugState.Deleted));
            // ALlState and the cast value 5 both give an empty string. PlugInfo.StateString
            // returns the same label as GetStateString.
            Assert.Equal("", PlugInUtility.GetStateString(PlugState.ALlState));
            Assert.Equal("", PlugInUtility.GetStateString((PlugState)5));
            Assert.Equal("已下架", new PlugInfo { State = PlugState.Undershelf }.StateString);
        }
    }
}
