/*
 * Code-behind for a status indicator control. Its state is a boolean IsCommunicating plus a brush
 * and a text for each of the two states, all held as dependency properties. Nothing in this code
 * chooses between the pairs; it only stores the values so the control's markup and its callers can
 * bind and style them. The defaults are a red brush with "OFFLINE", a green brush with "LINK
 * ACTIVE", and IsCommunicating false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Belrador.Common.Views
{
    /// <summary>
    /// Interaction logic for CommunicationStatusView.xaml
    /// </summary>
    public partial class CommunicationStatusView : UserControl
    {
        #region Public constructor
        public CommunicationStatusView()
        {
            InitializeComponent();
        }
        #endregion

        #region Dependency property declarations
        /// <summary>
        /// The default brush is RGB (255, 70, 70). The brush in the metadata is one object, created
        /// once when the type loads and shared as the default by every instance that sets no brush
        /// of its own. Changing that object in place would therefore change it for all of those
        /// controls.
        /// </summary>
        public static readonly DependencyProperty CommunicationFailColorProperty = DependencyProperty.Register("CommunicationFailColor",
                                                                                                               typeof(Brush),
                                                                                                               typeof(CommunicationStatusView),
                                                                                                               new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 70, 70))));

        /// <summary>
        /// Default "OFFLINE"; any string, including an empty one, can replace it.
        /// </summary>
        public static readonly DependencyProperty CommunicationFailTextProperty = DependencyProperty.Register("CommunicationFailText",
                                                                                                               typeof(string),
                                                                                                               typeof(CommunicationStatusView),
                                                                                                               new PropertyMetadata("OFFLINE"));

        /// <summary>
        /// The default is RGB (70, 255, 70). Like the failure brush, it is a single instance shared
        /// as the default across all controls.
        /// </summary>
        public static readonly DependencyProperty CommunicationSuccessColorProperty = DependencyProperty.Register("CommunicationSuccessColor",
                                                                                                                   typeof(Brush),
                                                                                                                   typeof(CommunicationStatusView),
                                                                                                                   new PropertyMetadata(new SolidColorBrush(Color.FromRgb(70, 255, 70))));


        /// <summary>
        /// Default "LINK ACTIVE"; registered as "CommunicationSuccessText", the name bindings must
        /// use.
        /// </summary>
        public static readonly DependencyProperty CommunicationSuccessTextProperty = DependencyProperty.Register("CommunicationSuccessText",
                                                                                                                   typeof(string),
                                                                                                                   typeof(CommunicationStatusView),
                                                                                                                   new PropertyMetadata("LINK ACTIVE"));

        /// <summary>
        /// Starts false, so until something sets it the control is in its not-communicating state.
        /// </summary>
        public static readonly DependencyProperty IsCommunicatingProperty = DependencyProperty.Register("IsCommunicating",
                                                                                                        typeof(bool),
                                                                                                        typeof(CommunicationStatusView),
                                                                                                        new PropertyMetadata(false));
        #endregion

        #region Properties
        /// <summary>
        /// Typed as Brush rather than Color, so any brush, including gradients, can be supplied;
        /// the getter casts the stored value back to Brush.
        /// </summary>
        public Brush CommunicationFailColor
        {
            get { return (Brush)GetValue(CommunicationFailColorProperty); }
            set
            {
                SetValue(CommunicationFailColorProperty, value);
            }
        }

        public string CommunicationFailText
        {
            get { return (string)GetValue(CommunicationFailTextProperty); }
            set
            {
                SetValue(CommunicationFailTextProperty, value);
            }
        }

        public Brush CommunicationSuccessColor
        {
            get { return (Brush)GetValue(CommunicationSuccessColorProperty); }
            set
            {
                SetValue(CommunicationSuccessColorProperty, value);
            }
        }

        public string CommunicationSuccessText
        {
            get { return (string)GetValue(CommunicationSuccessTextProperty); }
            set
            {
                SetValue(CommunicationSuccessTextProperty, value);
            }
        }

        /// <summary>
        /// Values from bindings, styles or markup go straight to SetValue and bypass these setters,
        /// so logic added here would not run in those cases; a PropertyChangedCallback in the
        /// metadata would.
        /// </summary>
        public bool IsCommunicating
        {
            get { return (bool)GetValue(IsCommunicatingProperty); }
            set
            {
                SetValue(IsCommunicatingProperty, value);
            }
        }
        #endregion
    }
}
