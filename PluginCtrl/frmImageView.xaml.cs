/*
 * A single shared viewer window that shows an image file at its own size, capped at the primary
 * screen size. Show creates the window on first use and reuses it afterwards, because closing only
 * hides it.
 */
namespace PluginCtrl
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Md.Wpf.Utility;
    using Md.Wpf.Controls;

    /// <summary>
    /// frmImageView.xaml 的交互逻辑
    /// </summary>
    public partial class frmImageView : BaseWindow
    {
        /// <summary>
        /// Created lazily by Show and kept in this static field; BaseWindow_Closing stops it from
        /// ever being closed for real.
        /// </summary>
        private static frmImageView view;

        public frmImageView()
        {
            this.InitializeComponent();
        }

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            // Cancelling the close keeps the static instance usable, so the next Show can make it
            // visible again.
            e.Cancel = true;
        }

        public static void Show(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath))
            {
                return;
            }

            if (view == null)
            {
                view = new frmImageView();
            }
           
            try
            {
                ImageSource source = ImageSourceHelper.GetImageSourceByFile(imagePath);
                double widthScreen = SystemParameters.PrimaryScreenWidth;
                double heightScreen = SystemParameters.PrimaryScreenHeight;
               
                // Each side is capped on its own: on a 1920-wide screen, a 1915-wide image exceeds
                // 1910 and gets 1920, while a 1900-wide one keeps 1900.
                if (source.Width > widthScreen -10 )
                {
                    view.imgView.Width = widthScreen;
                }
                else
                {
                    view.imgView.Width = source.Width;

                }
                if (source.Height > heightScreen -10 )
                {
                    view.imgView.Height = heightScreen;
                }
                else
                {
                    view.imgView.Height = source.Height;

                }

                view.imgView.Source = source;
                view.Visibility = System.Windows.Visibility.Visible;
                view.Activate();
            }
            catch (Exception)
            {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
