/*
 * Declares the StatusIcons states and a user control that holds one of them in the StatusIcon
 * dependency property. Because it is a dependency property, the state can be bound, styled or
 * animated from XAML. It defaults to None. The constructor only loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// Values run from None as 0 to Error as 5 in declaration order.
    /// </summary>
    public enum StatusIcons
    {
        None,
        Pending,
        Active,
        Complete,
        Warning,
        Error
    }

    /// <summary>
    /// StatusIndicator.xaml の相互作用ロジック
    /// </summary>
    public partial class StatusIndicator : UserControl
    {
        // Using a DependencyProperty as the backing store for StatusIcon.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StatusIconProperty = DependencyProperty.Register("StatusIcon", typeof(StatusIcons), typeof(StatusIndicator),
                                                                                                            new PropertyMetadata(StatusIcons.None));

        public StatusIndicator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A CLR wrapper over StatusIconProperty; reads and writes go through the dependency
        /// property system.
        /// </summary>
        public StatusIcons StatusIcon
        {
            get { return (StatusIcons)GetValue(StatusIconProperty); }
            set { SetValue(StatusIconProperty, value); }
        }
    }
}
