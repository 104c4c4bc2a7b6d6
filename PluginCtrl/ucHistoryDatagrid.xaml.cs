/*
 * A grid of plugins with two row buttons: one opens a details dialog for the plugin id stored in
 * the button's Tag, and the other asks for confirmation and calls PluginXJ for the selected
 * plugin. The list given to SetDataSource stays the grid's DataContext, and the second handler
 * reads it back to check that the selection is valid.
 */
using PluginBLL;
using PluginBLL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PluginCtrl
{
    /// <summary>
    /// ucHistoryDatagrid.xaml 的交互逻辑
    /// </summary>
    public partial class ucHistoryDatagrid : UserControl
    {
        public ucHistoryDatagrid()
        {
            
            InitializeComponent();
        }

        public void SetDataSource(List<PlugInfo> lstDataSource)
        {
            // The list itself becomes the DataContext; ImageButton_Click_1 casts it back to
            // List<PlugInfo>, so a different collection type here makes that handler return
            // without doing anything.
            dataGrid.DataContext = lstDataSource;
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            Md.Wpf.Controls.ImageButton btn = sender as Md.Wpf.Controls.ImageButton;
            if (btn != null)
            {
                // The Tag must be set to the plugin id as integer text, or int.Parse throws.
                int id = int.Parse(btn.Tag.ToString());
                frmPlugInView view = new frmPlugInView();
                // The view is loaded with the id before ShowDialog, which blocks until the user
                // closes it.
                view.IintialShow(id);
                view.ShowDialog();
            }
        }

        private void ImageButton_Click_1(object sender, RoutedEventArgs e)
        {
            // Uses the grid's selected row, not the row whose button was clicked, read as the
            // item so a sorted grid still gives the right plugin. If no row is selected, nothing
            // happens.
            int index = dataGrid.SelectedIndex;
            List<PlugInfo> lstData = dataGrid.DataContext as List<PlugInfo>;
            if (lstData == null || index < 0 || index >= lstData.Count)
            {
                return;
            }
            PlugInfo plgInfo = (PlugInfo)dataGrid.SelectedItem;
            // Only Validated plugins may be withdrawn; any other state shows a warning instead. If
            // PluginXJ fails, its errormsg is shown; on success no message appears.
            if (plgInfo.State == PlugState.Validated)
            {
                if (MessageBox.Show("确定要下架该产品吗?", "下架提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    string errormsg = "";
                    if (!PluginBLL.PlugInManager.PluginXJ(plgInfo.ID, out errormsg))
                    {
                        MessageBox.Show(errormsg, "插件管理", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            else
            {
                MessageBox.Show("只有审核通过的插件才允许下架!", "插件管理", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
