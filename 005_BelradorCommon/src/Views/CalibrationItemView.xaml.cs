/*
 * Code-behind for a user control that exposes three dependency properties: a minimum width for the
 * name column, a custom name, and a flag for using that name. Bindings and the control's markup
 * can target them. The code only stores the values with their defaults, and nothing here reacts
 * when they change.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Views
{
    /// <summary>
    /// Interaction logic for CalibrationItemView.xaml
    /// </summary>
    public partial class CalibrationItemView : UserControl
    {
        #region Constructor
        public CalibrationItemView()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Bindings, styles and markup write to NameColumnMinWidthProperty directly through
        /// SetValue and skip this setter, so logic added to it would not run for those values.
        /// </summary>
        public double NameColumnMinWidth
        {
            get { return (double)GetValue(NameColumnMinWidthProperty); }
            set
            {
                SetValue(NameColumnMinWidthProperty, value);
            }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set
            {
                SetValue(CustomNameProperty, value);
            }
        }

        public bool UseCustomName
        {
            get { return (bool)GetValue(UseCustomNameProperty); }
            set
            {
                SetValue(UseCustomNameProperty, value);
            }
        }
        #endregion

        #region Dependency properties
        /// <summary>
        /// Registered under the name "CustomName", which bindings must match; the value is "Custom
        /// Name" until one is set.
        /// </summary>
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName",
                                                typeof(string),
                                                typeof(CalibrationItemView),
                                                new PropertyMetadata("Custom Name"));

        /// <summary>
        /// Starts false, so a new control holds the flag off until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty UseCustomNameProperty = DependencyProperty.Register("UseCustomName",
                                                typeof(bool),
                                                typeof(CalibrationItemView),
                                                new PropertyMetadata(false));


        /// <summary>
        /// The default is written as 100.0 because the property is double; an int literal here
        /// would make registration throw when the type is first used.
        /// </summary>
        public static readonly DependencyProperty NameColumnMinWidthProperty = DependencyProperty.Register("NameColumnMinWidth",
                                                typeof(double),
                                                typeof(CalibrationItemView),
                                                new PropertyMetadata(100.0));
        #endregion
    }
}
