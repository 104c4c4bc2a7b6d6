// Part of the plug-in server stand-in: the plug-ins, kept in memory, and the category rows read
// from categories.json.
using System.Globalization;
using System.Text.Json;

namespace PluginServer
{
    /// <summary>One version of a plug-in, with the fields the client reads.</summary>
    public class Plug
    {
        public int ID, UserID, CompID, DownNums, CommentNums, LoveNums, State, Level, IsLatest, SortID, PicNums;
        public string CID, CName, CPath, SoftKey, SoftName, Summary, Intro, CompName, UserName, FileType, Version, Pics;
        public float SoftSize;
        public DateTime CreateDate;
    }

    public class Category
    {
        public int ID { get; set; }
        public int PID { get; set; }
        public string CPath { get; set; }
        public string CName { get; set; }
    }

    public class PlugStore
    {
        private readonly List<Plug> m_Plugs = new List<Plug>();
        private readonly List<Category> m_Categories;
        private int m_NextPicId = 1;

        public PlugStore(string categoryFile)
        {
            m_Categories = JsonSerializer.Deserialize<List<Category>>(File.ReadAllText(categoryFile));
        }

        /// <summary>The category rows as a tree: each node holds its children under childs.</summary>
        public List<object> CategoryTree(int parentId = 0)
        {
            return m_Categories.Where(c => c.PID == parentId)
                .Select(c => (object)new { c.ID, c.PID, c.CPath, c.CName, childs = CategoryTree(c.ID) }).ToList();
        }

        public List<Plug> Select(Func<Plug, bool> match)
        {
            lock (m_Plugs)
            {
                return m_Plugs.Where(match).ToList();
            }
        }

        /// <summary>
        /// Stores a new plug-in, or with isUp a new version of the posted SoftKey, which then is the
        /// only latest one. Gives null and a message when that SoftKey is unknown.
        /// </summary>
        public Plug Add(IFormCollection form, int userId, bool isUp, out string message)
        {
            string Text(string name) => form[name].ToString();
            int Number(string name) => int.TryParse(Text(name), out int value) ? value : 0;
            message = "";
            lock (m_Plugs)
            {
                string softKey = Guid.NewGuid().ToString("N");
                if (isUp)
                {
                    softKey = Text("SoftKey");
                    List<Plug> versions = m_Plugs.Where(p => p.SoftKey == softKey).ToList();
                    if (versions.Count == 0)
                    {
                        message = "插件不存在：" + softKey;
                        return null;
                    }
                    versions.ForEach(p => p.IsLatest = 0);
                }
                int picNums = Number("PicNums");
                Plug plug = new Plug
                {
                    ID = m_Plugs.Count + 1,
                    SoftKey = softKey,
                    CID = Text("CID"),
                    CName = m_Categories.Where(c => c.ID == Number("CID")).Select(c => c.CName).FirstOrDefault() ?? "",
                    CPath = Text("CPath"),
                    SoftName = Text("SoftName"),
                    Summary = Text("Summary"),
                    Intro = Text("Intro"),
                    SoftSize = float.TryParse(Text("SoftSize"), NumberStyles.Float, CultureInfo.InvariantCulture, out float size) ? size : 0,
                    CompName = Text("CompName"),
                    CompID = Number("CompID"),
                    UserID = userId,
                    UserName = Text("UserName"),
                    FileType = Text("FileType"),
                    Version = Text("Version"),
                    DownNums = Number("DownNums"),
                    CommentNums = Number("CommentNums"),
                    LoveNums = Number("LoveNums"),
                    PicNums = picNums,
                    Pics = string.Join(",", Enumerable.Range(m_NextPicId, picNums)),
                    State = 0,
                    IsLatest = 1,
                    CreateDate = DateTime.Now,
                };
                m_NextPicId += picNums;
                m_Plugs.Add(plug);
                return plug;
            }
        }
    }
}
