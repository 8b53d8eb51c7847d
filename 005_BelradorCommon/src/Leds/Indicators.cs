/*
 * Defines three WPF user controls that turn dependency property values into the visibility and
 * opacity of named light elements. VisualImageIndicator drives four colored lights, each with an
 * on flag that toggles Visibility and a level that sets Opacity. In true/false mode,
 * DisplayTrueFalseMode derives all eight of those values from one Color, picked by Status. Every
 * property of that class raises a matching CLR event from its change callback. YellowVectorLed
 * only holds an IsLEDOn flag. Valve shows at most one of three bulbs and recomputes them in
 * UpdateDisplay whenever any of its three flags changes value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Belrador.Common.Leds
{
    /// <summary>
    /// Interaction logic for VisualImageIndicator.xaml
    /// </summary>
    public partial class VisualImageIndicator : UserControl
    {
        /// <summary>
        /// InitializeComponent runs first so that the light elements the change callbacks write to
        /// exist before DisplayTrueFalseMode sets any property. At this point TrueFalseMode
        /// normally still holds its registered default of true, because attribute values from the
        /// parent markup are applied after the constructor returns. So with default settings, the
        /// FalseColor mapping is applied once at construction.
        /// </summary>
        public VisualImageIndicator()
        {
            InitializeComponent();
            if (TrueFalseMode)
            {
                DisplayTrueFalseMode();
            }
        }

        #region Description

        /// <summary>
        /// Text property whose change only raises DescriptionChanged; nothing in this class reads
        /// it to change any light.
        /// </summary>
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Description.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(VisualImageIndicator), new PropertyMetadata("",
                new PropertyChangedCallback(OnDescriptionChanged)));

        /// <summary>
        /// Like every event on this class, it is raised with a default-constructed
        /// DependencyPropertyChangedEventArgs. Handlers therefore receive no property, old value or
        /// new value, and must read the current value from the sender.
        /// </summary>
        public event DependencyPropertyChangedEventHandler DescriptionChanged;

        /// <summary>
        /// WPF calls this static callback for whichever instance changed, and it forwards to the
        /// instance method of the same name. The same two-step pattern repeats for every property
        /// below.
        /// </summary>
        private static void OnDescriptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnDescriptionChanged(args);
        }

        private void OnDescriptionChanged(DependencyPropertyChangedEventArgs args)
        {
            if (DescriptionChanged != null)
            {
                DescriptionChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region GreenOn

        /// <summary>
        /// Defaults to true. WPF invokes the change callback only when the effective value actually
        /// differs, so assigning true to a light still at its default never touches
        /// GreenLight.Visibility.
        /// </summary>
        public bool GreenOn
        {
            get { return (bool)GetValue(GreenOnProperty); }
            set { SetValue(GreenOnProperty, value); }
        }

        // Using a DependencyProperty as the backing store for GreenOn.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GreenOnProperty =
            DependencyProperty.Register("GreenOn", typeof(bool), typeof(VisualImageIndicator), new PropertyMetadata(true,
                new PropertyChangedCallback(OnGreenOnChanged)));

        public event DependencyPropertyChangedEventHandler GreenOnChanged;

        private static void OnGreenOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnGreenOnChanged(args);
        }

        private void OnGreenOnChanged(DependencyPropertyChangedEventArgs args)
        {
            // Hidden rather than Collapsed keeps the light's layout space, so the other lights do
            // not move when one turns off.
            if (GreenOn)
            {
                this.GreenLight.Visibility = Visibility.Visible;
            }
            else
            {
                this.GreenLight.Visibility = Visibility.Hidden;
            }
            if (GreenOnChanged != null)
            {
                GreenOnChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region RedOn

        /// <summary>
        /// Same rule as GreenOn, applied to RedLight: the default is true, and only a real change
        /// updates its Visibility.
        /// </summary>
        public bool RedOn
        {
            get { return (bool)GetValue(RedOnProperty); }
            set { SetValue(RedOnProperty, value); }
        }

        // Using a DependencyProperty as the backing store for RedOn.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RedOnProperty =
            DependencyProperty.Register("RedOn", typeof(bool), typeof(VisualImageIndicator), new PropertyMetadata(true,
                new PropertyChangedCallback(OnRedOnChanged)));

        public event DependencyPropertyChangedEventHandler RedOnChanged;

        private static void OnRedOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnRedOnChanged(args);
        }

        private void OnRedOnChanged(DependencyPropertyChangedEventArgs args)
        {
            if (RedOn)
            {
                this.RedLight.Visibility = Visibility.Visible;
            }
            else
            {
                this.RedLight.Visibility = Visibility.Hidden;
            }
            if (RedOnChanged != null)
            {
                RedOnChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region BlueOn

        /// <summary>
        /// Same rule as GreenOn, applied to BlueLight.
        /// </summary>
        public bool BlueOn
        {
            get { return (bool)GetValue(BlueOnProperty); }
            set { SetValue(BlueOnProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BlueOn.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BlueOnProperty =
            DependencyProperty.Register("BlueOn", typeof(bool), typeof(VisualImageIndicator), new PropertyMetadata(true,
                new PropertyChangedCallback(OnBlueOnChanged)));

        public event DependencyPropertyChangedEventHandler BlueOnChanged;

        private static void OnBlueOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnBlueOnChanged(args);
        }

        private void OnBlueOnChanged(DependencyPropertyChangedEventArgs args)
        {
            if (BlueOn)
            {
                this.BlueLight.Visibility = Visibility.Visible;
            }
            else
            {
                this.BlueLight.Visibility = Visibility.Hidden;
            }
            if (BlueOnChanged != null)
            {
                BlueOnChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region YellowOn

        /// <summary>
        /// Same rule as GreenOn, applied to YellowLight. DisplayTrueFalseMode is the one place in
        /// this class that sets it to false.
        /// </summary>
        public bool YellowOn
        {
            get { return (bool)GetValue(YellowOnProperty); }
            set { SetValue(YellowOnProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YellowOn.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YellowOnProperty =
            DependencyProperty.Register("YellowOn", typeof(bool), typeof(VisualImageIndicator), new PropertyMetadata(true,
                new PropertyChangedCallback(OnYellowOnChanged)));

        public event DependencyPropertyChangedEventHandler YellowOnChanged;

        private static void OnYellowOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnYellowOnChanged(args);
        }

        private void OnYellowOnChanged(DependencyPropertyChangedEventArgs args)
        {
            if (YellowOn)
            {
                this.YellowLight.Visibility = Visibility.Visible;
            }
            else
            {
                this.YellowLight.Visibility = Visibility.Hidden;
            }
            if (YellowOnChanged != null)
            {
                YellowOnChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region GreenLevel

        /// <summary>
        /// Defaults to 0.5. The value is copied unchanged, with no clamping, to GreenLight.Opacity.
        /// The on flag and the level act independently, so a light can be Visible at opacity 0.
        /// </summary>
        public double GreenLevel
        {
            get { return (double)GetValue(GreenLevelProperty); }
            set { SetValue(GreenLevelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for GreenLevel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GreenLevelProperty =
            DependencyProperty.Register("GreenLevel", typeof(double), typeof(VisualImageIndicator), new PropertyMetadata(0.5,
                new PropertyChangedCallback(OnGreenLevelChanged)));

        public event DependencyPropertyChangedEventHandler GreenLevelChanged;

        private static void OnGreenLevelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnGreenLevelChanged(args);
        }

        private void OnGreenLevelChanged(DependencyPropertyChangedEventArgs args)
        {
            this.GreenLight.Opacity = GreenLevel;
            if (GreenLevelChanged != null)
            {
                GreenLevelChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region RedLevel

        /// <summary>
        /// Same as GreenLevel, applied to RedLight.Opacity.
        /// </summary>
        public double RedLevel
        {
            get { return (double)GetValue(RedLevelProperty); }
            set { SetValue(RedLevelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for RedLevel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RedLevelProperty =
            DependencyProperty.Register("RedLevel", typeof(double), typeof(VisualImageIndicator), new PropertyMetadata(0.5,
                new PropertyChangedCallback(OnRedLevelChanged)));

        public event DependencyPropertyChangedEventHandler RedLevelChanged;

        private static void OnRedLevelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnRedLevelChanged(args);
        }

        private void OnRedLevelChanged(DependencyPropertyChangedEventArgs args)
        {
            this.RedLight.Opacity = RedLevel;
            if (RedLevelChanged != null)
            {
                RedLevelChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region BlueLevel

        /// <summary>
        /// Same as GreenLevel, applied to BlueLight.Opacity.
        /// </summary>
        public double BlueLevel
        {
            get { return (double)GetValue(BlueLevelProperty); }
            set { SetValue(BlueLevelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BlueLevel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BlueLevelProperty =
            DependencyProperty.Register("BlueLevel", typeof(double), typeof(VisualImageIndicator), new PropertyMetadata(0.5,
                new PropertyChangedCallback(OnBlueLevelChanged)));

        public event DependencyPropertyChangedEventHandler BlueLevelChanged;

        private static void OnBlueLevelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnBlueLevelChanged(args);
        }

        private void OnBlueLevelChanged(DependencyPropertyChangedEventArgs args)
        {
            this.BlueLight.Opacity = BlueLevel;
            if (BlueLevelChanged != null)
            {
                BlueLevelChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region YellowLevel

        /// <summary>
        /// Same as GreenLevel, applied to YellowLight.Opacity.
        /// </summary>
        public double YellowLevel
        {
            get { return (double)GetValue(YellowLevelProperty); }
            set { SetValue(YellowLevelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for YellowLevel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YellowLevelProperty =
            DependencyProperty.Register("YellowLevel", typeof(double), typeof(VisualImageIndicator), new PropertyMetadata(0.5,
                new PropertyChangedCallback(OnYellowLevelChanged)));

        public event DependencyPropertyChangedEventHandler YellowLevelChanged;

        private static void OnYellowLevelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnYellowLevelChanged(args);
        }

        private void OnYellowLevelChanged(DependencyPropertyChangedEventArgs args)
        {
            this.YellowLight.Opacity = YellowLevel;
            if (YellowLevelChanged != null)
            {
                YellowLevelChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

        #region True/FalseMode

        /// <summary>
        /// Color used when Status is true. The default (0,255,0) has one channel above 128, so
        /// DisplayTrueFalseMode maps it to GreenLevel 1.0 with RedLevel and BlueLevel 0, and yellow
        /// off.
        /// </summary>
        public Color TrueColor
        {
            get { return (Color)GetValue(TrueColorProperty); }
            set { SetValue(TrueColorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TrueColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TrueColorProperty =
            DependencyProperty.Register("TrueColor", typeof(Color), typeof(VisualImageIndicator), new PropertyMetadata(Color.FromRgb(0, 255, 0),
                new PropertyChangedCallback(OnTrueColorChanged)));

        public event DependencyPropertyChangedEventHandler TrueColorChanged;

        private static void OnTrueColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnTrueColorChanged(args);
        }

        private void OnTrueColorChanged(DependencyPropertyChangedEventArgs args)
        {
            // Redraws only while TrueFalseMode is on. Otherwise the new color is just stored and
            // takes effect at the next Status change.
            if (TrueFalseMode)
            {
                DisplayTrueFalseMode();
            }
            if (TrueColorChanged != null)
            {
                TrueColorChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        /// <summary>
        /// Color used when Status is false. Trace of the default (180,0,0): R is not above 200, so
        /// yellow goes off; only R exceeds 128, giving a count of 1; so RedLevel is 180/255 ≈
        /// 0.706, while GreenLevel and BlueLevel are 0.
        /// </summary>
        public Color FalseColor
        {
            get { return (Color)GetValue(FalseColorProperty); }
            set { SetValue(FalseColorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FalseColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FalseColorProperty =
            DependencyProperty.Register("FalseColor", typeof(Color), typeof(VisualImageIndicator), new PropertyMetadata(Color.FromRgb(180, 0, 0),
                new PropertyChangedCallback(OnFalseColorChanged)));

        public event DependencyPropertyChangedEventHandler FalseColorChanged;

        private static void OnFalseColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnFalseColorChanged(args);
        }

        private void OnFalseColorChanged(DependencyPropertyChangedEventArgs args)
        {
            if (TrueFalseMode)
            {
                DisplayTrueFalseMode();
            }
            if (FalseColorChanged != null)
            {
                FalseColorChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        /// <summary>
        /// Selects TrueColor when true and FalseColor when false. It defaults to false.
        /// </summary>
        public bool Status
        {
            get { return (bool)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Status.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(bool), typeof(VisualImageIndicator), new PropertyMetadata(false,
                new PropertyChangedCallback(OnStatusChanged)));

        public event DependencyPropertyChangedEventHandler StatusChanged;

        private static void OnStatusChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnStatusChanged(args);
        }

        private void OnStatusChanged(DependencyPropertyChangedEventArgs args)
        {
            // Unlike the two color callbacks, this redraws without checking TrueFalseMode. A
            // Status change therefore rewrites all eight on and level properties even when the
            // mode is off.
            DisplayTrueFalseMode();
            if (StatusChanged != null)
            {
                StatusChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        /// <summary>
        /// Maps the selected color onto the four lights by setting their on and level properties.
        /// Each of those property changes runs its own callback, which updates the light element
        /// and raises that property's event, so one call can raise several events in turn.
        /// </summary>
        private void DisplayTrueFalseMode()
        {
            Color displayColor;
            if (Status)
            {
                displayColor = TrueColor;
            }
            else
            {
                displayColor = FalseColor;
            }
            // Yellow comes on only for a yellowish color: R and G both above 200, and B below 100.
            // The level is the integer average of R and G over 255. For (255,230,0), (255+230)/2
            // truncates to 242, and 242/255 ≈ 0.949.
            if (displayColor.R > 200
                && displayColor.G > 200
                && displayColor.B < 100)
            {
                YellowOn = true;
                YellowLevel = 1.0 / 255.0 * ((displayColor.R + displayColor.G) / 2);
            }
            else
            {
                YellowOn = false;
            }
            // The three primaries are forced on. Their visibility changes here only if something
            // had earlier set one of them to false.
            RedOn = true;
            BlueOn = true;
            GreenOn = true;
            /*
             * Count how many colors are to be 'on'.  If two are half on,
             * the color is mixed.
             */
            Int32 colorCount = 0;
            if (displayColor.R > 128)
            {
                colorCount++;
            }
            if (displayColor.G > 128)
            {
                colorCount++;
            }
            if (displayColor.B > 128)
            {
                colorCount++;
            }
            // With two or more channels above 128, each level is divided by 512 instead of 255,
            // which halves it. For (255,255,0): the count is 2, Red and Green become 255/512 ≈
            // 0.498, Blue becomes 0, and YellowLevel stays at the 1.0 set by the earlier yellow
            // test.
            if (colorCount > 1)
            {
                RedLevel = 1.0 / 512.0 * (displayColor.R);
                GreenLevel = 1.0 / 512.0 * (displayColor.G);
                BlueLevel = 1.0 / 512.0 * (displayColor.B);
            }
            else
            {
                // A single dominant channel maps at full scale. (0,255,0) gives GreenLevel 1.0. A
                // channel at exactly 128 is not counted, so (128,128,0) takes this branch with
                // both levels ≈ 0.502.
                RedLevel = 1.0 / 255.0 * (displayColor.R);
                GreenLevel = 1.0 / 255.0 * (displayColor.G);
                BlueLevel = 1.0 / 255.0 * (displayColor.B);
            }
            // When all three channels exceed 128, yellow is turned on whatever the earlier test
            // decided, at half the averaged red and green level. White (255,255,255) fails the
            // first yellow test because B is not below 100, but ends here with YellowLevel 255/512
            // ≈ 0.498, the same as each primary.
            if (colorCount > 2)
            {
                YellowOn = true;
                YellowLevel = 1.0 / 512.0 * ((displayColor.R + displayColor.G) / 2);
            }
        }

        /// <summary>
        /// When true (the default), changes to TrueColor or FalseColor redraw the lights at once.
        /// Status changes redraw the lights in either mode.
        /// </summary>
        public bool TrueFalseMode
        {
            get { return (bool)GetValue(TrueFalseModeProperty); }
            set { SetValue(TrueFalseModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TrueFalseMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TrueFalseModeProperty =
            DependencyProperty.Register("TrueFalseMode", typeof(bool), typeof(VisualImageIndicator), new PropertyMetadata(true,
                new PropertyChangedCallback(OnTrueFalseModeChanged)));

        public event DependencyPropertyChangedEventHandler TrueFalseModeChanged;

        private static void OnTrueFalseModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as VisualImageIndicator).OnTrueFalseModeChanged(args);
        }

        private void OnTrueFalseModeChanged(DependencyPropertyChangedEventArgs args)
        {
            // Changing the mode only notifies subscribers and does not call DisplayTrueFalseMode.
            // The lights next change when Status changes or, while the mode is on, when a color
            // changes.
            if (TrueFalseModeChanged != null)
            {
                TrueFalseModeChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }

        #endregion

    }

    /// <summary>
    /// Interaction logic for YellowVectorLed.xaml
    /// </summary>
    public partial class YellowVectorLed : UserControl
    {
        public YellowVectorLed()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false and has no change callback, so nothing in this class reacts when it
        /// changes.
        /// </summary>
        public bool IsLEDOn
        {
            get { return (bool)GetValue(IsLEDOnProperty); }
            set { SetValue(IsLEDOnProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsLEDOn.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsLEDOnProperty =
            DependencyProperty.Register("IsLEDOn", typeof(bool), typeof(YellowVectorLed), new PropertyMetadata(false));

    }

    #region Valve

    public partial class Valve : UserControl
    {
        public static readonly RoutedEvent IsActiveChangeEvent;

        public static readonly RoutedEvent IsWarningChangeEvent;

        public static readonly RoutedEvent IsFaultedChangeEvent;

        /// <summary>
        /// The constructor does not call UpdateDisplay, and the three flags start at their default
        /// of false without firing callbacks. So the bulbs keep the visibility they were created
        /// with until a flag actually changes value.
        /// </summary>
        public Valve()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks one bulb by fixed priority: faulted shows red, then warning shows yellow, then
        /// active shows green, and otherwise none is shown. It reads all three flags on every call,
        /// so the result does not depend on which flag changed. For example, with IsActive and
        /// IsWarning both true, only yellow shows. Clearing IsWarning then reveals green.
        /// </summary>
        public void UpdateDisplay()
        {
            if (IsFaulted == true)
            {
                LightBulbGreen.Visibility = Visibility.Hidden;
                LightBulbYellow.Visibility = Visibility.Hidden;
                LightBulbRed.Visibility = Visibility.Visible;
            }
            else if (IsWarning == true)
            {
                LightBulbGreen.Visibility = Visibility.Hidden;
                LightBulbRed.Visibility = Visibility.Hidden;
                LightBulbYellow.Visibility = Visibility.Visible;
            }
            else if (IsActive == true)
            {
                LightBulbYellow.Visibility = Visibility.Hidden;
                LightBulbRed.Visibility = Visibility.Hidden;
                LightBulbGreen.Visibility = Visibility.Visible;
            }
            else
            {
                LightBulbYellow.Visibility = Visibility.Hidden;
                LightBulbRed.Visibility = Visibility.Hidden;
                LightBulbGreen.Visibility = Visibility.Hidden;
            }
        }

        #region IsActive

        /// <summary>
        /// Each of the three flag properties defaults to false, and its callback simply reruns
        /// UpdateDisplay.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(Valve),
            new PropertyMetadata(false, OnIsActiveChanged));

        private static void OnIsActiveChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            (obj as Valve).OnIsActiveChanged(args);
        }

        private void OnIsActiveChanged(DependencyPropertyChangedEventArgs args)
        {
            UpdateDisplay();
        }

        public bool IsActive
        {
            // Convert.ToBoolean turns the boxed value returned by GetValue back into a bool.
            get { return Convert.ToBoolean(GetValue(IsActiveProperty)); }
            set { SetValue(IsActiveProperty, value); }
        }

        #endregion

        #region IsWarning

        /// <summary>
        /// Takes priority over IsActive in UpdateDisplay, but yields to IsFaulted.
        /// </summary>
        public static readonly DependencyProperty IsWarningProperty =
            DependencyProperty.Register("IsWarning", typeof(bool), typeof(Valve),
            new PropertyMetadata(false, OnIsWarningChanged));

        private static void OnIsWarningChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            (obj as Valve).OnIsWarningChanged(args);
        }

        private void OnIsWarningChanged(DependencyPropertyChangedEventArgs args)
        {
            UpdateDisplay();
        }

        public bool IsWarning
        {
            get { return Convert.ToBoolean(GetValue(IsWarningProperty)); }
            set { SetValue(IsWarningProperty, value); }
        }

        #endregion

        #region IsFaulted

        /// <summary>
        /// Highest priority in UpdateDisplay: while true, only the red bulb is shown, whatever the
        /// other two flags hold.
        /// </summary>
        public static readonly DependencyProperty IsFaultedProperty =
            DependencyProperty.Register("IsFaulted", typeof(bool), typeof(Valve),
            new PropertyMetadata(false, OnIsFaultedChanged));

        private static void OnIsFaultedChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            (obj as Valve).OnIsFaultedChanged(args);
        }

        private void OnIsFaultedChanged(DependencyPropertyChangedEventArgs args)
        {
            UpdateDisplay();
        }

        public bool IsFaulted
        {
            get { return Convert.ToBoolean(GetValue(IsFaultedProperty)); }
            set { SetValue(IsFaultedProperty, value); }
        }

        #endregion
    }

    #endregion
}
