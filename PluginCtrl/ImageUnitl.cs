/*
 * Resolves local PNG paths for a plugin's logo and screenshots, and downloads a file from the URL
 * formats in PluginBLL.PlugInUtility when it is not already on disk. Both getters build the path
 * inside the per-plugin folder from GetDataBasePath and return it at once if the file exists.
 * Otherwise they download to that path, and return an empty string when the download throws or
 * leaves no file.
 */
namespace PluginCtrl
{
    using Md.Net.HttpProc;
    using Md;
    using System.IO;

    public class ImageUnitl
    {
        /// <summary>
        /// Filled with the startup path and a plugin id: a startup path of C:\App\ and id 7 give
        /// C:\App\Data\image\7\.
        /// </summary>
        private static string BasePath = "{0}Data\\image\\{1}\\";

        public static string GetPluginLogoPath(int Id)
        {
            string file = "{0}{1}.png";

            file = string.Format(file, GetDataBasePath(Id), Id);


            if (File.Exists(file))
            {
                return file;
            }

            WebClient client = new WebClient();
            string url = string.Format(PluginBLL.PlugInUtility.UrlDownLoadICon, Id);
            try
            {
                client.DownloadFile(url, file);
                if (File.Exists(file))
                {
                    return file;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
            }
            return "";
        }

        public static string GetPluginShowPicPath(int plgId, int picId)
        {
            string file = "{0}{1}.png";

            // The file is named by picId inside the plugin's folder, so a picture whose id equals
            // the plugin id shares the logo's file.
            file = string.Format(file, GetDataBasePath(plgId), picId);


            if (File.Exists(file))
            {
                return file;
            }

            WebClient client = new WebClient();
            string url = string.Format(PluginBLL.PlugInUtility.UrlDownLoadPic, plgId, picId);
            try
            {
                client.DownloadFile(url, file);
                if (File.Exists(file))
                {
                    return file;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
            }
            return "";
        }

        public static string GetDataBasePath(int Id)
        {
            string path = MdUtility.StartupPath;

            path = string.Format(BasePath, path, Id);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
