/*
 * Handles StepChangedEvent by colouring the matching step green when the event's status is Running
 * and every other step black.
 */
using Belrador.MVVM.Modules.StepStatus.Events;
using Belrador.MVVM.Modules.StepStatus.Models;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.StepStatus.ViewModels
{
    public class StepStatusViewModel : StepStatusViewModelBase
    {
        #region Ctors

        public StepStatusViewModel() : base(null)
        {
        }

        public StepStatusViewModel(EventAggregator eventAggregator) : base(eventAggregator)
        {
        }

        #endregion

        #region SubViewModelBase
        protected override void OnChangeCallBack(StepChangedEventArgs e)
        {
            foreach(StepItem item in Collection)
            {
                // Example: Id "2" with Running turns step "2" green and the rest black; Id "2"
                // with any other status turns every step black.
                if(item.Id == e.Id && e.Status == Enums.StepStatusTypes.Running)
                    item.SetForeGround(System.Windows.Media.Colors.Green);
                else
                    item.SetForeGround(System.Windows.Media.Colors.Black);
            }
        }

        #endregion
    }
}
