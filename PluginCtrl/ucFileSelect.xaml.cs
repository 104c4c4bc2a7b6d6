/*
 * A file picker control: the button opens an OpenFileDialog using the current Filter, and the
 * chosen path goes into a text box that SelectedFileName reads back.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace PluginCtrl
{
    /// <summary>
    /// ucFileSelect.xaml 的交互逻辑
    /// </summary>
    public partial class ucFileSelect : UserControl
    {
        /// <summary>
        /// The default filter shows only .exe files; a host can replace it through Filter before
        /// the button is clicked.
        /// </summary>
        private string m_Filter = "所有文件(*.exe)|*.exe";
        public ucFileSelect()
        {
            InitializeComponent();
        }

        public string Filter
        {
            get { return m_Filter; }
            set { m_Filter = value; }
        }

        /// <summary>
        /// 选择的文件完整路径
        /// </summary>
        public string SelectedFileName
        {
            get { return this.txtFilePath.Text; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.RestoreDirectory = true;
            //设置文件类型 
            fileDialog.Filter = Filter;
            // On Cancel the text box keeps its previous path.
            if (fileDialog.ShowDialog().Value)
            {
                this.txtFilePath.Text = fileDialog.FileName;
            }
        }
    }
}
