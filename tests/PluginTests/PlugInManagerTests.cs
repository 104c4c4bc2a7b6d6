/*
 * Exercises PlugInManager and PluginClass against the server that the server collection starts
 * through ServerFixture and shares with these tests. Each test adds its own plug-ins through
 * ServerFixture.Add under its own user ID, because the server keeps every record for the whole
 * collection and per-user counts would otherwise include rows from other tests. PlugInUtility
 * settings are static, so a test that changes one must restore it.
 */
using PluginBLL;
using PluginBLL.Model;

namespace PluginTests
{
    [Collection("server")]
    public class PlugInManagerTests
    {
        [Fact]
        public void GetALLClass_NestsChildrenAndThrowsWhenTheServerIsUnreachable()
        {
            List<PluginClass> tree = PluginClass.GetALLClass();
            // Class 1 is the root, and its children 2 and 3 come back in ID order with PID
            // pointing at it. Each child's CPath extends the parent's, so child 2 under "001" gets
            // "001001".
            PluginClass root = tree.First(c => c.ID == 1);
            Assert.Equal("001", root.CPath);
            Assert.Equal(new[] { 2, 3 }, root.Childs.Select(c => c.ID));
            Assert.Equal(1, root.Childs[0].PID);
            Assert.Equal("001001", root.Childs[0].CPath);

            string server = PlugInUtility.ApiHttpServer;
            // Nothing listens on loopback port 1, so the request fails and GetALLClass throws a
            // plain Exception. The finally block restores the real address for the rest of the
            // collection.
            PlugInUtility.ApiHttpServer = "http://127.0.0.1:1/";
            try
            {
                Exception ex = Assert.Throws<Exception>(() => PluginClass.GetALLClass());
                Assert.Equal("访问网络失败！", ex.Message);
            }
            finally
            {
                PlugInUtility.ApiHttpServer = server;
            }
        }

        [Fact]
        public void AddInfo_ThenGetPlugInfoReadsItBack()
        {
            PlugInfo added = ServerFixture.Add("Reader", 11, 2, out string picIds);
            Assert.True(added.ID > 0);
            // Add leaves SoftKey unset, so AddInfo generates the 32-character key and writes it
            // back to the same object.
            Assert.Equal(32, added.SoftKey.Length);

            PlugInfo info = PlugInManager.GetPlugInfo(added.ID);
            Assert.Equal("Reader", info.SoftName);
            // Add does not set ClassName, so this value comes from the server's class 2.
            Assert.Equal("2", info.CID);
            Assert.Equal("结构", info.ClassName);
            Assert.Equal("001001", info.CPath);
            Assert.Equal(added.SoftKey, info.SoftKey);
            Assert.Equal("sum", info.Summary);
            Assert.Equal("intro", info.Intro);
            Assert.Equal(100f, info.SoftSize);
            Assert.Equal("Acme", info.CompName);
            Assert.Equal(3, info.CompID);
            Assert.Equal(11, info.UserID);
            Assert.Equal("Li", info.UserName);
            Assert.Equal("1.0.0", info.Version);
            Assert.Equal(PlugState.Unaudited, info.State);
            Assert.Equal(PluginNewOlde.New, info.IsLatest);
            Assert.Equal(2, info.PicNums);
            Assert.True((DateTime.Now - info.CreateDate).TotalMinutes < 5);
            // picIds lists the new picture IDs, comma-separated, in SoftPicList order. Each local
            // path is built from the plug-in ID and that picture's own ID.
            string[] ids = picIds.Split(',');
            Assert.Equal(ids, info.SoftPicList.Select(p => p.ID.ToString()));
            Assert.All(info.SoftPicList, p => Assert.Equal(added.ID, p.SoftID));
            Assert.Equal(PlugInUtility.GetLocalSoftImagePath(added.ID, int.Parse(ids[1])), info.SoftPicList[1].PicPath);

            // An ID with no record gives null rather than an exception.
            Assert.Null(PlugInManager.GetPlugInfo(999999));
        }

        [Fact]
        public void AddInfo_NewVersionLeavesOnlyItLatestInHistory()
        {
            PlugInfo first = ServerFixture.Add("Versioned", 12, 0, out _);
            // Reusing the first SoftKey with the third argument 1 adds a version with a new ID and
            // the same key. In history, listed oldest first, the earlier version is then Olde.
            PlugInfo second = new PlugInfo { CID = "2", CPath = "001001", SoftName = "Versioned", SoftKey = first.SoftKey, Version = "1.1.0", UserID = 12 };
            Assert.True(PlugInManager.AddInfo(second, 12, 1, out _));
            Assert.NotEqual(first.ID, second.ID);
            Assert.Equal(first.SoftKey, second.SoftKey);

            List<PlugInfo> history = PlugInManager.GetHistory(first.SoftKey);
            Assert.Equal(new[] { first.ID, second.ID }, history.Select(p => p.ID));
            Assert.Equal(new[] { PluginNewOlde.Olde, PluginNewOlde.New }, history.Select(p => p.IsLatest));

            PlugInfo unknown = new PlugInfo { SoftKey = "no-such-key" };
            Assert.False(PlugInManager.AddInfo(unknown, 12, 1, out _));
        }

        [Fact]
        public void GetListByState_FiltersByStatePagesAndSearches()
        {
            PlugInfo a = ServerFixture.Add("Alpha", 13, 0, out _);
            ServerFixture.Add("Beta", 13, 0, out _);
            ServerFixture.Add("Alphabet", 13, 0, out _);
            // Only Alpha moves to Hit, so a Hit filter returns it alone, while ALlState returns
            // all three of user 13's records.
            Assert.True(PlugInManager.PluginShangjia(a.ID, out _));

            List<PlugInfo> all = PlugInManager.GetListByState(13, 1, (int)PlugState.ALlState, 0, 20, out int total);
            Assert.Equal(3, total);
            Assert.Equal(3, all.Count);
            List<PlugInfo> hit = PlugInManager.GetListByState(13, 1, (int)PlugState.Hit, 0, 20, out total);
            Assert.Equal(1, total);
            Assert.Equal(a.ID, hit.Single().ID);
            // Page 2 with page size 2 over 3 records leaves 1 row, while total still counts all 3.
            List<PlugInfo> page2 = PlugInManager.GetListByState(13, 2, (int)PlugState.ALlState, 0, 2, out total);
            Assert.Equal(3, total);
            Assert.Single(page2);
            // Searching "Alpha" with the fourth argument 1 matches Alpha and Alphabet but not
            // Beta.
            List<PlugInfo> found = PlugInManager.GetListByState(13, 1, (int)PlugState.ALlState, 1, 20, out total, "Alpha");
            Assert.Equal(2, total);
            Assert.All(found, p => Assert.StartsWith("Alpha", p.SoftName));
        }

        [Fact]
        public void GetLatest_GivesTheNewestLatestVersionsFirst()
        {
            PlugInfo first = ServerFixture.Add("Latest", 14, 0, out _);
            PlugInfo second = new PlugInfo { CID = "2", CPath = "001001", SoftName = "Latest", SoftKey = first.SoftKey, Version = "2.0.0", UserID = 14 };
            PlugInManager.AddInfo(second, 14, 1, out _);

            List<PlugInfo> latest = PlugInManager.GetLatest(14, 1, out int total);
            Assert.Equal(second.ID, latest[0].ID);
            Assert.DoesNotContain(latest, p => p.ID == first.ID);
            // Only the out count of this call is used, as the expected total for GetLatest.
            PlugInManager.GetListByState(0, 1, (int)PlugState.ALlState, 1, 1, out int latestCount);
            Assert.Equal(latestCount, total);
            Assert.True(total > 0);
        }

        [Fact]
        public void ShelfOnAndOff_ChangeTheStateAndRefuseAnUnknownId()
        {
            PlugInfo plug = ServerFixture.Add("Shelf", 15, 0, out _);
            // PluginShangjia sets Hit and PluginXJ sets Undershelf. For an unknown ID both return
            // false with a message that contains that ID.
            Assert.True(PlugInManager.PluginShangjia(plug.ID, out string msg));
            Assert.Equal(PlugState.Hit, PlugInManager.GetPlugInfo(plug.ID).State);
            Assert.True(PlugInManager.PluginXJ(plug.ID, out msg));
            Assert.Equal(PlugState.Undershelf, PlugInManager.GetPlugInfo(plug.ID).State);

            Assert.False(PlugInManager.PluginXJ(999999, out msg));
            Assert.Contains("999999", msg);
            Assert.False(PlugInManager.PluginShangjia(999999, out msg));
            Assert.Contains("999999", msg);
        }

        [Fact]
        public void Delete_MarksThePlugInDeletedAndRefusesAnUnknownId()
        {
            PlugInfo plug = ServerFixture.Add("Deleted", 17, 0, out _);
            // The record stays readable; only its state changes to Deleted.
            Assert.True(PlugInManager.Delete(plug.ID));
            Assert.Equal(PlugState.Deleted, PlugInManager.GetPlugInfo(plug.ID).State);
            Assert.False(PlugInManager.Delete(999999));
        }

        [Fact]
        public void UpdatePluginSize_StoresTheSize()
        {
            PlugInfo plug = ServerFixture.Add("Sized", 16, 0, out _);
            // The size goes in as a double and comes back as a float. 3.5 is exact in both, so the
            // equality holds.
            Assert.True(PlugInManager.UpdatePluginSize(plug.ID, 3.5, out _));
            Assert.Equal(3.5f, PlugInManager.GetPlugInfo(plug.ID).SoftSize);
            Assert.False(PlugInManager.UpdatePluginSize(999999, 1, out string msg));
            Assert.Contains("999999", msg);
        }
    }
}
