/*
 * Defines a grid column whose cells show a VisualImageIndicator driven by the bound row value. For
 * each cell, CreateCellElement builds a new indicator and copies the column's size, Description
 * and true/false colors onto it. It switches on all four colour flags and binds the data member
 * path one-way to the indicator's StatusProperty. Because these values are copied rather than
 * bound, changing a column property later reaches only cells created after the change.
 * CopyPropertiesFrom keeps these settings when taking properties from another column of this type.
 */
using Belrador.Common.Leds;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Belrador.Common.Columns
{
    public class VisualImageCell : GridViewBoundColumnBase
    {
        public static readonly DependencyProperty BoxWidthProperty = DependencyProperty.Register("BoxWidth", typeof(int), typeof(VisualImageCell),
                                                                                                            new PropertyMetadata(70));

        public static readonly DependencyProperty BoxHeightProperty = DependencyProperty.Register("BoxHeight", typeof(int), typeof(VisualImageCell),
                                                                                                            new PropertyMetadata(20));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(VisualImageCell),
                                                                                                    new PropertyMetadata(""));

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(VisualImageCell),
                                                                                                            new PropertyMetadata(""));

        /// <summary>
        /// The default TrueColor is RGB (0,255,0). The default FalseColor below is RGB (150,0,0).
        /// </summary>
        public static readonly DependencyProperty TrueColorProperty = DependencyProperty.Register("TrueColor", typeof(System.Windows.Media.Color), typeof(VisualImageCell),
                                                                                                            new PropertyMetadata(System.Windows.Media.Color.FromRgb(0,255,0)));

        public static readonly DependencyProperty FalseColorProperty = DependencyProperty.Register("FalseColor", typeof(System.Windows.Media.Color), typeof(VisualImageCell),
                                                                                                            new PropertyMetadata(System.Windows.Media.Color.FromRgb(150, 0, 0)));

        /// <summary>
        /// Called for each cell, so every cell gets its own indicator instance.
        /// </summary>
        public override FrameworkElement CreateCellElement(GridViewCell cell, object dataItem)
        {
            VisualImageIndicator visual = new VisualImageIndicator();
            visual.Height = this.BoxHeight;
            visual.Width = this.BoxWidth;

            // The same Description text serves as the indicator's own text and as its hover
            // tooltip.
            visual.Description = this.Description;
            visual.ToolTip = this.Description;

            visual.TrueColor = this.TrueColor;
            visual.FalseColor = this.FalseColor;
            // The red, green, blue and yellow flags are forced on for every cell; the column
            // exposes no property to change them.
            visual.RedOn = true;
            visual.GreenOn = true;
            visual.BlueOn = true;
            visual.YellowOn = true;

            // Only the path string of DataMemberBinding is reused, not its converter or other
            // settings. DataMemberBinding must be set before cells are created, or this line
            // throws.
            Binding binding = new Binding(this.DataMemberBinding.Path.Path);
            binding.Mode = BindingMode.OneWay;
            visual.SetBinding(VisualImageIndicator.StatusProperty, binding);
            return visual;
        }

       

        private Binding CreateValueBinding()
        {
            Binding binding = new Binding();
            binding.Mode = BindingMode.OneWay;
            binding.NotifyOnValidationError = true;
            binding.ValidatesOnExceptions = true;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.Default;
            binding.Path = new PropertyPath(this.DataMemberBinding.Path.Path);
            return binding;
        }


        /// <summary>
        /// Base settings are copied first. Colors, size and Description are then copied only when
        /// source is also a VisualImageCell; otherwise the as-cast yields null and only the base
        /// settings carry over.
        /// </summary>
        public override void CopyPropertiesFrom(Telerik.Windows.Controls.GridViewColumn source)
        {
            base.CopyPropertiesFrom(source);

            // Copy dependency properties
            VisualImageCell sourceCol = source as VisualImageCell;
            if (sourceCol != null)
            {
                this.TrueColor = sourceCol.TrueColor;
                this.FalseColor = sourceCol.FalseColor;
                this.BoxWidth = sourceCol.BoxWidth;
                this.BoxHeight = sourceCol.BoxHeight;
                this.Description = sourceCol.Description;
            }
        }

        public int BoxWidth
        {
            get { return (int)GetValue(BoxWidthProperty); }
            set { SetValue(BoxWidthProperty, value); }
        }

        public int BoxHeight
        {
            get { return (int)GetValue(BoxHeightProperty); }
            set { SetValue(BoxHeightProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public System.Windows.Media.Color TrueColor
        {
            get { return (System.Windows.Media.Color)GetValue(TrueColorProperty); }
            set { SetValue(TrueColorProperty, value); }
        }

        public System.Windows.Media.Color FalseColor
        {
            get { return (System.Windows.Media.Color)GetValue(FalseColorProperty); }
            set { SetValue(FalseColorProperty, value); }
        }

    }
}
