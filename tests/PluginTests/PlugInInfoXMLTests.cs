/*
 * Writes a PlugInfo through PlugInInfoXML.CreateXML to a temporary file, reloads it with
 * XmlDocument and checks that each property lands in its own child of a plugin root element, with
 * the summary kept as a CDATA section.
 */
using System.Xml;
using PluginBLL.Model;
using PluginCtrl;

namespace PluginTests
{
    public class PlugInInfoXMLTests
    {
        [Fact]
        public void CreateXML_WritesEveryFieldAndTheSummaryAsCData()
        {
            // A GUID file name keeps parallel runs from sharing one file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            PlugInfo info = new PlugInfo
            {
                SoftName = "Tools <beta> & more",
                ClassName = "CAD",
                CPath = "1,3",
                Version = "1.2.3",
                SoftKey = "KEY-1",
                UserName = "Li",
                UserID = 7,
                Startexe = "run.exe",
                IsOfficial = true,
                Summary = "line one\n<b>two</b> & three",
            };

            PlugInInfoXML.CreateXML(path, info);

            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            Assert.Equal("plugin", root.Name);
            Assert.Equal("Tools <beta> & more", root["name"].InnerText);
            Assert.Equal("CAD", root["classname"].InnerText);
            Assert.Equal("1,3", root["classid"].InnerText);
            Assert.Equal("1.2.3", root["version"].InnerText);
            Assert.Equal("KEY-1", root["softkey"].InnerText);
            Assert.Equal("Li", root["username"].InnerText);
            Assert.Equal("7", root["userid"].InnerText);
            Assert.Equal("run.exe", root["startexe"].InnerText);
            // The boolean IsOfficial is written under isMd in bool.ToString form, hence the
            // capitalised True.
            Assert.Equal("True", root["isMd"].InnerText);
            XmlCDataSection cdata = Assert.IsType<XmlCDataSection>(root["explain"].FirstChild);
            Assert.Equal("line one\n<b>two</b> & three", cdata.Value);
            // The raw text shows the name stored as escaped entities rather than CDATA, unlike the
            // summary checked above.
            Assert.Contains("Tools &lt;beta&gt; &amp; more", File.ReadAllText(path));
            File.Delete(path);
        }
    }
}
