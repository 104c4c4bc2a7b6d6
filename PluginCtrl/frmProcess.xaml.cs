/*
 * Window whose code only loads its XAML layout.
 */
namespace PluginCtrl
{
    using Md.Wpf.Controls;

    public partial class frmProcess : BaseWindow
    {
        public frmProcess()
        {
            this.InitializeComponent();
        }
    }
}
