/*
 * Code-behind for a data item row control. It carries a name, a current reading, current gain and
 * zero values, gain and zero setpoints, and three column widths, all as dependency properties. The
 * code only stores these values with their defaults; it does no conversion or checking and reacts
 * to no change. Every numeric property is int except CurrentValue, which is a double.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Views
{
    /// <summary>
    /// Interaction logic for UnicardDataItemView.xaml
    /// </summary>
    public partial class UnicardDataItemView : UserControl
    {
        public UnicardDataItemView()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Registered as "GainSetpoint" through the field GainSetpointProperty; bindings and XAML
        /// must use "GainSetpoint", the registered name.
        /// </summary>
        public int GainSetpoint
        {
            get { return (int)GetValue(GainSetpointProperty); }
            set
            {
                SetValue(GainSetpointProperty, value);
            }
        }
        /// <summary>
        /// Registered as "ZeroSetpoint" through the field ZeroSetpointProperty; use the registered
        /// name in bindings.
        /// </summary>
        public int ZeroSetpoint
        {
            get { return (int)GetValue(ZeroSetpointProperty); }
            set
            {
                SetValue(ZeroSetpointProperty, value);
            }
        }
        /// <summary>
        /// Typed int like the setpoints, so a fractional value cannot be stored. Assigning a double
        /// from code does not compile, and SetValue with a boxed double throws on the type check.
        /// </summary>
        public int CurrentGain
        {
            get { return (int)GetValue(CurrentGainProperty); }
            set
            {
                SetValue(CurrentGainProperty, value);
            }
        }
        public int CurrentZero
        {
            get { return (int)GetValue(CurrentZeroProperty); }
            set
            {
                SetValue(CurrentZeroProperty, value);
            }
        }
        /// <summary>
        /// The only double-valued property here, with default 0.0. The getter's cast needs a boxed
        /// double, which the registration guarantees.
        /// </summary>
        public double CurrentValue
        {
            get { return (double)GetValue(CurrentValueProperty); }
            set
            {
                SetValue(CurrentValueProperty, value);
            }
        }
        /// <summary>
        /// Holds "Name" until a caller sets the item name.
        /// </summary>
        public string DataItemName
        {
            get { return (string)GetValue(DataItemNameProperty); }
            set
            {
                SetValue(DataItemNameProperty, value);
            }
        }

        /// <summary>
        /// Widths are ints, not doubles or GridLength. Defaults are 100 for Column0Width, 75 for
        /// Column1Width and 50 for ColumnInputWidth.
        /// </summary>
        public int Column0Width
        {
            get { return (int)GetValue(Column0WidthProperty); }
            set
            {
                SetValue(Column0WidthProperty, value);
            }
        }

        public int Column1Width
        {
            get { return (int)GetValue(Column1WidthProperty); }
            set
            {
                SetValue(Column1WidthProperty, value);
            }
        }

        public int ColumnInputWidth
        {
            get { return (int)GetValue(ColumnInputWidthProperty); }
            set
            {
                SetValue(ColumnInputWidthProperty, value);
            }
        }

        #endregion Properties
        #region Dependency properties
        /// <summary>
        /// Each registration's default must match its registered type. Writing 0.0 for an int
        /// property, or 0 for the double one, makes the registration throw when the type is first
        /// used.
        /// </summary>
        public static readonly DependencyProperty GainSetpointProperty = DependencyProperty.Register("GainSetpoint",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(0));

        /// <summary>
        /// Same pattern as the gain setpoint. Both setpoints default to 0, as do the current gain
        /// and zero, so a new control holds zeros until values are set or bound.
        /// </summary>
        public static readonly DependencyProperty ZeroSetpointProperty = DependencyProperty.Register("ZeroSetpoint",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(0));

        public static readonly DependencyProperty CurrentGainProperty = DependencyProperty.Register("CurrentGain",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(0));

        public static readonly DependencyProperty CurrentZeroProperty = DependencyProperty.Register("CurrentZero",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(0));

        /// <summary>
        /// Default 0.0, not 0, because the property is double; an int literal would fail
        /// registration.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue",
                                                typeof(double),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(0.0));

        /// <summary>
        /// A string default, so DataItemName never starts null, though a caller may still set null.
        /// </summary>
        public static readonly DependencyProperty DataItemNameProperty = DependencyProperty.Register("DataItemName",
                                                typeof(string),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata("Name"));

        public static readonly DependencyProperty Column0WidthProperty = DependencyProperty.Register("Column0Width",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(100));

        public static readonly DependencyProperty Column1WidthProperty = DependencyProperty.Register("Column1Width",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(75));

        public static readonly DependencyProperty ColumnInputWidthProperty = DependencyProperty.Register("ColumnInputWidth",
                                                typeof(int),
                                                typeof(UnicardDataItemView),
                                                new PropertyMetadata(50));
        #endregion Dependency properties


    } //end class UnicardDataItemView
} //end namespace Belrador.Common.Views
