// Plain stand-ins for the maker's WPF controls in assembly mdctrls, written from PluginCtrl's
// calls: the windows, buttons and boxes are WPF's own with the few properties the screens set.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Md.Wpf.Controls
{
    public class BaseWindow : Window
    {
    }

    public class TextBoxEx : TextBox
    {
    }

    public class TreeViewEx : TreeView
    {
    }

    /// <summary>A button that shows IconUrl as its picture.</summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty IconUrlProperty = DependencyProperty.Register(
            "IconUrl", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null, OnIconChanged));

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(CornerRadius), typeof(ImageButton));

        public static readonly DependencyProperty IconPaddingProperty = DependencyProperty.Register(
            "IconPadding", typeof(Thickness), typeof(ImageButton), new PropertyMetadata(new Thickness(), OnIconChanged));

        public ImageSource IconUrl
        {
            get { return (ImageSource)GetValue(IconUrlProperty); }
            set { SetValue(IconUrlProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Thickness IconPadding
        {
            get { return (Thickness)GetValue(IconPaddingProperty); }
            set { SetValue(IconPaddingProperty, value); }
        }

        private static void OnIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageButton button = (ImageButton)d;
            if (button.IconUrl != null)
            {
                button.Content = new Image { Source = button.IconUrl, Margin = button.IconPadding };
            }
        }
    }

    public static class MessageBoxEx
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, caption, button, image);
        }
    }
}
