/*
 * Defines a user control offering six channels, each with a string title (default empty) and a
 * checked flag (default false), stored as WPF dependency properties so XAML can bind them. Every
 * property registers a static change callback that casts the sender back to this control and calls
 * a same-named instance handler. Those handlers have empty bodies, so a change has no effect
 * beyond the stored value and whatever the XAML binds to it. The six channel regions repeat one
 * pattern, so another channel needs its own title and checked pair, both registrations and both
 * callback pairs.
 */
using System.Windows;
using System.Windows.Controls;


namespace ValleTor.Views.Channels
{
    /// <summary>
    /// Interaction logic for RadioChannelSelectView.xaml
    /// </summary>
    public partial class RadioChannelSelectView : UserControl
    {
        public RadioChannelSelectView()
        {
            // Loads the control's XAML. The dependency properties are static and registered before
            // any instance exists, so their defaults apply from the start.
            InitializeComponent();
        }

        #region - Channel 1 -

        /// <summary>
        /// The CLR wrapper only calls GetValue and SetValue. WPF bindings and styles set the value
        /// through the registered property directly, so logic added to this setter would be
        /// skipped; it belongs in the change callback instead.
        /// </summary>
        public string Channel1Title
        {
            get { return (string)GetValue(Channel1TitleProperty); }
            set { SetValue(Channel1TitleProperty, value); }
        }
        /// <summary>
        /// The registered name must match the wrapper name Channel1Title for XAML to resolve it.
        /// The default is string.Empty, so an unset title reads as empty, not null.
        /// </summary>
        public static readonly DependencyProperty Channel1TitleProperty =
            DependencyProperty.Register("Channel1Title", typeof(string), typeof(RadioChannelSelectView),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnChannel1TitleChanged)));
        /// <summary>
        /// The property is registered with this control as owner, so obj is this control and the as
        /// cast yields it. The call then hands off to the instance overload.
        /// </summary>
        private static void OnChannel1TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnChannel1TitleChanged(args);
        }
        /// <summary>
        /// Empty body: a title change is only stored.
        /// </summary>
        private void OnChannel1TitleChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        /// <summary>
        /// The metadata default is false, so every channel starts unchecked.
        /// </summary>
        public bool IsChannel1Checked
        {
            get { return (bool)GetValue(IsChannel1CheckedProperty); }
            set { SetValue(IsChannel1CheckedProperty, value); }
        }
        /// <summary>
        /// The default metadata does not request two-way binding. A binding from a view model
        /// updates this value, but a change made in the control flows back only if the binding sets
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsChannel1CheckedProperty =
            DependencyProperty.Register("IsChannel1Checked", typeof(bool), typeof(RadioChannelSelectView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsChannel1CheckedChanged)));
        private static void OnIsChannel1CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnIsChannel1CheckedChanged(args);
        }
        /// <summary>
        /// Empty, so this code does not clear the other five flags when one is set.
        /// </summary>
        private void OnIsChannel1CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion - Channel 1 -


        #region - Channel 2 -


        /// <summary>
        /// Same pattern as Channel1Title; only the names differ.
        /// </summary>
        public string Channel2Title
        {
            get { return (string)GetValue(Channel2TitleProperty); }
            set { SetValue(Channel2TitleProperty, value); }
        }
        public static readonly DependencyProperty Channel2TitleProperty =
            DependencyProperty.Register("Channel2Title", typeof(string), typeof(RadioChannelSelectView),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnChannel2TitleChanged)));
        private static void OnChannel2TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnChannel2TitleChanged(args);
        }
        private void OnChannel2TitleChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        public bool IsChannel2Checked
        {
            get { return (bool)GetValue(IsChannel2CheckedProperty); }
            set { SetValue(IsChannel2CheckedProperty, value); }
        }
        /// <summary>
        /// Registered separately from channel 1's flag, so the two values are independent stores.
        /// </summary>
        public static readonly DependencyProperty IsChannel2CheckedProperty =
            DependencyProperty.Register("IsChannel2Checked", typeof(bool), typeof(RadioChannelSelectView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsChannel2CheckedChanged)));
        private static void OnIsChannel2CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnIsChannel2CheckedChanged(args);
        }
        private void OnIsChannel2CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        #endregion - Channel 2 -


        #region - Channel 3 -


        public string Channel3Title
        {
            get { return (string)GetValue(Channel3TitleProperty); }
            set { SetValue(Channel3TitleProperty, value); }
        }
        /// <summary>
        /// Registration runs once, in the static initializer. Registering the same name twice on
        /// this type throws ArgumentException, so a copied block needs its name string renamed.
        /// </summary>
        public static readonly DependencyProperty Channel3TitleProperty =
            DependencyProperty.Register("Channel3Title", typeof(string), typeof(RadioChannelSelectView),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnChannel3TitleChanged)));
        private static void OnChannel3TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnChannel3TitleChanged(args);
        }
        private void OnChannel3TitleChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        public bool IsChannel3Checked
        {
            get { return (bool)GetValue(IsChannel3CheckedProperty); }
            set { SetValue(IsChannel3CheckedProperty, value); }
        }
        /// <summary>
        /// When copying a channel block, the name string, the field and both callback names all
        /// need the new number; otherwise registration fails or dispatch reaches the wrong
        /// channel's handler.
        /// </summary>
        public static readonly DependencyProperty IsChannel3CheckedProperty =
            DependencyProperty.Register("IsChannel3Checked", typeof(bool), typeof(RadioChannelSelectView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsChannel3CheckedChanged)));
        private static void OnIsChannel3CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnIsChannel3CheckedChanged(args);
        }
        private void OnIsChannel3CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        #endregion - Channel 3 -


        #region - Channel 4 -


        public string Channel4Title
        {
            get { return (string)GetValue(Channel4TitleProperty); }
            set { SetValue(Channel4TitleProperty, value); }
        }
        public static readonly DependencyProperty Channel4TitleProperty =
            DependencyProperty.Register("Channel4Title", typeof(string), typeof(RadioChannelSelectView),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnChannel4TitleChanged)));
        private static void OnChannel4TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnChannel4TitleChanged(args);
        }
        private void OnChannel4TitleChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        /// <summary>
        /// Returns false until something sets it, because of the metadata default.
        /// </summary>
        public bool IsChannel4Checked
        {
            get { return (bool)GetValue(IsChannel4CheckedProperty); }
            set { SetValue(IsChannel4CheckedProperty, value); }
        }
        public static readonly DependencyProperty IsChannel4CheckedProperty =
            DependencyProperty.Register("IsChannel4Checked", typeof(bool), typeof(RadioChannelSelectView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsChannel4CheckedChanged)));
        private static void OnIsChannel4CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnIsChannel4CheckedChanged(args);
        }
        private void OnIsChannel4CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        #endregion - Channel 4 -


        #region - Channel5 -


        public string Channel5Title
        {
            get { return (string)GetValue(Channel5TitleProperty); }
            set { SetValue(Channel5TitleProperty, value); }
        }
        public static readonly DependencyProperty Channel5TitleProperty =
            DependencyProperty.Register("Channel5Title", typeof(string), typeof(RadioChannelSelectView),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnChannel5TitleChanged)));
        private static void OnChannel5TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnChannel5TitleChanged(args);
        }
        private void OnChannel5TitleChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        /// <summary>
        /// Like the other flags, it is set only from outside the control; nothing in this class
        /// writes it.
        /// </summary>
        public bool IsChannel5Checked
        {
            get { return (bool)GetValue(IsChannel5CheckedProperty); }
            set { SetValue(IsChannel5CheckedProperty, value); }
        }
        public static readonly DependencyProperty IsChannel5CheckedProperty =
            DependencyProperty.Register("IsChannel5Checked", typeof(bool), typeof(RadioChannelSelectView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsChannel5CheckedChanged)));
        private static void OnIsChannel5CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnIsChannel5CheckedChanged(args);
        }
        /// <summary>
        /// As with the other channels, a change triggers no action.
        /// </summary>
        private void OnIsChannel5CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        #endregion - Channel5 -


        #region - Channel 6 -

        /// <summary>
        /// The six channels are fixed members, not a collection, so a seventh means another
        /// hand-written pair of properties.
        /// </summary>
        public string Channel6Title
        {
            get { return (string)GetValue(Channel6TitleProperty); }
            set { SetValue(Channel6TitleProperty, value); }
        }
        public static readonly DependencyProperty Channel6TitleProperty =
            DependencyProperty.Register("Channel6Title", typeof(string), typeof(RadioChannelSelectView),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnChannel6TitleChanged)));
        private static void OnChannel6TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnChannel6TitleChanged(args);
        }
        private void OnChannel6TitleChanged(DependencyPropertyChangedEventArgs args)
        {
        }


        public bool IsChannel6Checked
        {
            get { return (bool)GetValue(IsChannel6CheckedProperty); }
            set { SetValue(IsChannel6CheckedProperty, value); }
        }
        /// <summary>
        /// The callback receives the old and new values in args, which the empty handler below
        /// ignores.
        /// </summary>
        public static readonly DependencyProperty IsChannel6CheckedProperty =
            DependencyProperty.Register("IsChannel6Checked", typeof(bool), typeof(RadioChannelSelectView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsChannel6CheckedChanged)));
        private static void OnIsChannel6CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as RadioChannelSelectView).OnIsChannel6CheckedChanged(args);
        }
        /// <summary>
        /// Empty. The static-to-instance dispatch gives per-instance code placed here access to
        /// this control's members.
        /// </summary>
        private void OnIsChannel6CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion - Channel 6 -
    }
}
