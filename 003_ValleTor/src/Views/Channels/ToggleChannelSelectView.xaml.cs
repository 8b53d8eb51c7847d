/*
 * Exposes six numbered channel slots, each made of a title string and a checked flag, all
 * registered as dependency properties so a parent view or view model can bind them. Every property
 * follows one pattern: a static PropertyChangedCallback in its metadata casts the sender to this
 * view and passes the change arguments to an instance method of the same name. Titles start as
 * empty strings and flags start as false. The constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValleTor.Views.Channels
{
    /// <summary>
    /// Interaction logic for ToggleChannelSelectView.xaml
    /// </summary>

    public partial class ToggleChannelSelectView : UserControl
    {
        #region Dependency Properties

        #region Dependency Property Channel1Title
        //
        // field for Channel1Title Dependency Property
        // ie, Channel1TitleProperty
        public static readonly DependencyProperty Channel1TitleProperty = DependencyProperty.Register(
            "Channel1Title", typeof(string), typeof(ToggleChannelSelectView), 
            new PropertyMetadata(
                string.Empty, 
                new PropertyChangedCallback(OnChannel1TitleChanged))
        );

        /// <summary>
        /// Wrapper that only calls GetValue and SetValue. Bindings, styles and animations talk to
        /// Channel1TitleProperty directly, so any logic added to this getter or setter would be
        /// skipped for them.
        /// </summary>
        public string Channel1Title
        {
            get { return (string)GetValue(Channel1TitleProperty); }
            set { this.SetValue(Channel1TitleProperty,  value); }
        }

        /// <summary>
        /// WPF calls this static method when the effective value of Channel1Title changes, for
        /// example from empty to "Temp". Assigning the value it already holds does not raise it.
        /// </summary>
        private static void OnChannel1TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The as cast yields null instead of throwing if the sender is not this view type, and
            // the null check then drops the call.
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnChannel1TitleChanged(args);
        }

        /// <summary>
        /// Per-instance hook, reached only through the static callback above. Its args carry
        /// OldValue and NewValue as object, so they need a cast to string before use.
        /// </summary>
        private void OnChannel1TitleChanged(DependencyPropertyChangedEventArgs args)
        {
            
        }
        #endregion

        #region Dependency Property IsChannel1Checked
        //
        // field for IsChannel1Checked Dependency Property
        // ie, IsChannel1CheckedProperty
        public static readonly DependencyProperty IsChannel1CheckedProperty = DependencyProperty.Register(
            "IsChannel1Checked", typeof(bool), typeof(ToggleChannelSelectView),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnIsChannel1CheckedChanged))
        );

        /// <summary>
        /// Defaults to false, so all six flags start unchecked. SetValue stores the bool boxed, and
        /// the cast in the getter unboxes it.
        /// </summary>
        public bool IsChannel1Checked
        {
            get { return (bool)GetValue(IsChannel1CheckedProperty); }
            set { SetValue(IsChannel1CheckedProperty, value); }
        }

        /// <summary>
        /// Raised only on a real change of IsChannel1Checked, such as false to true from a bound
        /// toggle. It forwards to the instance overload below.
        /// </summary>
        private static void OnIsChannel1CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnIsChannel1CheckedChanged(args);
        }

        /// <summary>
        /// Instance hook for channel 1's flag. args.NewValue holds the new bool boxed as object.
        /// </summary>
        private void OnIsChannel1CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion

        #region Dependency Property Channel2Title
        //
        // field for Channel2Title Dependency Property
        // ie, Channel2TitleProperty
        public static readonly DependencyProperty Channel2TitleProperty = DependencyProperty.Register(
            "Channel2Title", typeof(string), typeof(ToggleChannelSelectView), 
            new PropertyMetadata(
                string.Empty, 
                new PropertyChangedCallback(OnChannel2TitleChanged))
        );

        /// <summary>
        /// Same wrapper shape as channel 1. Code in the getter or setter runs only for direct CLR
        /// access, never for bindings.
        /// </summary>
        public string Channel2Title
        {
            get { return (string)GetValue(Channel2TitleProperty); }
            set { this.SetValue(Channel2TitleProperty,  value); }
        }

        /// <summary>
        /// Static entry for Channel2Title changes. WPF passes the owning view as obj, and the
        /// method routes the change to that instance.
        /// </summary>
        private static void OnChannel2TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A sender of another type gives null here and the change is ignored rather than
            // raising an exception.
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnChannel2TitleChanged(args);
        }

        /// <summary>
        /// Receives the old and new channel 2 titles via args. It runs after the new value is
        /// already stored.
        /// </summary>
        private void OnChannel2TitleChanged(DependencyPropertyChangedEventArgs args)
        {
            
        }
        #endregion

        #region Dependency Property IsChannel2Checked
        //
        // field for IsChannel2Checked Dependency Property
        // ie, IsChannel2CheckedProperty
        public static readonly DependencyProperty IsChannel2CheckedProperty = DependencyProperty.Register(
            "IsChannel2Checked", typeof(bool), typeof(ToggleChannelSelectView),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnIsChannel2CheckedChanged))
        );

        /// <summary>
        /// Flag for channel 2. It reads false until set, since the metadata default is false.
        /// </summary>
        public bool IsChannel2Checked
        {
            get { return (bool)GetValue(IsChannel2CheckedProperty); }
            set { SetValue(IsChannel2CheckedProperty, value); }
        }

        /// <summary>
        /// Fires when IsChannel2Checked flips, for example true to false. A repeated assignment of
        /// the same bool does not reach it.
        /// </summary>
        private static void OnIsChannel2CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnIsChannel2CheckedChanged(args);
        }

        /// <summary>
        /// Instance side of channel 2's flag callback. args.OldValue and args.NewValue are the
        /// boxed previous and current bools.
        /// </summary>
        private void OnIsChannel2CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion

        #region Dependency Property Channel3Title
        //
        // field for Channel3Title Dependency Property
        // ie, Channel3TitleProperty
        public static readonly DependencyProperty Channel3TitleProperty = DependencyProperty.Register(
            "Channel3Title", typeof(string), typeof(ToggleChannelSelectView), 
            new PropertyMetadata(
                string.Empty, 
                new PropertyChangedCallback(OnChannel3TitleChanged))
        );

        /// <summary>
        /// Channel 3 title wrapper. The stored value is whatever was last set or bound, starting
        /// from an empty string.
        /// </summary>
        public string Channel3Title
        {
            get { return (string)GetValue(Channel3TitleProperty); }
            set { this.SetValue(Channel3TitleProperty,  value); }
        }

        /// <summary>
        /// Forwards Channel3Title changes to the instance method on the view that owns the value.
        /// </summary>
        private static void OnChannel3TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnChannel3TitleChanged(args);
        }

        /// <summary>
        /// Channel 3 title hook. When it runs, GetValue already returns the new title.
        /// </summary>
        private void OnChannel3TitleChanged(DependencyPropertyChangedEventArgs args)
        {
            
        }
        #endregion

        #region Dependency Property IsChannel3Checked
        //
        // field for IsChannel3Checked Dependency Property
        // ie, IsChannel3CheckedProperty
        public static readonly DependencyProperty IsChannel3CheckedProperty = DependencyProperty.Register(
            "IsChannel3Checked", typeof(bool), typeof(ToggleChannelSelectView),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnIsChannel3CheckedChanged))
        );

        /// <summary>
        /// Channel 3 flag wrapper. Like the others, it is independent: checking one channel does
        /// not clear any other, since no callback touches a second property.
        /// </summary>
        public bool IsChannel3Checked
        {
            get { return (bool)GetValue(IsChannel3CheckedProperty); }
            set { SetValue(IsChannel3CheckedProperty, value); }
        }

        /// <summary>
        /// Called by WPF on each change of IsChannel3Checked, then hands args to the instance
        /// overload.
        /// </summary>
        private static void OnIsChannel3CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnIsChannel3CheckedChanged(args);
        }

        /// <summary>
        /// Instance hook for channel 3's flag, receiving the boxed old and new values.
        /// </summary>
        private void OnIsChannel3CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion

        #region Dependency Property Channel4Title
        //
        // field for Channel4Title Dependency Property
        // ie, Channel4TitleProperty
        public static readonly DependencyProperty Channel4TitleProperty = DependencyProperty.Register(
            "Channel4Title", typeof(string), typeof(ToggleChannelSelectView), 
            new PropertyMetadata(
                string.Empty, 
                new PropertyChangedCallback(OnChannel4TitleChanged))
        );

        /// <summary>
        /// Channel 4 title wrapper over GetValue and SetValue. Assigning null is accepted, because
        /// the property type is string.
        /// </summary>
        public string Channel4Title
        {
            get { return (string)GetValue(Channel4TitleProperty); }
            set { this.SetValue(Channel4TitleProperty,  value); }
        }

        /// <summary>
        /// Static change entry for Channel4Title. It is shared by every view instance, so it must
        /// use obj rather than any instance field.
        /// </summary>
        private static void OnChannel4TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnChannel4TitleChanged(args);
        }

        /// <summary>
        /// Channel 4 title hook, reached only through the static forwarder.
        /// </summary>
        private void OnChannel4TitleChanged(DependencyPropertyChangedEventArgs args)
        {
            
        }
        #endregion

        #region Dependency Property IsChannel4Checked
        //
        // field for IsChannel4Checked Dependency Property
        // ie, IsChannel4CheckedProperty
        public static readonly DependencyProperty IsChannel4CheckedProperty = DependencyProperty.Register(
            "IsChannel4Checked", typeof(bool), typeof(ToggleChannelSelectView),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnIsChannel4CheckedChanged))
        );

        /// <summary>
        /// Channel 4 flag. Its default of false comes from metadata, so it applies before the
        /// constructor runs.
        /// </summary>
        public bool IsChannel4Checked
        {
            get { return (bool)GetValue(IsChannel4CheckedProperty); }
            set { SetValue(IsChannel4CheckedProperty, value); }
        }

        /// <summary>
        /// Forwards IsChannel4Checked changes to the owning view's instance method.
        /// </summary>
        private static void OnIsChannel4CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnIsChannel4CheckedChanged(args);
        }

        /// <summary>
        /// Instance hook for channel 4's flag.
        /// </summary>
        private void OnIsChannel4CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion

        #region Dependency Property Channel5Title
        //
        // field for Channel5Title Dependency Property
        // ie, Channel5TitleProperty
        public static readonly DependencyProperty Channel5TitleProperty = DependencyProperty.Register(
            "Channel5Title", typeof(string), typeof(ToggleChannelSelectView), 
            new PropertyMetadata(
                string.Empty, 
                new PropertyChangedCallback(OnChannel5TitleChanged))
        );

        /// <summary>
        /// Channel 5 title wrapper, following the same register, wrap and forward pattern as the
        /// other five slots.
        /// </summary>
        public string Channel5Title
        {
            get { return (string)GetValue(Channel5TitleProperty); }
            set { this.SetValue(Channel5TitleProperty,  value); }
        }

        /// <summary>
        /// Static callback for Channel5Title. It is invoked only on an actual value change.
        /// </summary>
        private static void OnChannel5TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnChannel5TitleChanged(args);
        }

        /// <summary>
        /// Channel 5 title hook, receiving old and new titles in args.
        /// </summary>
        private void OnChannel5TitleChanged(DependencyPropertyChangedEventArgs args)
        {
            
        }
        #endregion

        #region Dependency Property IsChannel5Checked
        //
        // field for IsChannel5Checked Dependency Property
        // ie, IsChannel5CheckedProperty
        public static readonly DependencyProperty IsChannel5CheckedProperty = DependencyProperty.Register(
            "IsChannel5Checked", typeof(bool), typeof(ToggleChannelSelectView),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnIsChannel5CheckedChanged))
        );

        /// <summary>
        /// Channel 5 flag wrapper, starting false.
        /// </summary>
        public bool IsChannel5Checked
        {
            get { return (bool)GetValue(IsChannel5CheckedProperty); }
            set { SetValue(IsChannel5CheckedProperty, value); }
        }

        /// <summary>
        /// Routes IsChannel5Checked changes to the instance method on obj when obj is this view
        /// type.
        /// </summary>
        private static void OnIsChannel5CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnIsChannel5CheckedChanged(args);
        }

        /// <summary>
        /// Instance hook for channel 5's flag.
        /// </summary>
        private void OnIsChannel5CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion

        #region Dependency Property Channel6Title
        //
        // field for Channel6Title Dependency Property
        // ie, Channel6TitleProperty
        public static readonly DependencyProperty Channel6TitleProperty = DependencyProperty.Register(
            "Channel6Title", typeof(string), typeof(ToggleChannelSelectView), 
            new PropertyMetadata(
                string.Empty, 
                new PropertyChangedCallback(OnChannel6TitleChanged))
        );

        /// <summary>
        /// Channel 6 title wrapper, the last of the six slots. No seventh slot exists, so a larger
        /// channel count would need another property group.
        /// </summary>
        public string Channel6Title
        {
            get { return (string)GetValue(Channel6TitleProperty); }
            set { this.SetValue(Channel6TitleProperty,  value); }
        }

        /// <summary>
        /// Static entry for Channel6Title changes, cast and forwarded like the others.
        /// </summary>
        private static void OnChannel6TitleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnChannel6TitleChanged(args);
        }

        /// <summary>
        /// Channel 6 title hook.
        /// </summary>
        private void OnChannel6TitleChanged(DependencyPropertyChangedEventArgs args)
        {
            
        }
        #endregion

        #region Dependency Property IsChannel6Checked
        //
        // field for IsChannel6Checked Dependency Property
        // ie, IsChannel6CheckedProperty
        public static readonly DependencyProperty IsChannel6CheckedProperty = DependencyProperty.Register(
            "IsChannel6Checked", typeof(bool), typeof(ToggleChannelSelectView),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(OnIsChannel6CheckedChanged))
        );

        /// <summary>
        /// Channel 6 flag wrapper, defaulting to false.
        /// </summary>
        public bool IsChannel6Checked
        {
            get { return (bool)GetValue(IsChannel6CheckedProperty); }
            set { SetValue(IsChannel6CheckedProperty, value); }
        }

        /// <summary>
        /// Forwards IsChannel6Checked changes to the owning view.
        /// </summary>
        private static void OnIsChannel6CheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var o = obj as ToggleChannelSelectView;
            if (o != null) o.OnIsChannel6CheckedChanged(args);
        }

        /// <summary>
        /// Instance hook for channel 6's flag, the last of the twelve property handlers.
        /// </summary>
        private void OnIsChannel6CheckedChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion
        #endregion

        /// <summary>
        /// Only loads the XAML. Every property default above already comes from registered
        /// metadata.
        /// </summary>
        public ToggleChannelSelectView()
        {
            InitializeComponent();
        }
    }
}
