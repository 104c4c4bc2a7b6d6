// Stand-in for the plug-in store's server. Start:
// dotnet run --project stubs/PluginServer -- --urls http://127.0.0.1:5080 --ftp-port 2121 --root <folder>
PluginServer.Server.Build(args).Run();
