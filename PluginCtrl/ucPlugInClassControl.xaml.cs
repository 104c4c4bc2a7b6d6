/*
 * A class chooser: the button opens frmPluginClass owned by ParentWindow, and a confirmed,
 * non-null choice is kept in Tag, which GetSelectedClass returns, with its name shown in the text
 * box.
 */
using PluginBLL.Model;
using System.Windows;
using System.Windows.Controls;

namespace PluginCtrl
{
    /// <summary>
    /// ucPlugInClassControl.xaml 的交互逻辑
    /// </summary>
    public partial class ucPlugInClassControl : UserControl
    {
        public Window ParentWindow { get; set; }

        public ucPlugInClassControl()
        { 
            InitializeComponent();
        }

        public PluginClass GetSelectedClass()
        {
            return this.Tag as PluginClass;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            frmPluginClass frm = new frmPluginClass();
            frm.BingDataList();
            frm.Owner = ParentWindow;
            bool? flag=frm.ShowDialog();
            if(flag.HasValue&&flag.Value)
            {
                if (frm.GetSelectedClass() != null)
                {
                    this.Tag = frm.GetSelectedClass();
                    this.txtClassName.Text = frm.GetSelectedClass().ClsName;
                }
            }
        }

        /// <summary>
        /// Shows a name without changing Tag and disables the chooser button, so GetSelectedClass
        /// keeps returning whatever was chosen before, or null.
        /// </summary>
        public void SetShowText(string strClsName)
        {
            this.txtClassName.Text = strClsName;
            this.btnOk.IsEnabled = false;
        }
    }
}
