/*
 * A titled container control: Title, InnerContent and a minimum width and height named for the
 * title row are dependency properties for its XAML to bind to, and the class itself holds no other
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Views.ContentBox
{
    /// <summary>
    /// Interaction logic for BelradorContentBox.xaml
    /// </summary>
    public partial class BelradorContentBox : UserControl
    {
        public BelradorContentBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// So Title reads the literal word Title until a caller sets its own.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(BelradorContentBox),
                                        new PropertyMetadata("Title"));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        /// <summary>
        /// Holds an element instance, not a template; a FrameworkElement can have only one parent,
        /// so each box needs its own element.
        /// </summary>
        public static readonly DependencyProperty InnerContentProperty =
            DependencyProperty.Register("InnerContent", typeof(FrameworkElement), typeof(BelradorContentBox),
                                        new UIPropertyMetadata(null));

        public FrameworkElement InnerContent
        {
            get { return (FrameworkElement)GetValue(InnerContentProperty); }
            set { SetValue(InnerContentProperty, value); }
        }


        /// <summary>
        /// The default must be written as 10.0: Register checks it against typeof(double), and an
        /// int 10 would throw when the type initializes.
        /// </summary>
        public static readonly DependencyProperty TitleRowMinWidthProperty =
            DependencyProperty.Register("TitleRowMinWidth", typeof(double), typeof(BelradorContentBox),
                                        new PropertyMetadata(10.0));

        public double TitleRowMinWidth
        {
            get { return (double)GetValue(TitleRowMinWidthProperty); }
            set { SetValue(TitleRowMinWidthProperty, value); }
        }


        /// <summary>
        /// Same double default as the width, 10.0.
        /// </summary>
        public static readonly DependencyProperty TitleRowMinHeightProperty =
            DependencyProperty.Register("TitleRowMinHeight", typeof(double), typeof(BelradorContentBox),
                                        new PropertyMetadata(10.0));

        public double TitleRowMinHeight
        {
            get { return (double)GetValue(TitleRowMinHeightProperty); }
            set { SetValue(TitleRowMinHeightProperty, value); }
        }
    }
}
