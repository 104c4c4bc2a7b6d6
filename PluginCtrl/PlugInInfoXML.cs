/*
 * Serializes a PlugInfo into a standalone XML file whose root is a plugin element holding one
 * child element per field in a fixed order, with the description last. The single static method
 * builds the whole document in memory and writes it with one Save call, so nothing reaches disk
 * until every element has been built.
 */
using PluginBLL.Model;
using System;
using System.Xml;

namespace PluginCtrl
{
    public class PlugInInfoXML
    {
        public static void CreateXML(string strPath, PluginBLL.Model.PlugInfo obj)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(xmldecl);
            // The root is appended right after the declaration and every later element is a child
            // of it, so the file has exactly one top-level element, as XML requires.
            XmlElement xmlPlugin = xmlDoc.CreateElement("", "plugin", "");
            xmlDoc.AppendChild(xmlPlugin);
            XmlElement xmlEl;
            xmlEl = xmlDoc.CreateElement("name");
            xmlEl.InnerText = obj.SoftName;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("classname");
            xmlEl.InnerText = obj.ClassName;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("classid");
            // The classid element takes its text from CPath, not from a property with a matching
            // name.
            xmlEl.InnerText = obj.CPath;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("version");
            xmlEl.InnerText = obj.Version;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("softkey");
            xmlEl.InnerText = obj.SoftKey;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("username");
            xmlEl.InnerText = obj.UserName;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("userid");
            xmlEl.InnerText = obj.UserID.ToString();
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("startexe");
            xmlEl.InnerText = obj.Startexe;
            xmlPlugin.AppendChild(xmlEl);

            xmlEl = xmlDoc.CreateElement("isMd");
            xmlEl.InnerText = obj.IsOfficial.ToString();
            xmlPlugin.AppendChild(xmlEl);


            xmlEl = xmlDoc.CreateElement("explain");
            xmlPlugin.AppendChild(xmlEl);

            // Summary goes into a CDATA section, so characters such as < and & in the free text
            // are written as they are instead of being escaped.
            XmlCDataSection cData = xmlDoc.CreateCDataSection(obj.Summary);
            xmlEl.AppendChild(cData);

            // Save creates or overwrites the file at strPath; a bad path or a missing folder
            // surfaces as an exception from Save.
            xmlDoc.Save(strPath);
        }
    }
}
