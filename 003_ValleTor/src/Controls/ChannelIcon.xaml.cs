/*
 * A WPF user control that exposes its color and label as dependency properties, so XAML can bind a
 * brush and text to each channel icon. The CLR properties only forward to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValleTor.Controls
{
    /// <summary>
    /// Interaction logic for ChannelIcon.xaml
    /// </summary>
    public partial class ChannelIcon : UserControl
    {
        public ChannelIcon()
        {
            InitializeComponent();
        }

        #region Public Properties

        public SolidColorBrush ChannelColor
        {
            get { return (SolidColorBrush)GetValue(ChannelColorProperty); }
            set { SetValue(ChannelColorProperty, value); }
        }

        public string ChannelText
        {
            get { return (string)GetValue(ChannelTextProperty); }
            set { SetValue(ChannelTextProperty, value); }
        }

        #endregion

        #region Dependancy Properties

        /// <summary>
        /// Both properties are registered with no metadata, so each stays null until a binding or
        /// setter supplies a value.
        /// </summary>
        public static DependencyProperty ChannelColorProperty = DependencyProperty.Register("ChannelColor", typeof(SolidColorBrush), typeof(ChannelIcon));

        public static DependencyProperty ChannelTextProperty = DependencyProperty.Register("ChannelText", typeof(string), typeof(ChannelIcon));

        #endregion
    }
}
