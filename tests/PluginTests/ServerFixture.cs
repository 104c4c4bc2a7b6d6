/*
 * Hosts PluginServer on loopback for the whole server collection and rewrites PlugInUtility's
 * static HTTP, download URL, FTP and local directory settings to reach it. Dispose stops the host
 * and removes the temporary root.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using PluginBLL;
using PluginBLL.Model;

namespace PluginTests
{
    /// <summary>
    /// Starts the plug-in server stand-in on free loopback ports with a temporary root, and points
    /// PlugInUtility's public settings at it.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "plugin-tests-" + Guid.NewGuid().ToString("N"));
        private readonly WebApplication m_App;

        public ServerFixture()
        {
            // Binding port 0 lets the OS choose a free port. The listener is stopped at once so
            // the FTP server can take that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int ftpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // HTTP also asks for port 0, so the real address is only known after Start, from Urls.
            m_App = PluginServer.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--ftp-port", ftpPort.ToString(), "--root", Root, "--Logging:LogLevel:Default", "Warning" });
            m_App.Start();
            Uri server = new Uri(m_App.Urls.First());
            PlugInUtility.ApiHttpServer = server.ToString();
            // Only the host and port of each download URL are swapped; their paths stay as
            // configured.
            PlugInUtility.UrlDownLoadICon = PlugInUtility.UrlDownLoadICon.Replace(new Uri(PlugInUtility.UrlDownLoadICon).Authority, server.Authority);
            PlugInUtility.UrlDownLoadPic = PlugInUtility.UrlDownLoadPic.Replace(new Uri(PlugInUtility.UrlDownLoadPic).Authority, server.Authority);
            PlugInUtility.FtpRemoteHost = PlugInUtility.FtpRemoteHostPic = "127.0.0.1";
            PlugInUtility.FtpServicePort = PlugInUtility.FtpServicePicPort = ftpPort;
            PlugInUtility.LocalDirectory = Path.Combine(Root, "local") + Path.DirectorySeparatorChar;
        }

        /// <summary>Adds a new plug-in through PlugInManager.AddInfo, as the upload dialog does.</summary>
        public static PlugInfo Add(string name, int userId, int picNums, out string picIds)
        {
            PlugInfo info = new PlugInfo
            {
                CID = "2", CPath = "001001", SoftName = name, Summary = "sum", Intro = "intro", SoftSize = 100,
                CompName = "Acme", CompID = 3, UserID = userId, UserName = "Li", FileType = "mp",
                Version = "1.0.0", PicNums = picNums, BaseFile = "run.exe",
            };
            // AddInfo fills in ID and SoftKey on info itself, which is why the same object is
            // returned to the caller.
            Assert.True(PlugInManager.AddInfo(info, userId, 0, out picIds));
            return info;
        }

        public void Dispose()
        {
            // Stops the host first, then deletes Root with everything under it, including the
            // local directory.
            m_App.StopAsync().Wait();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Every class marked [Collection("server")] shares this one ServerFixture, and xUnit runs
    /// those classes one after another.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
