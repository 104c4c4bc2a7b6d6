// Stand-in for edtFTPnet's EnterpriseDT.Net.Ftp.FTPClient, written from FtpUploadFile's calls and
// handing the work on to FluentFTP. Remote paths may use backslashes; FluentFTP turns them into '/'.
using System.IO;
using System.Net;
using System.Text;
using FluentFTP;

namespace EnterpriseDT.Net.Ftp
{
    public enum FTPConnectMode
    {
        /// <summary>The client listens and the server connects to it (PORT).</summary>
        ACTIVE,
        /// <summary>The client connects to a port the server opens (PASV).</summary>
        PASV
    }

    public enum FTPTransferType
    {
        /// <summary>FluentFTP's default upload type.</summary>
        BINARY
    }

    public class FTPClient
    {
        private FtpClient m_Client;

        static FTPClient()
        {
            // The callers ask Encoding.GetEncoding("GBK") right after new FTPClient().
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public FTPConnectMode ConnectMode { get; set; }

        public int ControlPort { get; set; }

        public string RemoteHost { get; set; }

        public Encoding ControlEncoding { get; set; }

        public FTPTransferType TransferType { get; set; }

        /// <summary>Prepares the control connection; FluentFTP opens it on Login.</summary>
        public void Connect()
        {
            m_Client = new FtpClient(RemoteHost, ControlPort);
            m_Client.Config.DataConnectionType = ConnectMode == FTPConnectMode.ACTIVE ? FtpDataConnectionType.PORT : FtpDataConnectionType.PASV;
            if (ControlEncoding != null)
            {
                m_Client.Encoding = ControlEncoding;
            }
        }

        public void Login(string user, string password)
        {
            m_Client.Credentials = new NetworkCredential(user, password);
            m_Client.Connect();
        }

        /// <summary>Creates the folder and any missing parents; throws when it already exists.</summary>
        public void MkDir(string path)
        {
            if (m_Client.DirectoryExists(path))
            {
                throw new IOException("Directory already exists: " + path);
            }
            m_Client.CreateDirectory(path, true);
        }

        public void Put(string localPath, string remotePath)
        {
            if (m_Client.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite) == FtpStatus.Failed)
            {
                throw new IOException("Upload failed: " + remotePath);
            }
        }

        public void Quit()
        {
            m_Client.Disconnect();
        }
    }
}
