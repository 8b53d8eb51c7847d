/*
 * Code-behind for a file information control that exposes three boolean dependency properties.
 * They say whether to use a short file name, whether to show the file name, and whether to show a
 * restart-required notice. The code only holds the values and reacts to no change; the defaults
 * are true, false and false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Views
{
    /// <summary>
    /// Interaction logic for FileInfoView.xaml
    /// </summary>
    public partial class FileInfoView : UserControl
    {
        #region Public constructor
        public FileInfoView()
        {
            InitializeComponent();
        }
        #endregion

        #region Dependency property declarations
        /// <summary>
        /// Defaults to true, unlike the two flags below, so a new control starts with this flag on
        /// and the other two off.
        /// </summary>
        public static readonly DependencyProperty UseShortFileNameProperty = DependencyProperty.Register("UseShortFileName",
                                                                                                        typeof(bool),
                                                                                                        typeof(FileInfoView),
                                                                                                        new PropertyMetadata(true));

        public static readonly DependencyProperty ShowFileNameProperty = DependencyProperty.Register("ShowFileName",
                                                                                                        typeof(bool),
                                                                                                        typeof(FileInfoView),
                                                                                                        new PropertyMetadata(false));

        public static readonly DependencyProperty ShowRestartRequiredProperty = DependencyProperty.Register("ShowRestartRequired",
                                                                                                              typeof(bool),
                                                                                                              typeof(FileInfoView),
                                                                                                              new PropertyMetadata(false));
        #endregion

        #region Properties
        /// <summary>
        /// Values set by bindings or markup go straight to SetValue and skip these setters. Change
        /// handling therefore does not belong here; a PropertyChangedCallback in the metadata would
        /// run for those values.
        /// </summary>
        public bool UseShortFileName
        {
            get { return (bool)GetValue(UseShortFileNameProperty); }
            set
            {
                SetValue(UseShortFileNameProperty, value);
            }
        }

        public bool ShowFileName
        {
            get { return (bool)GetValue(ShowFileNameProperty); }
            set
            {
                SetValue(ShowFileNameProperty, value);
            }
        }

        /// <summary>
        /// Registered as "ShowRestartRequired"; that string, not the field name, is what bindings
        /// must match.
        /// </summary>
        public bool ShowRestartRequired
        {
            get { return (bool)GetValue(ShowRestartRequiredProperty); }
            set
            {
                SetValue(ShowRestartRequiredProperty, value);
            }
        }
        #endregion
    }
}
