/*
 * Represents one step in a step-status list, with an id, a description, a foreground brush and a
 * status. Foreground and Status raise PropertyChanged through SetProperty, and their setters are
 * private, so changes come only through SetForeGround and SetStatus. Clone copies all four values
 * through the internal constructor.
 */
using Prism.Mvvm;
using System;
using System.Windows.Media;

namespace Belrador.MVVM.Modules.StepStatus.Models
{
    using Belrador.MVVM.Modules.StepStatus.Enums;

    public class StepItem : BindableBase, IStepItem
    {
        #region Ctors

        public StepItem(int id, string description)
        {
            Description = description;
            Foreground = new SolidColorBrush(Colors.Black);
            // The numeric id is stored as text, so 3 becomes "3"; StepStatusViewModel compares Id
            // as this string.
            Id = id.ToString();
        }

        public StepItem(string id, string description)
        {
            Description = description;
            Foreground = new SolidColorBrush(Colors.Black);
            Id = id;
        }

        internal StepItem(StepItem item)
        {
            Description = item.Description;
            // The clone shares the source's Brush object; SetForeGround later assigns a new brush
            // instead of changing this one, so the source keeps its colour.
            Foreground = item.Foreground;
            Id = item.Id;
            Status = item.Status;
        }

        #endregion

        #region IStepItem

        public string Description { get; private set; }

        public Brush Foreground
        {
            get { return _Foreground; }
            private set { SetProperty(ref _Foreground, value); }
        }
        private Brush _Foreground;

        public string Id { get; private set; }

        public StepStatusTypes Status
        {
            get { return _Status; }
            private set { SetProperty(ref _Status, value); }
        }
        private StepStatusTypes _Status;
        #endregion

        #region StepItem

        public StepItem Clone()
        {
            return new StepItem(this);
        }

        public void SetForeGround(Color color)
        {
            // Each call creates a new brush, so SetProperty sees a different object and raises
            // PropertyChanged even when the colour is the same.
            Foreground = new SolidColorBrush(color);
        }

        public void SetStatus(StepStatusTypes status)
        {
            Status = status;
        }

        #endregion

        #region IFormattable

        public override string ToString()
        {
            // Example: Id "0" and Description "Idle" give "0. Idle".
            return string.Format("{0}. {1}", Id, Description);
        }

        #endregion
    }
}
