// PluginBLL example: points PlugInUtility at the server on the command line, prints the category
// tree, adds a plug-in for a package file and prints what the server then gives back.
// dotnet run --project examples/PluginExample -- http://127.0.0.1:5080/ 2121 <package file>
using System;
using System.Collections.Generic;
using System.IO;
using PluginBLL;
using PluginBLL.Model;

if (args.Length < 3)
{
    Console.WriteLine("usage: PluginExample <server url> <ftp port> <package file>");
    // A non-zero exit code marks a usage error or a failed add.
    return 1;
}
Uri server = new Uri(args[0]);
PlugInUtility.ApiHttpServer = server.ToString();
// Both FTP accounts live on the one server given on the command line, so the package and picture
// hosts and ports are set alike.
PlugInUtility.FtpRemoteHost = PlugInUtility.FtpRemoteHostPic = server.Host;
PlugInUtility.FtpServicePort = PlugInUtility.FtpServicePicPort = int.Parse(args[1]);

// Each level of the tree is indented two more spaces.
void Print(PluginClass cls, string indent)
{
    Console.WriteLine($"{indent}{cls.ID} {cls.ClsName} ({cls.CPath})");
    cls.Childs.ForEach(child => Print(child, indent + "  "));
}
List<PluginClass> tree = PluginClass.GetALLClass();
Console.WriteLine("Categories:");
tree.ForEach(cls => Print(cls, "  "));

// This throws if the server returns no categories. It uses the first child of the first root, or
// that root when it has no children.
PluginClass category = tree[0].Childs.Count > 0 ? tree[0].Childs[0] : tree[0];
string package = Path.GetFullPath(args[2]);
PlugInfo info = new PlugInfo
{
    SoftName = Path.GetFileNameWithoutExtension(package), Version = "1.0.0", CID = category.ID.ToString(),
    CPath = category.CPath, Summary = "Example plug-in", Intro = "Added by PluginExample", UserID = 1,
    UserName = "example", CompName = "Example Co.", FileType = "mp", BaseFile = Path.GetFileName(package),
};
string msg;
// || short-circuits, so the package is uploaded only when AddInfo returns true. The upload uses
// the info.ID that AddInfo leaves on info.
if (!PlugInManager.AddInfo(info, info.UserID, 0, out _) || !new FtpUploadFile().UploadMp(package, info.ID, out msg))
{
    Console.WriteLine("Adding the plug-in failed");
    return 1;
}
// The size is stored in megabytes rounded to two places. For example, 1,572,864 bytes / 1024 /
// 1024 = 1.5.
PlugInManager.UpdatePluginSize(info.ID, Math.Round(new FileInfo(package).Length / 1024.0 / 1024.0, 2), out msg);

PlugInfo read = PlugInManager.GetPlugInfo(info.ID);
Console.WriteLine($"Added: {read.ID} {read.SoftName} {read.Version} [{read.ClassName}] {read.SoftSize}M {read.StateString}, key {read.SoftKey}");
List<PlugInfo> latest = PlugInManager.GetLatest(info.UserID, 1, out int total);
Console.WriteLine($"Latest ({total}):");
latest.ForEach(p => Console.WriteLine($"  {p.ID} {p.SoftName} {p.Version} {p.CreateDate:yyyy-MM-dd HH:mm}"));
return 0;
