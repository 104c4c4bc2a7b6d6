/*
 * Shows a plugin history list: Initial loads the history for a software key on a background
 * thread, binds it to lstPlugin, and reports any error in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PluginBLL;
using PluginBLL.Model;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Interop;
using System.Threading;

namespace PluginCtrl
{
    /// <summary>
    /// frmHistory.xaml 的交互逻辑
    /// </summary>
    public partial class frmHistory : Md.Wpf.Controls.BaseWindow
    {
        public frmHistory()
        {
            InitializeComponent();
        }
        public void Initial(string softKey)
        {
            // Loading runs on a new thread so the window stays responsive while the history is
            // fetched.
            new Thread(() =>
                {
                    try
                    {
                        List<PlugInfo> lst = PlugInManager.GetHistory(softKey);
                        // WPF controls may only be touched on their owning thread, so the binding
                        // is marshalled back with Dispatcher.Invoke.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.lstPlugin.DataContext = lst;
                        }));
                    }
                    catch (Exception ex)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            MessageBox.Show(ex.Message, "插件管理", MessageBoxButton.OK, MessageBoxImage.Error);
                        }));
                    }
                }).Start();
        }

    }
}
