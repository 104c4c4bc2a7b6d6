/*
 * Uploads plug-in packages, logos and pictures over FTP. UploadMp opens its own session to the
 * package host in active mode. UpdatePic opens a passive-mode session to the picture host and
 * passes that open client to UploadIcon, so the logo goes through the same connection and login.
 * Remote folders come from PlugInUtility's path helpers and are created with MkDir before each
 * Put; any MkDir error is swallowed, so an existing folder does not stop the upload. Failures
 * inside the try blocks return false with the exception message in strMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EnterpriseDT.Net.Ftp;
using System.IO;
using Md;
using Md.Net.HttpProc;

namespace PluginBLL
{
    /// <summary>
    /// Ftp文件操作类
    /// </summary>
    public class FtpUploadFile
    {
        /// <summary>
        /// 上传Ftp信息
        /// </summary>
        /// <param name="strFilePath">本地文件路径</param>
        /// <param name="softId">插件ID</param>
        /// <param name="strMsg">返回信息</param>
        public bool UploadMp(string strFilePath, int softId, out string strMsg)
        {
            // Connects and logs in before the try blocks, so a failed connect or login throws to
            // the caller instead of returning false with strMsg set. A failed login quits first.
            strMsg = "";
            FTPClient ftpClient = new FTPClient();
            ftpClient.ConnectMode = FTPConnectMode.ACTIVE;
            ftpClient.ControlPort = PlugInUtility.FtpServicePort;
            ftpClient.RemoteHost = PlugInUtility.FtpRemoteHost;
            // Commands on the control channel, including the remote path names built below, are
            // encoded as GBK.
            ftpClient.ControlEncoding = Encoding.GetEncoding("GBK");
            ftpClient.Connect();
            try
            {
                ftpClient.Login("plugin", "FTP_PASSWORD_PLACEHOLDER");
            }
            catch
            {
                ftpClient.Quit();
                throw;
            }
            // Binary mode sends the file byte for byte, with no line-ending conversion; it is set
            // only after a successful login.
            ftpClient.TransferType = FTPTransferType.BINARY;
            string strPath = "";
            try
            {
                // GetSoftPath is called here with its default backslash separators, so softId 1500
                // gives the folder "2000\1500\".
                strPath = PlugInUtility.GetSoftPath(softId);
                try
                {
                    // An error here, for example because the folder already exists, is ignored; a
                    // real problem shows up when Put fails below.
                    ftpClient.MkDir(strPath);
                }
                catch
                { }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
            try
            {
                // The remote name is the folder plus the local file name, e.g. "C:\pkg\setup.zip"
                // for softId 1500 becomes "2000\1500\setup.zip".
                strPath = strPath + Path.GetFileName(strFilePath);
                ftpClient.Put(strFilePath, strPath);
                ftpClient.Quit();
            }
            catch (Exception ex)
            {
                ftpClient.Quit();
                strMsg = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 上传软件Logo
        /// </summary>
        private bool UploadIcon(string strIcon, int id, FTPClient ftp, out string strMsg)
        {
            // The caller owns the connection: this method neither connects nor quits, and needs an
            // FTPClient that is already logged in.
            strMsg = "";
            string strPath = PlugInUtility.GetSoftPath(id);
            // The logo is named after the plug-in id and keeps the local extension, so id 1500
            // with "logo.png" goes to "2000\1500\1500.png" in the package folder, not in the
            // images subfolder.
            string targetIconPath = strPath + id.ToString() + Path.GetExtension(strIcon);
            try
            {
                try
                {
                    ftp.MkDir(strPath);
                }
                catch
                { }
                ftp.Put(strIcon, targetIconPath);
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 上传软件图片
        /// </summary>
        /// <param name="strIds">上传来的图片标识</param>
        /// <param name="lstSourcePath">上传来的图片路径</param>
        /// <param name="softId">插件ID</param>
        /// <param name="strIconPath">Logo路径</param>
        /// <param name="strMsg">返回信息</param>
        public bool UpdatePic(string[] strIds, List<string> lstSourcePath, int softId, string strIconPath, out string strMsg)
        {
            strMsg = "";
            // Pictures go to the images subfolder, e.g. softId 1500 gives "2000\1500\images\".
            string strPath = PlugInUtility.GetSoftImagePath(softId);
            FTPClient ftpClient = new FTPClient();
            try
            {
                ftpClient.ConnectMode = FTPConnectMode.PASV;
                ftpClient.ControlPort = PlugInUtility.FtpServicePicPort;
                ftpClient.RemoteHost = PlugInUtility.FtpRemoteHostPic;
                ftpClient.Connect();
                ftpClient.Login("pluginpic", "FTP_PASSWORD_PLACEHOLDER");
                ftpClient.TransferType = FTPTransferType.BINARY;
                try
                {
                    ftpClient.MkDir(strPath);
                }
                catch
                { }
                string targetPath = "";
                if (strIconPath != "")
                {
                    // The icon result is not checked: if the icon upload fails, its message stays
                    // in strMsg and the picture uploads still run.
                    UploadIcon(strIconPath, softId, ftpClient, out strMsg);
                }
                // With no picture ids the session is closed and false is returned, even if the
                // icon was uploaded; strMsg is then "" or the icon error.
                if (strIds == null || strIds.Length == 0)
                {
                    ftpClient.Quit();
                    return false;
                }
                for (int index = 0; index < strIds.Length; index++)
                {
                    // Ids and source paths are paired by position, and a pair whose path is
                    // missing or whose file does not exist is skipped without error, e.g. with
                    // three ids and two paths the third id uploads nothing.
                    if (index < lstSourcePath.Count() && File.Exists(lstSourcePath[index]))
                    {
                        // Each picture is named by its id plus the source extension, e.g. id "7"
                        // with "a.jpg" becomes "2000\1500\images\7.jpg".
                        targetPath = strPath + strIds[index] + Path.GetExtension(lstSourcePath[index]);
                        ftpClient.Put(lstSourcePath[index], targetPath);
                    }
                }
                ftpClient.Quit();
            }
            catch (Exception ex)
            {
                // As in UploadMp, an exception from Quit itself would escape this method.
                ftpClient.Quit();
                strMsg = ex.Message;
                return false;
            }
            return true;
        }
    }
}
