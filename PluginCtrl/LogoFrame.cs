/*
 * An ImageButton preset to frame a logo as a 60 by 60 white tile with a rounded gray border and a
 * soft glow.
 */
namespace PluginCtrl
{
    using Md.Wpf.Controls;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    public class LogoFrame : ImageButton
    {
        private static readonly CornerRadius KeyCornerRadius = new CornerRadius(5.0);
        private static readonly Thickness KeyPaddingThickness = new Thickness(1.5);
        private static readonly Thickness KeyBorderThickness = new Thickness(1.0);
        /// <summary>
        /// Created once in the static constructor and shared by every instance; a ShadowDepth of 0
        /// spreads the white blur evenly around all edges instead of offsetting it.
        /// </summary>
        private static readonly DropShadowEffect effect;
        static LogoFrame()
        {
            LogoFrame.effect = new DropShadowEffect { ShadowDepth = 0.0, BlurRadius = 6.0, Color = Colors.White };
        }
        public LogoFrame()
        {
            base.CornerRadius = KeyCornerRadius;
            base.Width = 60.0;
            base.Height = 60.0;
            base.IconPadding = KeyPaddingThickness;
            base.BorderThickness = KeyBorderThickness;
            base.BorderBrush = Brushes.Gray;
            base.Background = Brushes.White;
            base.Effect = effect;
        }
    }
}
