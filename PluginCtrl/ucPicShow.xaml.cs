/*
 * A thumbnail tile for one picture: hovering shows the delete and preview buttons, preview opens
 * PicPath in frmImageView, and delete raises RemovePic with PicId before the tile removes itself
 * from its StackPanel. PicPath must be set before ShowPic loads the image.
 */
using Md.Wpf.Utility;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PluginCtrl
{
    /// <summary>
    /// 删除图片事件委托
    /// </summary>
    public delegate void RemovePicEvent(int pId, ucPicShow sender);

    /// <summary>
    /// ucPicShow.xaml 的交互逻辑
    /// </summary>
    public partial class ucPicShow : UserControl
    {
        public event RemovePicEvent RemovePic;
        public ucPicShow()
        {
            InitializeComponent();
        }
        public int PicId { get; set; }

        public string PicPath { get; set; }

        public void ShowPic()
        {
            this.imgShow.IconUrl = ImageSourceHelper.GetBitmapImageByFile(PicPath);
        }

        private void ImageButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnDelete.Visibility = Visibility.Visible;
            btnYLan.Visibility = Visibility.Visible;
        }

        private void ImageButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnYLan.Visibility = Visibility.Hidden;
            btnDelete.Visibility = Visibility.Hidden;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Delete only acts when the tile sits directly in a StackPanel; under any other parent
            // the event isn't raised and the tile stays.
            StackPanel parent = this.Parent as StackPanel;
            if (parent == null)
            {
                return;
            }
            // The event fires while the tile is still in the panel, so a handler can still find it
            // among the panel's children.
            if (RemovePic != null)
            {
                RemovePic(this.PicId,this);
            }
            parent.Children.Remove(this);
        }

        private void btnYLan_Click(object sender, RoutedEventArgs e)
        {
            frmImageView.Show(PicPath);
        }
    }
}
