/*
 * Dialog that lets the user pick a plugin category from a tree. BingDataList loads all categories
 * on a background thread and rebuilds treeData on the UI thread. AddTreeItem turns each category
 * and its descendants into TreeViewItems that carry the category in Tag. The caller reads
 * GetSelectedClass after the OK or Cancel button sets DialogResult.
 */
namespace PluginCtrl
{
    using Md.Wpf.Controls;
    using PluginBLL.Model;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    public partial class frmPluginClass : BaseWindow
    {
        public frmPluginClass()
        {
            this.InitializeComponent();
            
        }
                
        //the void is used to bind the plugin list
        public void BingDataList()
        {
            new Thread(() => {
                try
                {
                    List<PluginClass> lst = PluginClass.GetALLClass();
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Clearing first lets BingDataList be called again without duplicating the
                        // tree.
                        treeData.Items.Clear();
                        foreach (PluginClass cls in lst)
                        {
                            this.AddTreeItem(cls, null);
                        }
                    }));      
                }
                catch (Exception ex)
                {
                    this.Dispatcher.Invoke(new Action(() => {

                        MessageBox.Show(ex.Message, "插件管理", MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
            }).Start();
        }

        //Get the selected plugClass info
        public PluginClass GetSelectedClass()
        {
            if (treeData.SelectedItem == null)
            {
                return null;
            }

            // Every item added by AddTreeItem is a TreeViewItem whose Tag is its PluginClass, so
            // the cast yields the selected category at any depth.
            return (PluginClass)(this.treeData.SelectedItem as TreeViewItem).Tag;
        }


        private void AddTreeItem(PluginClass plgClass, TreeViewItem parentItem = null)
        {
            TreeViewItem treeItem = new TreeViewItem();
            treeItem.Header = plgClass.ClsName;
            treeItem.Tag = plgClass;

            // Depth-first: a node's whole subtree is built before the node is attached. Childs
            // must not be null; an empty list makes a leaf.
            foreach (PluginClass  p in plgClass.Childs)
            {
               
                this.AddTreeItem(p, treeItem);
            }
            if(parentItem == null )
            {
                this.treeData.Items.Add(treeItem);
            }
            else 
            {
                parentItem.Items.Add(treeItem);
            }
           
        }

        //the event is the window loaded
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
         
        }

        //the event is the window ok button event 
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return this value.
            this.DialogResult = true;
        }

        //the event is the window close button event 
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
