/*
 * Defines a grid column whose cells show a VisualColorBox instead of text. For each cell,
 * CreateCellElement builds a new box sized from the column's BoxWidth and BoxHeight. It then binds
 * the column's data member path one-way to the box's FillColorProperty, so the row value drives
 * the fill and nothing is written back. CopyPropertiesFrom carries the size and Description over
 * from another column of the same type.
 */
using Belrador.Common.Leds;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using System.Windows.Data;

namespace Belrador.Common.Columns
{
    public class VisualColorBoxCell : GridViewDataColumn
    {
        /// <summary>
        /// The default width is 70. It is read once per cell in CreateCellElement and copied rather
        /// than bound, so a later change only affects cells created afterwards.
        /// </summary>
        public static readonly DependencyProperty BoxWidthProperty = DependencyProperty.Register("BoxWidth", typeof(int), typeof(VisualColorBoxCell),
                                                                                                            new PropertyMetadata(70));

        public static readonly DependencyProperty BoxHeightProperty = DependencyProperty.Register("BoxHeight", typeof(int), typeof(VisualColorBoxCell),
                                                                                                            new PropertyMetadata(20));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(VisualColorBoxCell),
                                                                                                    new PropertyMetadata(""));

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(VisualColorBoxCell),
                                                                                                            new PropertyMetadata(""));

        /// <summary>
        /// The new binding sets no Source, so its path resolves against the element's inherited
        /// DataContext. The dataItem argument is not used here.
        /// </summary>
        public override FrameworkElement CreateCellElement(GridViewCell cell, object dataItem)
        {
            VisualColorBox visual = new VisualColorBox();
            visual.Height = this.BoxHeight;
            visual.Width = this.BoxWidth;

            // Only the path string of DataMemberBinding is reused; its converter and other
            // settings are not carried over. DataMemberBinding must be set before cells are
            // created, since a null value here throws.
            Binding binding = new Binding(this.DataMemberBinding.Path.Path);
            binding.Mode = BindingMode.OneWay;
            visual.SetBinding(VisualColorBox.FillColorProperty, binding);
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
        /// Base settings are copied first. The size and Description follow only when source is also
        /// a VisualColorBoxCell; for any other column type the as-cast gives null and only the base
        /// settings apply.
        /// </summary>
        public override void CopyPropertiesFrom(Telerik.Windows.Controls.GridViewColumn source)
        {
            base.CopyPropertiesFrom(source);

            // Copy dependency properties
            VisualColorBoxCell sourceCol = source as VisualColorBoxCell;
            if (sourceCol != null)
            {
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

    }
}
