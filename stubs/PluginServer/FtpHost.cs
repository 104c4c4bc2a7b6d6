// Part of the plug-in server stand-in: the FTP server (FubarDev.FtpServer on the .NET file system)
// on 127.0.0.1, with the accounts plugin and pluginpic, each rooted in its own folder under --root.
using System.Security.Claims;
using FubarDev.FtpServer;
using FubarDev.FtpServer.AccountManagement;
using FubarDev.FtpServer.FileSystem.DotNet;

namespace PluginServer
{
    public class FtpHost : IHostedService, IMembershipProvider
    {
        public const string PackageAccount = "plugin";
        public const string PicAccount = "pluginpic";
        /// <summary>The password FtpUploadFile gives for both accounts.</summary>
        public const string Password = "FTP_PASSWORD_PLACEHOLDER";

        private readonly ServiceProvider m_Services;

        public FtpHost(string root, int port)
        {
            Directory.CreateDirectory(Path.Combine(root, PackageAccount));
            Directory.CreateDirectory(Path.Combine(root, PicAccount));
            ServiceCollection services = new ServiceCollection();
            services.AddLogging();
            services.Configure<DotNetFileSystemOptions>(o => o.RootPath = root);
            services.Configure<FtpServerOptions>(o =>
            {
                o.ServerAddress = "127.0.0.1";
                o.Port = port;
            });
            services.AddFtpServer(b => b.UseDotNetFileSystem().UseRootPerUser());
            services.AddSingleton<IMembershipProvider>(this);
            m_Services = services.BuildServiceProvider();
        }

        public Task<MemberValidationResult> ValidateUserAsync(string username, string password)
        {
            if ((username == PackageAccount || username == PicAccount) && password == Password)
            {
                ClaimsIdentity identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, username) }, "ftp");
                return Task.FromResult(new MemberValidationResult(MemberValidationStatus.AuthenticatedUser, new ClaimsPrincipal(identity)));
            }
            return Task.FromResult(new MemberValidationResult(MemberValidationStatus.InvalidLogin));
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            return m_Services.GetRequiredService<IFtpServerHost>().StartAsync(cancellationToken);
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            await m_Services.GetRequiredService<IFtpServerHost>().StopAsync(cancellationToken);
            await m_Services.DisposeAsync();
        }
    }
}
