// Stand-in for Telerik UI for WPF grid columns (Telerik.Windows.Controls.GridView; not served here): the column
// classes a custom column derives from, with the cell factory and the copy that the grid calls when it clones a column.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public abstract class GridViewColumn : FrameworkContentElement
    {
        /// <summary>Builds the element shown in one cell for one row item.</summary>
        public abstract FrameworkElement CreateCellElement(GridViewCell cell, object dataItem);

        /// <summary>Copies the settings of another column into this one.</summary>
        public virtual void CopyPropertiesFrom(GridViewColumn source)
        {
        }
    }

    public abstract class GridViewBoundColumnBase : GridViewColumn
    {
        /// <summary>The binding from a row item to the value this column shows.</summary>
        public Binding DataMemberBinding { get; set; }

        public override void CopyPropertiesFrom(GridViewColumn source)
        {
            base.CopyPropertiesFrom(source);
            GridViewBoundColumnBase bound = source as GridViewBoundColumnBase;
            if (bound != null)
            {
                DataMemberBinding = bound.DataMemberBinding;
            }
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase
    {
        /// <summary>Shows the bound value as text.</summary>
        public override FrameworkElement CreateCellElement(GridViewCell cell, object dataItem)
        {
            TextBlock text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, DataMemberBinding);
            return text;
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewCell : ContentControl
    {
    }
}
