/*
 * Window that shows one plugin's details. IintialShow fetches the PlugInfo on a new background
 * thread and passes it to showInfo through the dispatcher. showInfo clears the form, then fills
 * the text fields, the state and newness badges and a five-star rating from fixed pack images.
 * Last it loads the icon and screenshot thumbnails from local files that PlugInUtility is first
 * asked to fetch. Any exception from the fetch is shown in an error message box on the UI thread.
 */
using PluginBLL;
using PluginBLL.Model;
namespace PluginCtrl
{
    using Md.Wpf.Controls;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using Md.Wpf.Utility;
    using System.Threading;
    using System.Windows.Threading;

    public partial class frmPlugInView : BaseWindow
    {
        private string _imgPlugIco = string.Empty;
        //the images used to show the plugin info
        private const string _imgUnaudited = "unaudited.png";
        private const string _imgValidated = "validated.png";
        private const string _imgNoValidated = "novalidated.png";
        private const string _imgUndershelf = "undershelf.png";
        private const string _imgStarYes = "star-level-yes.png";
        private const string _imgStarNo = "star-level-no.png";
        private const string _imgStarHalf = "star-level-half.png";
        private const string _imgNew = "new.png";
        private const string _imgOld = "old.png";
        
        public void IintialShow(int id)
        {
            // Each call starts its own thread so the blocking GetPlugInfo call stays off the UI
            // thread; if calls overlap, whichever result reaches the dispatcher last stays on
            // screen.
            new Thread(() => 
            {
                try
                {
                    PlugInfo info = PluginBLL.PlugInManager.GetPlugInfo(id);

                    // WPF controls can only be touched from the thread that owns them, hence the
                    // Invoke. It blocks this worker until showInfo returns, and an exception
                    // thrown inside showInfo is rethrown here and reaches the catch below.
                    this.Dispatcher.Invoke(new Action(() => showInfo(info)));
                }
                catch (Exception ex)
                {
                     this.Dispatcher.Invoke(new Action(() => 
                    {

                        // Shows the raw exception text under the window's fixed caption; no retry
                        // follows.
                        MessageBox.Show(ex.Message, "插件管理", MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                    
                }
            }).Start();
        }


        /// <summary>
        /// Only loads the XAML; the form stays empty until a caller runs IintialShow with a plugin
        /// id.
        /// </summary>
        public frmPlugInView()
        {
            this.InitializeComponent();
        }
        

        //show the plugin info
        private void showInfo(PlugInfo info)
        {
           
            // Clearing first means a null info leaves an empty form, a state or newness value with
            // no matching case leaves that image empty, and an earlier plugin's screenshots go.
            this.clrInfo();
            this.clrImgPlugDetails();
            if (info != null)
            {
                this.bokName.Text = info.SoftName;
                this.bokType.Text = info.ClassName;
                // CreateDate is written as year, month and day only; the time part is dropped.
                this.bokTime.Text = info.CreateDate.ToString("yyyy-MM-dd");
                // Prints SoftSize with two decimals and an M suffix without converting units, so
                // 1.5 becomes 1.50M.
                this.bokSize.Text = string.Format("{0}M", info.SoftSize.ToString("0.00"));
                this.bokAuthor.Text = info.UserName ;
                this.txtDownload.Text = info.DownNums.ToString();
                this.txtEvaluate.Text = info.CommentNums.ToString();
                this.txtPraise.Text = info.LoveNums.ToString();
                this.txtMaster.Text = info.Intro;
                // Only these four states set a badge; any other value leaves imgbtnState null, as
                // clrInfo left it.
                switch (info.State)
                { 
                    case PlugState.Unaudited :
                        imgbtnState.Source = new BitmapImage (new Uri ("pack://application:,,,/PluginCtrl;component/images/unaudited.png" ));
                        break;
                     case PlugState.Validated :
                        imgbtnState.Source = new BitmapImage (new Uri ("pack://application:,,,/PluginCtrl;component/images/validated.png"));
                        break;
                     case PlugState.NoValidated  :
                        imgbtnState.Source = new BitmapImage (new Uri ("pack://application:,,,/PluginCtrl;component/images/novalidated.png"));
                        break;
                    case PlugState.Undershelf  :
                        imgbtnState.Source = new BitmapImage (new Uri ("pack://application:,,,/PluginCtrl;component/images/undershelf.png"));
                        break;
                
                }
                // Only PluginNewOlde.New sets a badge; every other value leaves imgNewOld empty.
                switch (info.IsLatest )
                {
                    case PluginNewOlde.New :
                        imgNewOld.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/new.png"));
                        break;
                }
                // Level fills stars from imgbtn_star_01 upward: level 3 gives the yes image on 01
                // to 03 and the no image on 04 and 05. Any value outside 1 to 5, such as 0, a
                // negative or 6, falls to default and shows five empty stars.
                switch (info.Level)
                {
                    case 5 :
                        this.imgbtn_star_05.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                       
                        this.imgbtn_star_04.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_03.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_02.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_01.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        break;

                    case 4:
                        this.imgbtn_star_05.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));

                        this.imgbtn_star_04.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_03.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_02.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_01.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        break;

                    case 3:
                        this.imgbtn_star_05.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));

                        this.imgbtn_star_04.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_03.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_02.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_01.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        break;
                    case 2:
                        this.imgbtn_star_05.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));

                        this.imgbtn_star_04.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_03.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_02.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        this.imgbtn_star_01.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        break;
                    case 1:
                        this.imgbtn_star_05.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));

                        this.imgbtn_star_04.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_03.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_02.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_01.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-yes.png"));
                        break; 
                    default:
                        // Both BeginInit calls on imgbtn_star_05 are matched by an EndInit, so the
                        // control leaves initialization mode; the branch still sets all five stars
                        // to the empty image.
                        imgbtn_star_05.BeginInit();
                        imgbtn_star_05.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        imgbtn_star_05.EndInit();
                        this.imgbtn_star_05.BeginInit();
                        this.imgbtn_star_04.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_03.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_02.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_01.Source = new BitmapImage(new Uri("pack://application:,,,/PluginCtrl;component/images/star-level-no.png"));
                        this.imgbtn_star_05.EndInit();
                        break ;
                
                
                }
                // Both calls run inside the dispatcher call, so any time PlugInUtility spends
                // fetching the icon and screenshots is spent on the UI thread.
                showImgPlugIco(info);
                showImgPlugDetails(info);
            }
        }
        /// <summary>
        /// Leaves a null control alone. Because getImage returns null for a missing or unreadable
        /// file, the control is then cleared rather than keeping its old image.
        /// </summary>
        private void showImg(System.Windows.Controls.Image img, string source)
        {
            if (img != null)
            {
                img.BeginInit();
                img.Source = getImage(source);
                img.EndInit();
            }
        }
        /// <summary>
        /// Reads the whole file into a byte array and decodes it from a MemoryStream, so the file
        /// handle is closed right after the read and the bitmap holds no lock on the file. Returns
        /// null when the file is missing, and also after showing a message box when reading or
        /// decoding throws.
        /// </summary>
        private BitmapImage getImage(string file)
        {
            byte[] imageData = null;
            BitmapImage bmpImage = null;
            MemoryStream ms = null;
            try
            {
                if (File.Exists(file))
                {
                    FileStream fsReader = new FileStream(file, FileMode.Open, FileAccess.Read);
                    imageData = new byte[fsReader.Length];
                    fsReader.Read(imageData, 0, imageData.Length);
                    fsReader.Close();
                    ms = new MemoryStream(imageData);
                    bmpImage = new BitmapImage();
                    bmpImage.BeginInit();
                    // BitmapImage properties must be set between BeginInit and EndInit; EndInit
                    // starts loading from the stream, which stays referenced by the bitmap.
                    bmpImage.StreamSource = ms;
                    bmpImage.EndInit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return bmpImage;
        }
        private void showImgPlugIco(PlugInfo info)
        {
            // The local path comes from PlugInUtility and the fetch writes there; only the file's
            // existence afterwards decides whether the icon is set, whatever the fetch did.
            string file = PlugInUtility.GetLocalSoftIconPath(info.ID);
            PlugInUtility.GetIconFromServer(info.ID, file);
                     
            // clrInfo does not reset imgbtnIco, so when the file is missing, the icon shown for a
            // previous plugin stays.
            if (File.Exists(file))
            {
                this.imgbtnIco.Source = ImageSourceHelper.GetBitmapImageByFile(file);
            }

        }
        private void showImgPlugDetails(PlugInfo info)
        {
            ucPicShow pic = null;
            List<SoftPic> lst = info.SoftPicList;
           
           
            // A null or empty screenshot list leaves stapalDetails as empty as clrImgPlugDetails
            // left it.
            if (lst == null || lst.Count() == 0)
            { 
                return ;
            }
            foreach (SoftPic pi in lst)
            {
                // Entries with an empty PicPath are skipped before any fetch; a null PicPath does
                // not equal the empty string and goes on.
                if (pi.PicPath == "")
                {
                    continue;
                }
                string picFile = PlugInUtility.GetLocalSoftImagePath(info.ID, pi.ID);
                PlugInUtility.GetImageFromServer(info.ID, pi.ID, picFile);
                // The local file only decides whether a thumbnail is added; the control itself is
                // given the entry's PicPath, not picFile.
                if (File.Exists(picFile))
                {
                    pic = new ucPicShow();
                    pic.PicPath = pi.PicPath;
                    // A margin of 15 left and right and 5 top and bottom spaces the thumbnails
                    // apart in the panel.
                    pic.Margin = new Thickness(15, 5, 15, 5);
                    pic.ShowPic();
                    stapalDetails.Children.Add(pic);
                }
            }

        }
        /// <summary>
        /// Resets text fields and status and star images; showInfo clears the screenshot
        /// thumbnails separately with clrImgPlugDetails.
        /// </summary>
        private void clrInfo()
        {
            this.bokName.Text = string.Empty;
            this.bokType.Text = string.Empty;
            this.bokTime.Text = string.Empty;
            this.bokSize.Text = string.Empty;
            this.bokAuthor.Text = string.Empty;
            this.txtDownload.Text = string.Empty;
            this.txtEvaluate.Text = string.Empty;
            this.txtPraise.Text = string.Empty;
            this.txtMaster.Text = string.Empty;
            this.imgbtnState.Source = null;
            this.imgNewOld.Source = null;
            this.imgbtn_star_05.Source = null;
            this.imgbtn_star_04.Source = null;
            this.imgbtn_star_03.Source = null;
            this.imgbtn_star_02.Source = null;
            this.imgbtn_star_01.Source = null;

        }
        private void clrImgPlugDetails()
        {
            // Needed because showImgPlugDetails only appends; without it, each showInfo would
            // stack new thumbnails after the old ones.
            this.stapalDetails.Children.Clear();
        }
        private void imgbtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
