/*
 * Builds a framed panel in code, with a title bar and one content area, all sized and filled
 * through dependency properties. The constructor merges a style dictionary. Later, when the
 * framework raises Initialized, CreateControls builds a three-column, four-row grid and binds the
 * row heights, title text, title width and inner content back to this control's properties. It
 * then makes that grid the control's content. Callers therefore set Title and InnerContent rather
 * than Content, and the named styles must exist in the merged dictionary, because they are looked
 * up by key while the grid is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;

namespace Belrador.Common.Views.ContentBox
{
    /// <summary>
    /// Not partial: InitializeComponent and the element fields below are written in this class, not
    /// generated from markup.
    /// </summary>
    public class BelradorBox : UserControl
    {
        /// <summary>
        /// Both fields stay null until CreateControls runs from OnInitialized; they then point at
        /// the title text and the host for the inner content.
        /// </summary>
        internal TextBlock TextBlockTitle;
        internal ContentControl ContentControl1;
        /// <summary>
        /// Guards InitializeComponent, so a second call returns early instead of merging the style
        /// dictionary again.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Merging the styles here puts them in Resources before OnInitialized needs them for
        /// FindResource.
        /// </summary>
        public BelradorBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marks the content as loaded and brings in the styles CreateControls looks up by key; the
        /// visual tree is built later in OnInitialized.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Belrador.Common.Controls;component/src/Views/ContentBox/BelradorWindowStyles.xaml", UriKind.Relative) });
        }

        #region Private Methods
        /// <summary>
        /// Lays out three auto-width columns and four auto-height rows. Row 0 holds the title and
        /// row 2, column 1 holds the inner content. Rows 1 and 3 and columns 0 and 2 stay empty, so
        /// their minimum sizes act as gaps around the content. With every default at 10.0, the
        /// title row and each gap are at least 10 device-independent pixels, while the content cell
        /// sizes to its content.
        /// </summary>
        private void CreateControls()
        {
            // create rows and columns
            var gd1 = new Grid();
            TextBlockTitle = new TextBlock();
            ContentControl1 = new ContentControl();

            ColumnDefinition column1 = new ColumnDefinition();
            ColumnDefinition column2 = new ColumnDefinition();
            ColumnDefinition column3 = new ColumnDefinition();
            column1.Width = new GridLength(0,GridUnitType.Auto);
            column2.Width = new GridLength(0, GridUnitType.Auto);
            column3.Width = new GridLength(0, GridUnitType.Auto);

            // Column minimum widths are copied once from TitleRowMinWidth, not bound. Changing
            // TitleRowMinWidth after the grid is built does not resize the columns, and the one
            // value applies to all three.
            column1.MinWidth = TitleRowMinWidth;
            column2.MinWidth = TitleRowMinWidth;
            column3.MinWidth = TitleRowMinWidth;



            gd1.ColumnDefinitions.Add(column1);
            gd1.ColumnDefinitions.Add(column2);
            gd1.ColumnDefinitions.Add(column3);

            RowDefinition row1 = new RowDefinition();
            RowDefinition row2 = new RowDefinition();
            RowDefinition row3 = new RowDefinition();
            RowDefinition row4 = new RowDefinition();
            row1.Height = new GridLength(0, GridUnitType.Auto);
            row2.Height = new GridLength(0, GridUnitType.Auto);
            row3.Height = new GridLength(0, GridUnitType.Auto);
            row4.Height = new GridLength(0, GridUnitType.Auto);

            // These direct values are replaced a few lines down by bindings to the same
            // properties, so the rows follow later changes, unlike the columns.
            row1.MinHeight = TitleRowMinHeight;
            row2.MinHeight = Row1MinHeight;
            row3.MinHeight = Row2MinHeight;
            row4.MinHeight = Row3MinHeight;

            // Row1
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            // Each binding searches up from the grid for the nearest BelradorBox, which is this
            // control once the grid is its content.
            b.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b.Path = new PropertyPath("TitleRowMinHeight");
            row1.SetBinding(RowDefinition.MinHeightProperty, b);

            // Row2
            System.Windows.Data.Binding b1 = new System.Windows.Data.Binding();
            b1.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b1.Path = new PropertyPath("Row1MinHeight");
            row2.SetBinding(RowDefinition.MinHeightProperty, b1);

            // Row3
            System.Windows.Data.Binding b2 = new System.Windows.Data.Binding();
            b2.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b2.Path = new PropertyPath("Row2MinHeight");
            row3.SetBinding(RowDefinition.MinHeightProperty, b2);

            // Row4
            System.Windows.Data.Binding b3 = new System.Windows.Data.Binding();
            b3.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b3.Path = new PropertyPath("Row3MinHeight");
            row4.SetBinding(RowDefinition.MinHeightProperty, b3);

            // Rows are added in order, so indexes 0 to 3 match TitleRowMinHeight, Row1MinHeight,
            // Row2MinHeight and Row3MinHeight in turn.
            gd1.RowDefinitions.Add(row1);
            gd1.RowDefinitions.Add(row2);
            gd1.RowDefinitions.Add(row3);
            gd1.RowDefinitions.Add(row4);

            // add the 3 rectangles: background1, background2, foreground
            var background1 = new Border();

            // FindResource throws if the key cannot be found, so the merged dictionary must define
            // BelradorWindowBorder; the as cast yields null if the resource found is not a Style.
            background1.Style = this.FindResource("BelradorWindowBorder") as Style;

            // Spanning all three columns and four rows makes this border the frame behind the
            // whole box.
            Grid.SetColumn(background1, 0);
            Grid.SetColumnSpan(background1, 3);
            Grid.SetRow(background1, 0);
            Grid.SetRowSpan(background1, 4);

            var background2 = new Border();

            // Same lookup rule: BelradorWindowTitleBarBorder must be resolvable from this
            // control's resources or the build throws.
            background2.Style = this.FindResource("BelradorWindowTitleBarBorder") as Style;

            // This border covers only row 0 across all columns, forming the title bar band over
            // the outer frame.
            Grid.SetColumn(background2, 0);
            Grid.SetColumnSpan(background2, 3);
            Grid.SetRow(background2, 0);

            System.Windows.Data.Binding b4 = new System.Windows.Data.Binding();
            b4.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b4.Path = new PropertyPath("Title");
            // The title text follows Title through the binding, so later changes to Title update
            // it; the default is the literal "Title".
            TextBlockTitle.SetBinding(TextBlock.TextProperty, b4);

            System.Windows.Data.Binding b5 = new System.Windows.Data.Binding();
            b5.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b5.Path = new PropertyPath("TitleMaxWidth");
            // MaxWidth comes from TitleMaxWidth, default 2000.0, which limits how wide a long
            // title can push the auto-sized columns it spans.
            TextBlockTitle.SetBinding(FrameworkElement.MaxWidthProperty, b5);
            // The style is applied here, but the Margin and Padding set next are local values and
            // take precedence over any the style sets.
            TextBlockTitle.Style = this.FindResource("BelradorWindowTitleBar") as Style;

            TextBlockTitle.Margin = new Thickness(0, 0, 0, 0);
            TextBlockTitle.Padding = new Thickness(0, 0, 0, 0);

            Grid.SetColumn(TextBlockTitle, 0);
            Grid.SetColumnSpan(TextBlockTitle, 3);
            Grid.SetRow(TextBlockTitle, 0);

            System.Windows.Data.Binding b6 = new System.Windows.Data.Binding();
            b6.RelativeSource = new System.Windows.Data.RelativeSource(RelativeSourceMode.FindAncestor, typeof(BelradorBox), 1);
            b6.Path = new PropertyPath("InnerContent");
            // Whatever element the caller puts in InnerContent becomes this host's content; with
            // the null default the area is empty. An element can have only one logical parent, so
            // the same element cannot be the InnerContent of two boxes at once.
            ContentControl1.SetBinding(ContentControl.ContentProperty, b6);

            // Column 1, row 2 is the centre cell, ringed by the empty spacer rows and columns.
            Grid.SetColumn(ContentControl1, 1);
            Grid.SetRow(ContentControl1, 2);

            // Child order sets drawing order: later children draw on top. The title text and
            // content sit above both borders, and the title-bar border sits above the outer one.
            gd1.Children.Add(background1);
            gd1.Children.Add(background2);
            gd1.Children.Add(TextBlockTitle);
            gd1.Children.Add(ContentControl1);

            // Control child properties
            ContentControl1.VerticalAlignment = VerticalAlignment.Top;
            // Top-left alignment keeps the content at its own size in the centre cell instead of
            // stretching it to fill the cell.
            ContentControl1.HorizontalAlignment = HorizontalAlignment.Left;
            ContentControl1.VerticalContentAlignment = VerticalAlignment.Top;
            ContentControl1.HorizontalContentAlignment = HorizontalAlignment.Left;
            ContentControl1.Margin = new Thickness(0, 0, 0, 0);
            ContentControl1.Padding = new Thickness(0, 0, 0, 0);


            // This runs after properties set in markup are applied, so any Margin or Padding given
            // to the box in markup is replaced by zero.
            this.Margin = new Thickness(0, 0, 0, 0);
            this.Padding = new Thickness(0, 0, 0, 0);
            
            // set the actual content of the UserControl
            this.AddChild(gd1);
        }

        /// <summary>
        /// Builds the grid only after base initialization, when properties set in markup are
        /// already in place, so the columns read TitleRowMinWidth at its final value.
        /// CreateControls ends by calling AddChild, which sets Content, so users of the box must
        /// leave Content unset and supply their element through InnerContent.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // create all of the controls
            CreateControls();
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// These wrappers back the binding sources CreateControls uses. The binding paths name the
        /// properties as strings, so renaming a property here without changing its path string
        /// breaks that binding without a compile error.
        /// </summary>
        public double TitleMaxWidth
        {
            get { return (double)GetValue(TitleMaxWidthProperty); }
            set
            {
                SetValue(TitleMaxWidthProperty, value);
            }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Typed FrameworkElement, so plain strings or data objects cannot be assigned; callers
        /// must pass an element.
        /// </summary>
        public FrameworkElement InnerContent
        {
            get { return (FrameworkElement)GetValue(InnerContentProperty); }
            set
            {
                SetValue(InnerContentProperty, value);
            }
        }

        /// <summary>
        /// Read only when the grid is built, to set all three column minimum widths; later changes
        /// have no effect on them.
        /// </summary>
        public double TitleRowMinWidth
        {
            get { return (double)GetValue(TitleRowMinWidthProperty); }
            set
            {
                SetValue(TitleRowMinWidthProperty, value);
            }
        }

        /// <summary>
        /// Unlike the column width, the row heights are bound, so setting this or the three row
        /// properties below at any time resizes the matching row.
        /// </summary>
        public double TitleRowMinHeight
        {
            get { return (double)GetValue(TitleRowMinHeightProperty); }
            set
            {
                SetValue(TitleRowMinHeightProperty, value);
            }
        }

        public double Row1MinHeight
        {
            get { return (double)GetValue(Row1MinHeightProperty); }
            set
            {
                SetValue(Row1MinHeightProperty, value);
            }
        }

        public double Row2MinHeight
        {
            get { return (double)GetValue(Row2MinHeightProperty); }
            set
            {
                SetValue(Row2MinHeightProperty, value);
            }
        }

        public double Row3MinHeight
        {
            get { return (double)GetValue(Row3MinHeightProperty); }
            set
            {
                SetValue(Row3MinHeightProperty, value);
            }
        }

        #endregion

        #region Dependency property declarations
        /// <summary>
        /// The 2000.0 default limits the title text to 2000 device-independent pixels wide until a
        /// caller lowers it.
        /// </summary>
        public static readonly DependencyProperty TitleMaxWidthProperty = DependencyProperty.Register("TitleMaxWidth",
                                                                                                       typeof(double),
                                                                                                       typeof(BelradorBox),
                                                                                                       new PropertyMetadata(2000.0));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
                                                                                               typeof(string),
                                                                                               typeof(BelradorBox),
                                                                                               new PropertyMetadata("Title"));

        /// <summary>
        /// UIPropertyMetadata with a null default, so the box has no inner content until one is
        /// set.
        /// </summary>
        public static readonly DependencyProperty InnerContentProperty = DependencyProperty.Register("InnerContent",
                                                                                                      typeof(FrameworkElement),
                                                                                                      typeof(BelradorBox),
                                                                                                      new UIPropertyMetadata(null));

        /// <summary>
        /// All size minimums default to 10.0 device-independent pixels and are written as doubles
        /// to match the registered type.
        /// </summary>
        public static readonly DependencyProperty TitleRowMinWidthProperty = DependencyProperty.Register("TitleRowMinWidth",
                                                                                                         typeof(double),
                                                                                                         typeof(BelradorBox),
                                                                                                         new PropertyMetadata(10.0));

        public static readonly DependencyProperty TitleRowMinHeightProperty = DependencyProperty.Register("TitleRowMinHeight",
                                                                                                         typeof(double),
                                                                                                         typeof(BelradorBox),
                                                                                                         new PropertyMetadata(10.0));
        public static readonly DependencyProperty Row1MinHeightProperty = DependencyProperty.Register("Row1MinHeight",
                                                                                                 typeof(double),
                                                                                                 typeof(BelradorBox),
                                                                                                 new PropertyMetadata(10.0));
        public static readonly DependencyProperty Row2MinHeightProperty = DependencyProperty.Register("Row2MinHeight",
                                                                                                 typeof(double),
                                                                                                 typeof(BelradorBox),
                                                                                                 new PropertyMetadata(10.0));
        public static readonly DependencyProperty Row3MinHeightProperty = DependencyProperty.Register("Row3MinHeight",
                                                                                                 typeof(double),
                                                                                                 typeof(BelradorBox),
                                                                                                 new PropertyMetadata(10.0));
        #endregion

    }
}
