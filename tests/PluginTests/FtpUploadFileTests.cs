using PluginBLL;
using PluginBLL.Model;
using PluginCtrl;

namespace PluginTests
{
    [Collection("server")]
    public class FtpUploadFileTests
    {
        private readonly ServerFixture m_Server;

        public FtpUploadFileTests(ServerFixture server)
        {
            m_Server = server;
        }

        private string TempFile(string name, string text)
        {
            string folder = Directory.CreateDirectory(Path.Combine(m_Server.Root, "src", Guid.NewGuid().ToString("N"))).FullName;
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Adds a plug-in with three picture ids and uploads its icon and one screenshot.</summary>
        private PlugInfo AddWithPictures(out string[] ids)
        {
            PlugInfo plug = ServerFixture.Add("Pictured", 20, 3, out string picIds);
            ids = picIds.Split(',');
            List<string> shots = new List<string> { TempFile("shot.png", "shot-" + plug.ID), Path.Combine(m_Server.Root, "missing.png") };
            Assert.True(new FtpUploadFile().UpdatePic(ids, shots, plug.ID, TempFile("icon.png", "icon-" + plug.ID), out _));
            return plug;
        }

        [Fact]
        public void UploadMp_PutsThePackageInThePluginFolder()
        {
            PlugInfo plug = ServerFixture.Add("Package", 20, 0, out _);
            string package = TempFile("demo.mp", "package bytes");

            Assert.True(new FtpUploadFile().UploadMp(package, plug.ID, out string msg), msg);
            Assert.True(new FtpUploadFile().UploadMp(package, plug.ID, out msg), msg);

            string bucket = PlugInUtility.GetSoftPath(plug.ID, true);
            Assert.Equal("package bytes", File.ReadAllText(Path.Combine(m_Server.Root, "plugin", bucket, "demo.mp")));
        }

        [Fact]
        public void UpdatePic_PutsTheIconAndTheScreenshotsMatchedByIndex()
        {
            PlugInfo plug = AddWithPictures(out string[] ids);

            string folder = Path.Combine(m_Server.Root, "pluginpic", PlugInUtility.GetSoftPath(plug.ID, true));
            Assert.Equal("icon-" + plug.ID, File.ReadAllText(Path.Combine(folder, plug.ID + ".png")));
            Assert.Equal("shot-" + plug.ID, File.ReadAllText(Path.Combine(folder, "images", ids[0] + ".png")));
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "images")));
        }

        [Fact]
        public void GetIconAndImageFromServer_DownloadReuseAndMiss()
        {
            PlugInfo plug = AddWithPictures(out string[] ids);
            string icon = PlugInUtility.GetLocalSoftIconPath(plug.ID);
            string shot = PlugInUtility.GetLocalSoftImagePath(plug.ID, int.Parse(ids[0]));
            string missing = PlugInUtility.GetLocalSoftImagePath(plug.ID, int.Parse(ids[1]));

            Assert.True(PlugInUtility.GetIconFromServer(plug.ID, icon));
            Assert.Equal("icon-" + plug.ID, File.ReadAllText(icon));
            Assert.True(PlugInUtility.GetImageFromServer(plug.ID, int.Parse(ids[0]), shot));
            Assert.Equal("shot-" + plug.ID, File.ReadAllText(shot));

            File.WriteAllText(icon, "cached");
            Assert.True(PlugInUtility.GetIconFromServer(plug.ID, icon));
            Assert.Equal("cached", File.ReadAllText(icon));

            Assert.False(PlugInUtility.GetImageFromServer(plug.ID, int.Parse(ids[1]), missing));
            Assert.False(File.Exists(missing));
            Assert.False(PlugInUtility.GetIconFromServer(999999, Path.Combine(m_Server.Root, "none.png")));
        }
    
        [Fact]
        public void ImageUnitl_FetchesTheUploadedLogoAndScreenshotThenReusesItsCache()
        {
            PlugInfo plug = AddWithPictures(out string[] ids);
            // Ids start again with every server, so an earlier run's cached files are removed.
            File.Delete(ImageUnitl.GetDataBasePath(plug.ID) + plug.ID + ".png");
            File.Delete(ImageUnitl.GetDataBasePath(plug.ID) + ids[0] + ".png");

            string logo = ImageUnitl.GetPluginLogoPath(plug.ID);
            Assert.Equal("icon-" + plug.ID, File.ReadAllText(logo));
            string shot = ImageUnitl.GetPluginShowPicPath(plug.ID, int.Parse(ids[0]));
            Assert.Equal("shot-" + plug.ID, File.ReadAllText(shot));

            File.WriteAllText(logo, "cached");
            Assert.Equal(logo, ImageUnitl.GetPluginLogoPath(plug.ID));
            Assert.Equal("cached", File.ReadAllText(logo));
            Assert.Equal("", ImageUnitl.GetPluginShowPicPath(plug.ID, int.Parse(ids[1])));
        }
    }
}
