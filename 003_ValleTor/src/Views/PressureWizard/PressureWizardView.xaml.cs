/*
 * Holds the bindable state of a pressure wizard view: an absolute value, IsAbsolute and IsFactor
 * flags, four numbered factor options that each have a checked flag and an enabled flag, IsGlass
 * and IsSteel flags, and two step captions. Each value is a dependency property with a fixed
 * default and no change callback, so this class runs no code when a value changes. Anything that
 * reacts to these values has to do so through bindings or from outside the class. The constructor
 * only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValleTor.Views.PressureWizard
{
    /// <summary>
    /// Interaction logic for PressureWizardView.xaml
    /// </summary>
    public partial class PressureWizardView : UserControl
    {
        #region Dependency Properties

        #region Dependency Property AbsoluteValue
        /// <summary>
        /// The default must be written as 0.0, because WPF requires a metadata default to match the
        /// registered type double exactly. An int literal 0 would make registration throw when the
        /// type loads.
        /// </summary>
        public static DependencyProperty AbsoluteValueProperty = DependencyProperty.Register(
            "AbsoluteValue", typeof(double), typeof(PressureWizardView),
            new PropertyMetadata(0.0)
            );

        /// <summary>
        /// Wrapper over AbsoluteValueProperty. Bindings bypass this getter and setter, so any
        /// validation would belong in the property metadata rather than here.
        /// </summary>
        public double AbsoluteValue
        {
            get { return (double)GetValue(AbsoluteValueProperty); }
            set { SetValue(AbsoluteValueProperty, value); }
        }
        #endregion

        #region Dependency Property IsAbsolute
        /// <summary>
        /// IsAbsolute and IsFactor are stored as two independent bools. Nothing in this class keeps
        /// them exclusive, so both can be true at the same time.
        /// </summary>
        public static DependencyProperty IsAbsoluteProperty = DependencyProperty.Register(
            "IsAbsolute", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        /// <summary>
        /// Reads false until set or bound, per the registered default.
        /// </summary>
        public bool IsAbsolute
        {
            get { return (bool)GetValue(IsAbsoluteProperty); }
            set { SetValue(IsAbsoluteProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor
        /// <summary>
        /// IsFactor also defaults to false, so a new view starts with both this flag and IsAbsolute
        /// off.
        /// </summary>
        public static DependencyProperty IsFactorProperty = DependencyProperty.Register(
            "IsFactor", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor
        {
            get { return (bool)GetValue(IsFactorProperty); }
            set { SetValue(IsFactorProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor1dot5Checked
        /// <summary>
        /// Each numbered factor option has a Checked flag and an Enabled flag registered
        /// separately. This one starts false like all the others.
        /// </summary>
        public static DependencyProperty IsFactor1dot5CheckedProperty = DependencyProperty.Register(
            "IsFactor1dot5Checked", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor1dot5Checked
        {
            get { return (bool)GetValue(IsFactor1dot5CheckedProperty); }
            set { SetValue(IsFactor1dot5CheckedProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor1dot5Enabled
        /// <summary>
        /// Enabled flags are independent of the Checked flags. A value can be checked while its
        /// Enabled flag is false, because no code links the two.
        /// </summary>
        public static DependencyProperty IsFactor1dot5EnabledProperty = DependencyProperty.Register(
            "IsFactor1dot5Enabled", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor1dot5Enabled
        {
            get { return (bool)GetValue(IsFactor1dot5EnabledProperty); }
            set { SetValue(IsFactor1dot5EnabledProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor2Checked
        /// <summary>
        /// Checked flag for factor option 2, default false.
        /// </summary>
        public static DependencyProperty IsFactor2CheckedProperty = DependencyProperty.Register(
            "IsFactor2Checked", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor2Checked
        {
            get { return (bool)GetValue(IsFactor2CheckedProperty); }
            set { SetValue(IsFactor2CheckedProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor2Enabled
        /// <summary>
        /// Enabled flag for factor option 2, default false.
        /// </summary>
        public static DependencyProperty IsFactor2EnabledProperty = DependencyProperty.Register(
            "IsFactor2Enabled", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor2Enabled
        {
            get { return (bool)GetValue(IsFactor2EnabledProperty); }
            set { SetValue(IsFactor2EnabledProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor3Checked
        /// <summary>
        /// Checked flag for factor option 3. Setting it does not clear options 1, 2 or 4, since
        /// there are no callbacks.
        /// </summary>
        public static DependencyProperty IsFactor3CheckedProperty = DependencyProperty.Register(
            "IsFactor3Checked", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor3Checked
        {
            get { return (bool)GetValue(IsFactor3CheckedProperty); }
            set { SetValue(IsFactor3CheckedProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor3Enabled
        /// <summary>
        /// Enabled flag for factor option 3, default false.
        /// </summary>
        public static DependencyProperty IsFactor3EnabledProperty = DependencyProperty.Register(
            "IsFactor3Enabled", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor3Enabled
        {
            get { return (bool)GetValue(IsFactor3EnabledProperty); }
            set { SetValue(IsFactor3EnabledProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor4Checked
        /// <summary>
        /// Checked flag for factor option 4, the last of the four options.
        /// </summary>
        public static DependencyProperty IsFactor4CheckedProperty = DependencyProperty.Register(
            "IsFactor4Checked", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor4Checked
        {
            get { return (bool)GetValue(IsFactor4CheckedProperty); }
            set { SetValue(IsFactor4CheckedProperty, value); }
        }
        #endregion

        #region Dependency Property IsFactor4Enabled
        /// <summary>
        /// Enabled flag for factor option 4, default false.
        /// </summary>
        public static DependencyProperty IsFactor4EnabledProperty = DependencyProperty.Register(
            "IsFactor4Enabled", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsFactor4Enabled
        {
            get { return (bool)GetValue(IsFactor4EnabledProperty); }
            set { SetValue(IsFactor4EnabledProperty, value); }
        }
        #endregion

        #region Dependency Property IsGlass
        /// <summary>
        /// IsGlass and IsSteel are separate bools, like the mode flags, with nothing here coupling
        /// them.
        /// </summary>
        public static DependencyProperty IsGlassProperty = DependencyProperty.Register(
            "IsGlass", typeof(bool), typeof(PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsGlass
        {
            get { return (bool)GetValue(IsGlassProperty); }
            set { SetValue(IsGlassProperty, value); }
        }
        #endregion

        #region Dependency Property IsSteel
        /// <summary>
        /// Same registration as IsGlass. Both start false, so neither is selected on a new view.
        /// </summary>
        public static DependencyProperty IsSteelProperty = DependencyProperty.Register(
            "IsSteel", typeof (bool), typeof (PressureWizardView),
            new PropertyMetadata(false)
            );

        public bool IsSteel
        {
            get { return (bool) GetValue(IsSteelProperty); }
            set { SetValue(IsSteelProperty, value); }
        }
        #endregion

        #region Dependency Property Step1Text
        /// <summary>
        /// Step caption defaulting to an empty string rather than null, so readers get a string
        /// before any value is set.
        /// </summary>
        public static DependencyProperty Step1TextProperty = DependencyProperty.Register(
            "Step1Text", typeof(string), typeof(PressureWizardView),
            new PropertyMetadata("")
            );

        public string Step1Text
        {
            get { return (string)GetValue(Step1TextProperty); }
            set { SetValue(Step1TextProperty, value); }
        }
        #endregion

        #region Dependency Property Step2Text
        /// <summary>
        /// Second step caption, registered the same way as Step1Text.
        /// </summary>
        public static DependencyProperty Step2TextProperty = DependencyProperty.Register(
            "Step2Text", typeof(string), typeof(PressureWizardView),
            new PropertyMetadata("")
            );

        public string Step2Text
        {
            get { return (string)GetValue(Step2TextProperty); }
            set { SetValue(Step2TextProperty, value); }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Only loads the paired XAML. All defaults above already apply, because they come from the
        /// registered metadata rather than from this constructor.
        /// </summary>
        public PressureWizardView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
