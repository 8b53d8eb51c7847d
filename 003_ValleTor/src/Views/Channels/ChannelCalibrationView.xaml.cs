/*
 * Exposes two bindable dependency properties for a channel calibration view: a header flag and a
 * channel name. The class only registers them and loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValleTor.Views.Channels
{
    /// <summary>
    /// Interaction logic for ChannelCalibrationView.xaml
    /// </summary>
    public partial class ChannelCalibrationView : UserControl
    {
        #region Dependency Properties

        #region Dependency Property ShowHeader
        /// <summary>
        /// Registered with a default of false, so ShowHeader reads false on every instance until it
        /// is set or bound.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty = DependencyProperty.Register(
            "ShowHeader", typeof(bool), typeof(ChannelCalibrationView),
            new PropertyMetadata(false)
            );

        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }
        #endregion

        #region Dependency Property ChannelName
        // field for ChannelName Dependency Property
        public static readonly DependencyProperty ChannelNameProperty = DependencyProperty.Register(
            "ChannelName", typeof(string), typeof(ChannelCalibrationView),
            new PropertyMetadata("Name")
            );

        /// <summary>
        /// Wrapper over ChannelNameProperty. It returns the string "Name" until a value is set,
        /// because that is the registered default.
        /// </summary>
        public string ChannelName
        {
            get { return (string)GetValue(ChannelNameProperty); }
            set { SetValue(ChannelNameProperty, value); }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Loads the paired XAML. This must run before any named element from that markup is used.
        /// </summary>
        public ChannelCalibrationView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
