/*
 * Runs a WPF dialog that registers a new plug-in, or a new version of an existing one, and uploads
 * it as a .mp package. SetPlugin fills the form on a background thread when an existing plug-in ID
 * is given, and m_pluginfo then switches the save into update mode. The upload button validates
 * the form, shows a waiting window and runs SaveData on a worker thread. SaveData registers the
 * record, writes Plugin.xml and app.png into the plug-in folder, zips that folder, updates the
 * size and uploads over FTP, reaching every control through Dispatcher.Invoke. The version box
 * handlers allow up to three numeric segments and fill in missing parts from "1.0.0" when focus
 * leaves.
 */
using Md.Wpf.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PluginBLL;
using PluginBLL.Model;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Md;
using Md.Wpf.Controls;

namespace PluginCtrl
{
    /// <summary>
    /// frmAddPlugIn.xaml 的交互逻辑
    /// </summary>
    public partial class frmAddPlugIn : BaseWindow
    {
        /// <summary>
        /// Null means the dialog adds a new plug-in; once SetPlugin sets it, SaveData reuses its
        /// ID, SoftKey, CID, CPath and class, and Button_Click demands a higher version.
        /// </summary>
        private PlugInfo m_pluginfo = null;

        /// <summary>
        /// Waiting window for the running upload; non-null marks an upload in progress, and each
        /// exit path of SaveData closes it and sets it back to null on the UI thread.
        /// </summary>
        private frmProcess process;

        /// <summary>
        /// Shared by the logo and screenshot file dialogs, so both accept only PNG files.
        /// </summary>
        private string m_Filter = "图片文件(*.png)|*.png";

        /// <summary>
        /// Hands out the live list itself, so callers see later additions and removals.
        /// </summary>
        public List<ucPicShow> SoftPicList
        {
            get
            {
                return m_SoftPicList;
            }
        }

        public int OperaterType { get; set; }

        /// <summary>
        /// Screenshot controls in the order they were added; its Count becomes PicNums and its
        /// paths are sent to UpdatePic during upload.
        /// </summary>
        private List<ucPicShow> m_SoftPicList = new List<ucPicShow>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmAddPlugIn()
        {
            InitializeComponent();

            txtUser.Text = PlugInUtility.CurrentUser.RealName;
            clsSelected.ParentWindow = this;
        }

        /// <summary>
        /// plgin is the plug-in ID; the lookup and downloads block, so they run on a new thread,
        /// and each control update is marshalled with a synchronous Dispatcher.Invoke. If the
        /// lookup returns null nothing changes and the dialog stays in add mode.
        /// </summary>
        public void SetPlugin(int plgin)
        {
            new System.Threading.Thread(() =>
            {
                PlugInfo plgInfo = PluginBLL.PlugInManager.GetPlugInfo(plgin);
                if (plgInfo == null) return;
                // Set before the form is filled, so from here on a click on the upload button
                // saves in update mode.
                m_pluginfo = plgInfo;
                Dispatcher.Invoke(new Action(() =>
                {
                    // The name is locked in update mode; the class shown here is only for display,
                    // since SaveData takes the class from m_pluginfo.
                    txtName.IsEnabled = false;
                    txtName.Text = plgInfo.SoftName;
                    txtVersion.Text = plgInfo.Version;
                    this.clsSelected.SetShowText(plgInfo.ClassName);
                    this.txtInfo.Text = plgInfo.Intro;
                }));

                // The icon is downloaded to a local path derived from the ID and shown only if the
                // file exists afterwards; Tag keeps that path for CopyIconToZipFolder and
                // UploadPlugIn.
                string strIcon = PlugInUtility.GetLocalSoftIconPath(plgInfo.ID);
                PlugInUtility.GetIconFromServer(plgin, strIcon);
                if (File.Exists(strIcon))
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        this.imgLogo.IconUrl = ImageSourceHelper.GetImageSourceByBitmap(strIcon);
                        this.imgLogo.Tag = strIcon;
                    }));
                }

                // Each screenshot is downloaded to its own PicPath and added only when the file
                // exists; a download that produces no file leaves that picture out of the list.
                List<SoftPic> list = plgInfo.SoftPicList;
                if (list != null)
                {
                    foreach (SoftPic pic in list)
                    {
                        strIcon = pic.PicPath;
                        PlugInUtility.GetImageFromServer(plgInfo.ID, pic.ID, pic.PicPath);
                        if (File.Exists(pic.PicPath))
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                ucPicShow ucPicShow = new ucPicShow();
                                // Screenshots loaded from the server keep their server ID; ones
                                // added with btnSCTP_Click do not set PicId.
                                ucPicShow.PicId = pic.ID;
                                ucPicShow.RemovePic += UcPic_RemovePic;
                                ucPicShow.PicPath = pic.PicPath;
                                ucPicShow.ShowPic();
                                // Inserting at Count - 1 keeps the last child of picStack at the
                                // end, so picStack must already hold at least one child.
                                this.picStack.Children.Insert(this.picStack.Children.Count - 1, ucPicShow);
                                this.m_SoftPicList.Add(ucPicShow);
                            }));
                        }
                    }
                }
            }).Start();
        }

        /// <summary>
        /// Picks a new logo; Tag stores the file path and IconUrl the image. ShowDialog returns a
        /// nullable bool, and only an OK gives true.
        /// </summary>
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFile= new OpenFileDialog();
            openFile.RestoreDirectory = true;
            openFile.Filter = m_Filter;
            if (openFile.ShowDialog().Value)
            {
                imgLogo.Tag = openFile.FileName;
                imgLogo.IconUrl = ImageSourceHelper.GetImageSourceByFile(openFile.FileName);
            }
        }

        /// <summary>
        /// Adds a local screenshot to both the visible stack and m_SoftPicList, in the same way
        /// SetPlugin adds downloaded ones.
        /// </summary>
        private void btnSCTP_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.RestoreDirectory = true;
            openFile.Filter = m_Filter;
            if (openFile.ShowDialog().Value)
            {
                ucPicShow ucPicShow = new ucPicShow();
                ucPicShow.PicPath = openFile.FileName;
                ucPicShow.RemovePic += UcPic_RemovePic;
                ucPicShow.ShowPic();
                this.picStack.Children.Insert(this.picStack.Children.Count - 1, ucPicShow);
                m_SoftPicList.Add(ucPicShow);
            }
        }

        /// <summary>
        /// Dropping the control from the list keeps it out of PicNums and out of the paths sent to
        /// UpdatePic; pId is not used here.
        /// </summary>
        private void UcPic_RemovePic(int pId, ucPicShow sender)
        {
            this.m_SoftPicList.Remove(sender);
        }

        /// <summary>
        /// 创建插件信息的XML文档
        /// </summary>
        /// <param name="plugIn"></param>
        private void CreateInfoXML(PlugInfo plugIn, string strFilePath)
        {
            // Without an existing plug-in file nothing is written, because plugin.xml is placed in
            // that file's folder.
            if(!File.Exists(strFilePath))
            {
                return;
            }
            //在插件文件同级目录下生成plugin.xml文件
            PlugInInfoXML.CreateXML(Path.GetDirectoryName(strFilePath) + @"\plugin.xml", plugIn);
        }

        private string MakeZipFile(int plugId,string strFilePath)
        {
            #region 检查插件是否打成包
            // An empty string tells the caller that nothing was packed.
            if(!File.Exists(strFilePath))
            {
                return ""; 
            }
            #endregion

            #region 打包
            FastZip fstZip = new FastZip();
            // Everything in the plug-in's folder goes into the package, and the package is written
            // one level up, outside the folder being zipped.
            string strSourceDic = Path.GetDirectoryName(strFilePath);//获取插件目录

            // TrimEnd keeps GetParent from treating a trailing backslash as an extra level; for
            // example the folder C:\work\MyPlug with plugId 42 gives C:\work\42.mp.
            string strZipPath = Directory.GetParent(strSourceDic.TrimEnd('\\')).FullName;
            strZipPath += @"\";//获取插件生成目录地址

            string strZipName = strZipPath + @"{0}.mp";
            strZipName = string.Format(strZipName, plugId);//配置文件名称

            //在外层文件生成.mp文件
            fstZip.CreateZip(strZipName, strSourceDic, true, "");
            #endregion
            return strZipName;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveData()
        {
            // Runs on the worker thread started by Button_Click, so every control read and write
            // goes through Dispatcher.Invoke, and any exception is caught below.
            try
            {
                // SoftSize is first sent as this value; the real package size follows later
                // through UpdatePluginSize.
                Int64 fileSize = 100;

                PlugInfo plgInfo = new PlugInfo();
                // All form values are read in one synchronous Invoke, because the worker thread
                // may not touch the controls.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    var cclass = clsSelected.GetSelectedClass();
                    plgInfo.SoftName = txtName.Text;
                    plgInfo.Version = txtVersion.Text;
                    plgInfo.UserID = PlugInUtility.CurrentUser.ID;
                    plgInfo.UserName = PlugInUtility.CurrentUser.RealName;
                    // Summary keeps at most the first 100 characters of the untrimmed text, while
                    // Intro stores the whole trimmed text; a 250-character description gives a
                    // 100-character Summary.
                    if (this.txtInfo.Text.Length > 100)
                    {
                        plgInfo.Summary = this.txtInfo.Text.Substring(0, 100);
                    }
                    else
                    {
                        plgInfo.Summary = this.txtInfo.Text;
                    }
                    plgInfo.Startexe = Path.GetFileName(softfile.SelectedFileName);
                    plgInfo.SoftSize = fileSize;
                    plgInfo.PicNums = this.m_SoftPicList.Count;
                    plgInfo.IsOfficial = true;
                    plgInfo.IsLatest = PluginNewOlde.New;
                    plgInfo.Intro = this.txtInfo.Text.Trim();
                    // In add mode the class must come from the selector, which Button_Click has
                    // checked is non-null; in update mode CPath, ClassName and CID come from the
                    // existing record.
                    if (this.m_pluginfo == null)
                    {
                        plgInfo.CPath = cclass.CPath;
                    }
                    else
                    {
                        plgInfo.CPath = this.m_pluginfo.CPath;
                    }
                    plgInfo.CompName = PlugInUtility.CurrentUser.CompanyName;
                    plgInfo.CompID = PlugInUtility.CurrentUser.CompID;
                    if (this.m_pluginfo == null)
                    {
                        plgInfo.ClassName = cclass.ClsName;
                    }
                    else
                    {
                        plgInfo.ClassName = this.m_pluginfo.ClassName;
                    }
                    // ID and SoftKey are only copied in update mode; a new plug-in is sent without
                    // them.
                    if (this.m_pluginfo != null)
                    {
                        plgInfo.ID = this.m_pluginfo.ID;
                    }
                    if (this.m_pluginfo != null)
                    {
                        plgInfo.SoftKey = this.m_pluginfo.SoftKey;
                    }
                    if (this.m_pluginfo == null)
                    {
                        plgInfo.CID = cclass.ID.ToString();
                    }
                    else
                    {
                        plgInfo.CID = this.m_pluginfo.CID;
                    }
                    plgInfo.DownNums = 0;
                    plgInfo.CommentNums = 0;
                    plgInfo.LoveNums = 0;
                    plgInfo.FileType = "mp";
                    plgInfo.IsOfficial = false;
                    plgInfo.BaseFile = Path.GetFileName(softfile.SelectedFileName);
                }));

                // dbMsg is later passed to UploadPlugIn, which splits it on commas into the list
                // of picture IDs.
                string dbMsg="";
                bool blnflag = false;
                // The third argument of AddInfo is 0 for a new plug-in and 1 for an update of
                // m_pluginfo.
                if (this.m_pluginfo == null)
                {
                    blnflag = PlugInManager.AddInfo(plgInfo,PlugInUtility.CurrentUser.ID,0, out dbMsg);
                }
                else
                {
                    blnflag = PlugInManager.AddInfo(plgInfo, PlugInUtility.CurrentUser.ID, 1, out dbMsg);
                }
                // On failure the waiting window closes and the dialog stays open; resetting
                // process to null lets the user click upload again.
                if (!blnflag)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        process.Close();
                        process = null;
                        MessageBoxEx.Show("上传插件失败！");
                    }));
                    return;
                }

                // Plugin.xml and app.png are written into the plug-in folder before packaging, so
                // both end up inside the .mp package. The package name, the size update and the
                // upload all use plgInfo.ID after AddInfo.
                string strPath = "";
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The selected file name lives in a control, so it is read on the UI thread.
                    strPath = softfile.SelectedFileName;
                }));
                // For example C:\work\MyPlug\main.exe becomes C:\work\MyPlug\Plugin.xml.
                strPath = Path.GetDirectoryName(strPath);
                strPath += @"\Plugin.xml";
                //7、创建Plugin.xml配置文件，把上传文件信息保存到XML中
                PlugInInfoXML.CreateXML(strPath, plgInfo);
                // This must run before MakeZipFile so that app.png is packed with the other files.
                CopyIconToZipFolder();
                //8、打成.mp包
                string strSource = MakeZipFile(plgInfo.ID, strPath);

                // If MakeZipFile returned an empty string, this constructor throws and the catch
                // block below reports it.
                FileInfo info = new FileInfo(strSource);
                // The size is sent in megabytes rounded to two places; 1,500,000 bytes gives
                // 1464.84 KB, then 1.4305 MB, then 1.43.
                double soft_size = info.Length / 1024.0;
                soft_size /= 1024.0;
                soft_size = Math.Round(soft_size, 2);
                string msg = "";
                // A failed size update is shown, and the dialog then closes with DialogResult false.
                blnflag = PlugInManager.UpdatePluginSize(plgInfo.ID, soft_size, out msg);
                if (!blnflag)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(msg, "错误信息", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
                }
                // 9、把文件上传到服务器上
                blnflag = UploadPlugIn(strSource, plgInfo.ID, dbMsg) && blnflag;
                // 10、完成，关闭处理框
                this.Dispatcher.Invoke(new Action(() =>
                {
                    process.Close();
                    process = null;
                    // Setting DialogResult closes the dialog with that result and needs the dialog
                    // to have been opened with ShowDialog.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.DialogResult = blnflag;
                    }));
                }));

            }
            catch (Exception ex)
            {
                // Any failure, including file, zip or network errors, closes the waiting window
                // and shows the message, leaving the dialog open for another try.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    process.Close();
                    process = null;
                    MessageBoxEx.Show(ex.Message);
                }));
            }
        }

        /// <summary>
        /// Copies the chosen logo into the plug-in folder as app.png, overwriting any file already
        /// there; nothing happens without both a logo and a plug-in file.
        /// </summary>
        private void CopyIconToZipFolder()
        {
            string strIconPath = "";//获取插件图标地址
            string strZipPath = "";//获取插件文件夹地址

            this.Dispatcher.Invoke(new Action(() =>
            {
                if (imgLogo.Tag != null)
                {
                    strIconPath = imgLogo.Tag.ToString();
                }
                if (softfile.SelectedFileName != "")
                {
                    strZipPath = softfile.SelectedFileName;
                }
            }));
            if(strIconPath!=""&&strZipPath!="")
            {
                strZipPath = Path.GetDirectoryName(strZipPath);
                strZipPath += @"\app.png";
                // When the logo already is that app.png (compared without case), the copy is
                // skipped, since File.Copy cannot copy a file onto itself.
                if (strZipPath.ToLower()!= strIconPath.ToLower())
                {
                    File.Copy(strIconPath, strZipPath, true);
                }
            }
        }
        /// <summary>
        /// Uploads the package first; if that fails, it shows the message and returns false without
        /// touching the pictures.
        /// </summary>
        private bool UploadPlugIn(string strSource, int id, string picIds)
        {
            FtpUploadFile ftpUpload = new FtpUploadFile();
            string strMsg = "";
            if (!ftpUpload.UploadMp(strSource, id, out strMsg))
            {

                this.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(strMsg, "错误信息", MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
                return false;
            }

            // For example "3,7" gives ["3","7"], while an empty string gives one empty element.
            string[] ary = picIds.Split(',');

            List<string> savepicList = new List<string>();
            foreach (ucPicShow showPic in this.m_SoftPicList)
            {
                savepicList.Add(showPic.PicPath);
            }

            string strIconPath = "";

            this.Dispatcher.Invoke(new Action(() =>
            {
                // The icon path comes from the logo's Tag and is an empty string when no logo was
                // set or loaded.
                strIconPath = (this.imgLogo.Tag == null ? "" : this.imgLogo.Tag.ToString());
            }));

            // Sends the picture IDs, the current screenshot paths and the icon path; the outcome
            // of this call does not change the return value.
            ftpUpload.UpdatePic(ary, savepicList, id, strIconPath, out strMsg);

            return true;
        }

        /// <summary>
        /// 修改压缩包名称
        /// </summary>
        /// <param name="strSource"></param>
        /// <returns></returns>
        private string RenameZip(string strSource,FileInfo fileInfo, int id)
        {
            // The new name keeps the folder of strSource and uses the ID as file name;
            // C:\out\tmp.zip with id 42 gives C:\out\42.mp.
            string newZipPath = string.Format(Path.GetDirectoryName(strSource) + "\\{0}.mp", id);
            fileInfo.MoveTo(newZipPath);
            fileInfo.Delete();
            return newZipPath;
        }
        /// <summary>
        /// 事件：上传插件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // 1、检查数据有效性
            //1.1、检查插件名称
            if (txtName.Text.Trim() == "")
            {
                MessageBoxEx.Show("插件名称不能为空！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                txtName.Focus();
                return;
            }
            //1.2、检查插件版本
            if (txtVersion.Text.Trim() == "")
            {
                MessageBoxEx.Show("插件版本不能为空！","消息提示",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                txtVersion.Focus();
                return;
            }
            //1.3、没有选择插件文件
            if (softfile.SelectedFileName.Trim() == "")
            {
                MessageBoxEx.Show("请选择插件文件！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                softfile.Focus();
                return;
            }
            //1.7、没有选择插件类型
            if (m_pluginfo == null && clsSelected.GetSelectedClass() == null)
            {
                MessageBoxEx.Show("请选择插件分类！","消息提示",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                clsSelected.Focus();
                return;
            }
            // Only updates compare versions; a malformed version gets checkVer's own message and
            // then this one as well, because checkVer returns false.
            if (m_pluginfo != null)
            {
                string oldV = m_pluginfo.Version, newV = this.txtVersion.Text;
                if (!this.checkVer(oldV, newV))
                {
                    MessageBoxEx.Show("新版本号等于或小于老版本号！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    txtVersion.Focus();
                    return;
                }
            }

            // 2、弹出“请求等待层”。A waiting window means an upload is still running, so the
            // click is ignored.
            if (process == null)
            {
                process = new frmProcess();
            }
            else
            {
                return;
            }
            process.Owner = this;
            process.Show();

            // SaveData runs on its own thread so the UI stays responsive and the waiting window
            // can draw; the window is closed again inside SaveData.
            new System.Threading.Thread(() =>
            {
                this.SaveData();

            }).Start();
        }

        /// <summary>
        /// Both versions must have exactly three dot-separated integer segments, compared left to
        /// right, and the first segment that differs decides: 1.2.9 against 1.3.0 gives true, 2.0.0
        /// against 1.9.9 gives false, and equal versions give false. A segment that does not parse
        /// shows a message and the loop goes on to the next segment.
        /// </summary>
        private bool checkVer(string oldVer, string newVer)
        {
            bool result = false;
            int numOld = 0;
            int numNew = 0;
            string[] aryOld = null;
            string[] aryNew = null;

            aryOld = oldVer.Split('.');
            aryNew = newVer.Split('.');
            if (aryOld != null && aryOld.Length == 3 && aryNew != null && aryNew.Length == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    bool flag1 = int.TryParse(aryOld[i], out numOld);
                    bool flag2 = int.TryParse(aryNew[i], out numNew);
                    if (flag1 && flag2)
                    {
                        if (numOld < numNew)
                        {
                            result = true;
                            break;
                        }
                        else if (numOld > numNew)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (flag1 == false)
                        {
                            MessageBoxEx.Show("老版本号(第" + (i + 1) + "段)不符合要求！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        if (flag2 == false)
                        {
                            MessageBoxEx.Show("新版本号(第" + (i + 1) + "段)不符合要求！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
            else
            {
                if (aryOld == null || aryOld.Length != 3)
                {
                    MessageBoxEx.Show("老版本号不符合要求！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                if (aryNew == null || aryNew.Length != 3)
                {
                    MessageBoxEx.Show("新版本号不符合要求！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            return result;
        }

        /// <summary>
        /// Any edit that breaks the format is undone by putting back the text and caret position
        /// taken in PreviewKeyDown.
        /// </summary>
        private void txtVersion_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = null;
            textBox = sender as TextBox;
            if (textBox != null)
            {
                if (this.currentCheck(textBox.Text) == false)
                {
                    textBox.Text = this.txt;
                    textBox.SelectionStart = this.site;
                }
            }
        }

        /// <summary>
        /// Takes a snapshot before each key so that TextChanged has a state to return to.
        /// </summary>
        private void txtVersion_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = null;
            textBox = sender as TextBox;
            if (textBox != null)
            {
                this.txt = textBox.Text;
                this.site = textBox.SelectionStart;
            }
        }

        /// <summary>
        /// Completes a partial version when the user leaves the box, for example "2" becomes
        /// "2.0.0".
        /// </summary>
        private void txtVersion_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = null;
            textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.Text = this.leaveEdit(textBox.Text);
            }
        }

        private bool currentCheck(string ver)
        {
            bool result = true; string[] temp = null;
            if (!string.IsNullOrEmpty(ver))
            {
                temp = ver.Split('.');
                if (temp != null && temp.Length <= 3)
                {
                    foreach (string item in temp)
                    {
                        if (item != null && item.Length <= 4)
                        {
                            foreach (char s in item)
                            {
                                if (s < '0' || s > '9')
                                {
                                    result = false;
                                    break;
                                }
                            }
                            if (false == result)
                            {
                                break;
                            }
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
                else { result = false; }
            }
            return result;
        }

        /// <summary>
        /// Supplies the default segments that getVerDefValue inserts and the value used for an
        /// empty or all-dots entry.
        /// </summary>
        private const string verDefault = "1.0.0";

        /// <summary>
        /// Last accepted text of the version box, restored when an edit fails currentCheck.
        /// </summary>
        private string txt = verDefault;

        /// <summary>
        /// Caret position saved together with txt.
        /// </summary>
        private int site = 0;

        /// <summary>
        /// Completes the text based on how many dots it has. No dots: "2" becomes "2.0.0". One dot:
        /// ".5" becomes "1.5.0", "3." becomes "3.0.0" and "3.4" becomes "3.4.0". Two dots: "..7"
        /// becomes "1.0.7", "3.." becomes "3.0.0", "3..7" becomes "3.0.7", ".2.3" becomes "1.2.3"
        /// and "1.2." becomes "1.2.0". More than two dots is returned unchanged.
        /// </summary>
        private string leaveEdit(string ver)
        {
            int index = 0, temp = 0;
            if (string.IsNullOrEmpty(ver))
            {
                ver = verDefault;
            }
            else if (ver == ".." || ver == ".")
            {
                ver = verDefault;
            }
            else
            {
                temp = ver.Split('.').Length - 1;
                switch (temp)
                {
                    case 0:
                        ver += getVerDefValue(1, 2); break;
                    case 1:
                        index = ver.IndexOf(".");
                        if (index == 0)
                        {
                            ver = getVerDefValue(-1, 1) + ver.Substring(1, ver.Length - 1) + getVerDefValue(1, 1);
                        }
                        else if (index == ver.Length - 1)
                        {
                            ver = ver.Substring(0, ver.Length - 1) + getVerDefValue(1, 2);
                        }
                        else
                        {
                            ver += getVerDefValue(1, 1);
                        }
                        break;
                    case 2:
                        index = ver.IndexOf("..");
                        if (index != -1)
                        {
                            // With only two dots, there can be at most one "..", so Replace
                            // changes a single place.
                            if (index == 0) { ver = ver.Replace("..", getVerDefValue(-1, 2)); }
                            else if (index == ver.Length - 2) { ver = ver.Replace("..", getVerDefValue(1, 2)); }
                            else { ver = ver.Replace("..", getVerDefValue(0, 2)); }
                        }
                        else
                        {
                            // The leading and trailing checks both run, so ".2." first becomes
                            // "1.2." and then "1.2.0".
                            index = ver.IndexOf('.');
                            if (index == 0)
                            {
                                ver = getVerDefValue(-1, 1) + ver.Substring(1, ver.Length - 1);
                            }
                            index = ver.LastIndexOf('.');
                            if (index == ver.Length - 1)
                            {
                                ver = ver.Substring(0, ver.Length - 1) + getVerDefValue(1, 1);
                            }
                        }
                        break;
                    default: break;
                }
            }
            return ver;
        }

        /// <summary>
        /// The sign of situs picks where the filler goes and length gives how many segments it
        /// holds. Negative gives a leading "1." or "1.0.", zero gives the middle ".0." whatever the
        /// length, and positive gives a trailing ".0" or ".0.0". Any other length returns the whole
        /// default.
        /// </summary>
        private string getVerDefValue(int situs, int length)
        {
            string result = verDefault; string[] s = null;
            s = verDefault.Split('.');
            if (s != null && s.Length > 2)
            {
                // These fallbacks apply only to empty segments, and "1.0.0" has none, so its
                // values stay as they are.
                s[0] = string.IsNullOrEmpty(s[0]) ? "1" : s[0];
                s[1] = string.IsNullOrEmpty(s[1]) ? "0" : s[1];
                s[2] = string.IsNullOrEmpty(s[2]) ? "0" : s[2];
                situs = situs < 0 ? -1 : situs;
                situs = situs > 0 ? 1 : situs;
                switch (situs)
                {
                    case -1:
                        switch (length)
                        {
                            case 1: result = s[0] + "."; break;
                            case 2: result = s[0] + "." + s[1] + "."; break;
                            default: break;
                        }
                        break;
                    case 0: result = "." + s[1] + "."; break;
                    case 1:
                        switch (length)
                        {
                            case 1: result = "." + s[2]; break;
                            case 2: result = "." + s[1] + "." + s[2]; break;
                            default: break;
                        }
                        break;
                    default: break;
                }
            }
            else { result = string.Empty; }

            return result;
        }
        /// <summary>
        /// 事件：关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with a false result and nothing saved.
            this.DialogResult = false;
        }
    }
}
