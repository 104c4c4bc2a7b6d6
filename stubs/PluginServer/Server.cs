// Stand-in for the plug-in store's server, which can't be had: the HTTP API at
// PlugInUtility.ApiHttpServer, the picture host behind UrlDownLoadICon and UrlDownLoadPic, and the
// FTP accounts plugin and pluginpic, each with its own folder under --root. Plug-ins are kept in
// memory and every answer is computed from what was sent to it.
using System.Globalization;
using System.Text.Json;

namespace PluginServer
{
    public static class Server
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Builds the server from --urls, --ftp-port and --root; the FTP server starts with it.</summary>
        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            string root = Path.GetFullPath(builder.Configuration["root"] ?? "server-root");
            int ftpPort = int.Parse(builder.Configuration["ftp-port"] ?? "2121");
            builder.Services.AddHostedService(_ => new FtpHost(root, ftpPort));
            WebApplication app = builder.Build();
            PlugStore store = new PlugStore(Path.Combine(AppContext.BaseDirectory, "categories.json"));

            app.MapGet("/soft/plugstypes", () => Answer(new { State = "1", Data = store.CategoryTree() }));
            app.MapPost("/soft/AddPlus", async (HttpRequest r) =>
            {
                IFormCollection form = await r.ReadFormAsync();
                Plug plug = store.Add(form, Int(r, "userid"), Int(r, "isUp") == 1, out string message);
                return plug == null ? Fail(message) : Answer(new { State = "1", plug.ID, plug.SoftKey, PicIDs = plug.Pics });
            });
            app.MapGet("/soft/softinfo", (HttpRequest r) => WithPlug(store, Int(r, "id"), p => Answer(new { State = "1", Data = p })));
            app.MapGet("/soft/userlist", (HttpRequest r) =>
            {
                int userId = Int(r, "userid"), isLatest = Int(r, "islatest");
                string state = r.Query["state"], q = r.Query["q"];
                return Page(r, store.Select(p => (userId == 0 || p.UserID == userId)
                    && (string.IsNullOrEmpty(state) || p.State.ToString(CultureInfo.InvariantCulture) == state)
                    && (isLatest == 0 || p.IsLatest == 1)
                    && (string.IsNullOrEmpty(q) || p.SoftName.Contains(q))));
            });
            app.MapGet("/soft/lastSoft", (HttpRequest r) =>
            {
                string q = r.Query["q"], cpath = r.Query["cpath"];
                return Page(r, store.Select(p => p.IsLatest == 1
                    && (string.IsNullOrEmpty(q) || p.SoftName.Contains(q))
                    && (string.IsNullOrEmpty(cpath) || p.CPath.StartsWith(cpath))));
            });
            app.MapGet("/soft/history", (HttpRequest r) =>
            {
                string softKey = r.Query["softkey"];
                return Answer(new { State = "1", Data = store.Select(p => p.SoftKey == softKey).OrderBy(p => p.ID).ToList() });
            });
            app.MapGet("/soft/plugsin", (HttpRequest r) => WithPlug(store, Int(r, "id"), p => SetState(p, 3)));
            app.MapGet("/soft/plugsout", (HttpRequest r) => WithPlug(store, Int(r, "id"), p => SetState(p, 8)));
            app.MapGet("/soft/plugsdel", (HttpRequest r) => WithPlug(store, Int(r, "id"), p => SetState(p, 9)));
            app.MapPost("/soft/UpdatePlus", async (HttpRequest r) =>
            {
                IFormCollection form = await r.ReadFormAsync();
                return WithPlug(store, Int(r, "id"), p =>
                {
                    if (!float.TryParse(form["SoftSize"].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out float size))
                    {
                        return Fail("SoftSize 不是数字");
                    }
                    p.SoftSize = size;
                    return Answer(new { State = "1" });
                });
            });
            // The picture host's two paths, matched as the literal text they are.
            app.MapGet("/c29mdC9sb2dv_{id:int}.png", (int id) =>
                Picture(root, Bucket(id), id.ToString(), id + ".png"));
            app.MapGet("/c29mdC9pbWFnZXM=_{softId:int}_{picId:int}.png", (int softId, int picId) =>
                Picture(root, Bucket(softId), softId.ToString(), "images", picId + ".png"));
            return app;
        }

        /// <summary>The folder of a thousand ids that holds id, as the client's GetSoftPath makes it.</summary>
        private static string Bucket(int id)
        {
            return (((id - 1) / 1000 + 1) * 1000).ToString();
        }

        private static IResult Picture(string root, params string[] parts)
        {
            string path = Path.Combine(root, FtpHost.PicAccount, Path.Combine(parts));
            return File.Exists(path) ? Results.Bytes(File.ReadAllBytes(path), "image/png") : Results.NotFound();
        }

        private static int Int(HttpRequest r, string name)
        {
            return int.TryParse(r.Query[name], out int value) ? value : 0;
        }

        private static IResult Answer(object value)
        {
            return Results.Json(value, JsonOptions);
        }

        private static IResult Fail(string message)
        {
            return Answer(new { State = "0", Message = message });
        }

        private static IResult WithPlug(PlugStore store, int id, Func<Plug, IResult> action)
        {
            Plug plug = store.Select(p => p.ID == id).FirstOrDefault();
            if (plug == null)
            {
                return Fail("插件不存在：" + id);
            }
            lock (plug)
            {
                return action(plug);
            }
        }

        private static IResult SetState(Plug plug, int state)
        {
            plug.State = state;
            return Answer(new { State = "1" });
        }

        /// <summary>Newest first; Count is every match, Rows the requested page.</summary>
        private static IResult Page(HttpRequest r, List<Plug> matches)
        {
            int page = Math.Max(Int(r, "page"), 1), count = Int(r, "count");
            List<Plug> rows = matches.OrderByDescending(p => p.CreateDate).ThenByDescending(p => p.ID)
                .Skip((page - 1) * count).Take(count).ToList();
            return Answer(new { State = "1", Count = matches.Count, Rows = rows });
        }
    }
}
