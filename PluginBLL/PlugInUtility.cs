/*
 * Holds the shared settings and helpers for the plug-in client: API URL templates whose {0} takes
 * ApiHttpServer, FTP hosts and ports, and the current user. GetSoftPath is the root of every file
 * path: it groups ids into folders of 1000. The local, FTP and network helpers build on it, adding
 * LocalDirectory, an images subfolder or the host prefix. GetIconFromServer and GetImageFromServer
 * download a file only when the local copy is missing. GetStateString gives PlugInfo.StateString
 * its display text.
 */
using System;
using System.IO;
using Md.Net.HttpProc;
using PluginBLL.Model;

namespace PluginBLL
{
    /// <summary>
    /// Ftp上传文件进度委托声明
    /// </summary>
    /// <param name="strMessage"></param>
    public delegate void UpdateFileCallBack(string strMessage);

    public class PlugInUtility
    {
        /// <summary>
        /// Static, so one user is shared across the whole application domain.
        /// </summary>
        public static UserObj CurrentUser { get; set; }


        #region 接口地址

        /// <summary>
        /// 接口地址
        /// </summary>
        public static string ApiHttpServer = "http://api.caldalio.example/";
        /// <summary>
        /// 登陆URL
        /// </summary>
        public static string ILogin = "{0}u/dologin";
        /// <summary>
        /// 获取分类
        /// </summary>
       public  static string UrlPluginClass = "{0}soft/plugstypes";
        /// <summary>
        /// 插入插件
        /// </summary>
       public static string UrlAddPlugin = "{0}soft/AddPlus?userid={1}&isUp={2}";
        /// <summary>
        /// 插件上架
        /// </summary>
       public static string UrlPluginSJ = "{0}soft/plugsin?id={1}";
        /// <summary>
        /// 插件下架
        /// </summary>
        public static string UrlPluginXJ = "{0}soft/plugsout?id={1}";
        /// <summary>
        /// 插件删除
        /// </summary>
        public static string UrlPluginDel = "{0}soft/plugsdel?id={1}";
       /// <summary>
        /// 查询插件：userid可以为0，state可以为0，表示全部，page=1表示第一页,islatest可以为0
        /// </summary>
       public static string UrlPluginList = "{0}soft/userlist?userid={1}&page={2}&count={3}&state={4}&islatest={5}&q={6}";
        /// <summary>
        /// 插件历史版本（包含当前版本）
        /// </summary>
        public static string UrlPluginHistoryList = "{0}soft/history?softkey={1}";
        /// <summary>
        /// 最新插件
        /// </summary>
       public static string UrlPluginNewList = "{0}soft/lastSoft?page={0}&count={1}&q=&cpath=&sort=";

        /// <summary>
        /// GetLatest formats this template with page, a page size of 20 and empty q, cpath and sort
        /// values.
        /// </summary>
        public static string UrlPluginNewListSearch = "{0}soft/lastSoft?page={1}&count={2}&q={3}&cpath={4}&sort={5}";
        /// <summary>
        /// 更新插件URL
        /// </summary>
        public static string UrlPluginUpdate = "{0}soft/UpdatePlus?id={1}&isPic={2}";

        /// <summary>
        /// 插件详情
        /// </summary>
        public static string UrlPluginDetails = "{0}soft/softinfo?id={1}";




        #endregion

        #region Ftp文件

        /// <summary>
        /// Ftp端口
        /// </summary>
        public static int FtpServicePort = 21;
        /// <summary>
        /// FTP地址
        /// </summary>
        public static string FtpRemoteHost = "download.caldalio.example";
        /// <summary>
        /// 图片Ftp地址
        /// </summary>
        public static string FtpRemoteHostPic = "pic.caldalio.example";

        /// <summary>
        /// 图片端口
        /// </summary>
        public static int FtpServicePicPort = 21;


        /// <summary>
        /// This protocol and FtpRemoteHost form the prefix of the network paths built below.
        /// </summary>
        public static string AccessProtocol = "http://";

        /// <summary>
        /// Local download paths are built under the application's base directory.
        /// </summary>
        public static string LocalDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;


       

        public static event UpdateFileCallBack FtpFileUpdate = null;

        /// <summary>
        /// 图标后缀
        /// </summary>
        public static string IconExtension = ".png";

        /// <summary>
        /// 图片后缀
        /// </summary>
        public static string ImgExtension = ".png";

        /// <summary>
        /// 下载图标Url
        /// </summary>
         public static string UrlDownLoadICon = @"http://pic.caldalio.example/c29mdC9sb2dv_{0}.png";

        /// <summary>
        /// 下载图片Url
        /// </summary>
         public static string UrlDownLoadPic = @"http://pic.caldalio.example/c29mdC9pbWFnZXM=_{0}_{1}.png";

        #endregion


      


        #region 扩展方法

        #region 用于生成上传和下载的路径

        public static string GetSoftPath(int id, bool isNetDrec=false)
        {
           
            // Ids are grouped into buckets of 1000, named after the bucket's upper bound: ids 1 to
            // 1000 give 1000, 1001 gives 2000 and 1500 gives 2000. Integer division truncates
            // toward zero, so id 0 also lands in 1000.
            int folder = ((id - 1) / 1000 + 1) * 1000;
            string folderStr = folder.ToString();
            if (isNetDrec == true)
            {
                // Forward slashes are used for network URLs, e.g. id 1500 gives "2000/1500/".
                folderStr += "/" + id.ToString() + "/";
            }
            else
            {
                // Backslashes are used for local and FTP paths, e.g. id 1500 gives "2000\1500\".
                folderStr += @"\" + id.ToString() + @"\";
            }
            return folderStr;
        }

        /// <summary>
        /// 用于生成图片Ftp上传
        /// </summary>
        public static string GetSoftImagePath(int id)
        {
            return GetSoftPath(id, false) + @"images\";

        }

        /// <summary>
        /// 生成本地路径
        /// </summary>
        /// <param name="id"></param>
        public static string GetLocalSoftPath(int id)
        {
            return LocalDirectory + GetSoftPath(id, false);
        }

        public static string GetLocalSoftImagePath(int softId)
        {
            // Calling this method creates the local images folder as a side effect.
            string localPath = LocalDirectory + GetSoftPath(softId, false) + @"images\";
            if (!Directory.Exists(localPath))
            {
                Directory.CreateDirectory(localPath);
            }
            return localPath;
        }

        /// <summary>
        /// 根据软件Id与图片Id获取临时路径
        /// </summary>
        /// <param name="softid"></param>
        /// <param name="picId"></param>
        /// <returns></returns>
        public static string GetLocalSoftImagePath(int softid, int picId)
        {
            // For softid 1500 and picId 7 this gives the local path ending in
            // "2000\1500\images\7.png".
            return GetLocalSoftImagePath(softid) + picId + PlugInUtility.ImgExtension;
        }

        /// <summary>
        /// 生成网络路径
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetNetSoftPath(int id)
        {
            // For id 1500 the result is AccessProtocol, the package host and "/2000/1500/".
            return PlugInUtility.AccessProtocol + PlugInUtility.FtpRemoteHost + "/" + GetSoftPath(id, true);
        }

        /// <summary>
        /// 生成网络图片路径
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetNetSoftImagePath(int id)
        {
           // This is the GetNetSoftPath result with "images/" appended.
           return PlugInUtility.AccessProtocol + PlugInUtility.FtpRemoteHost + "/" +GetSoftPath(id, true) + @"images/";
        }

        /// <summary>
        /// 获取软件LOgo本地路径
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetLocalSoftIconPath(int id)
        {
            string localFolder = GetLocalSoftPath(id);
            if (!Directory.Exists(localFolder))
            {
                Directory.CreateDirectory(localFolder);
            }
            // The local logo is named after the id, e.g. id 1500 gives "...\2000\1500\1500.png",
            // and its folder is created first if it is missing.
            localFolder = localFolder + (id.ToString()) + PlugInUtility.IconExtension;
            return localFolder;
        }
        #endregion

        /// <summary>
        /// 从服务器端获取Icon
        /// </summary>
        /// <param name="id"></param>
        /// <param name="strLocalPath"></param>
        public static bool GetIconFromServer(int id, string strLocalPath)
        {
            string strSoftIconPath = string.Empty;
            // An existing local file counts as success with no download, so a stale copy is never
            // refreshed.
            if (!File.Exists(strLocalPath))
            {
                try
                {
                    WebClient clientEntity = new WebClient();
                    // The id fills the {0} slot of the icon URL template.
                    strSoftIconPath = string.Format(PlugInUtility.UrlDownLoadICon, id);
                    clientEntity.DownloadFile(strSoftIconPath, strLocalPath);
                }
                catch
                {
                    // Any download error is reported only as false; the exception is discarded.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 从服务器端获取图片
        /// </summary>
         /// <param name="softId"></param>
        /// <param name="picId"></param>
        /// <param name="strLocalPath"></param>
        /// <returns></returns>
        public static bool GetImageFromServer(int softId, int picId, string strLocalPath)
        {
            string strSoftPicPath = string.Empty;
            if (!File.Exists(strLocalPath))
            {
                try
                {
                    WebClient clientEntity = new WebClient();
                    // The plug-in id and the picture id fill the two slots of the picture URL
                    // template.
                    strSoftPicPath = string.Format (PlugInUtility.UrlDownLoadPic,softId, picId);
                    clientEntity.DownloadFile(strSoftPicPath, strLocalPath);

                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 状态转换
        /// </summary>
        /// <param name="plgState"></param>
        /// <returns></returns>
        public static string GetStateString(PlugState plgState)
        {
            string strResult = "";
            switch (plgState)
            {
                case PlugState.NoValidated:
                    {
                        strResult = "审核未通过";
                        break;
                    }
                case PlugState.Unaudited:
                    {
                        strResult = "未审核";
                        break;
                    }
                case PlugState.Undershelf:
                    {
                        strResult = "已下架";
                        break;
                    }
                case PlugState.Validated:
                    {
                        strResult = "审核通过";
                        break;

                    }
                case PlugState.Deleted:
                    {
                        strResult = "已删除";
                        break;
                    }
                case PlugState.Hit:
                    {
                        strResult = "上架";
                        break;
                    }
                // ALlState, and any value with no named member, gives "".
                default:
                    break;
            }
            return strResult;
        }
        #endregion
    }
}
