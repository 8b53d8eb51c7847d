/*
 * Holds an alert's message, visibility and which of OK or Cancel was chosen, each as a Prism
 * bindable property that notifies only when its value actually changes.
 */
using Prism.Mvvm;

namespace Belrador.Common.Prompts.Models
{
    public class TelerikAlertModel : BindableBase
    {
        //Member Variable(s)
        private string _AlertMessage;
        private bool _IsOKSelected;
        private bool _IsCancelSelected;
        private bool _IsVisible;

        //Constructor
        public TelerikAlertModel()
        {
            // Goes through the setters, but no handler can be attached yet, so no notifications
            // escape; AlertMessage starts empty, not null.
            AlertMessage = "";
            IsOKSelected = false;
            IsCancelSelected = false;
            IsVisible = false;
        }

        //Alert Message
        public string AlertMessage
        {
            get { return _AlertMessage; }
            set { SetProperty(ref _AlertMessage, value, "AlertMessage"); }
        } //EndAlertMessage

        //OK Button Status
        public bool IsOKSelected
        {
            get { return _IsOKSelected; }
            // IsOKSelected and IsCancelSelected are independent flags here; the alert window's
            // click handlers clear one before setting the other.
            set { SetProperty(ref _IsOKSelected, value, "IsOKSelected"); }
        } //EndIsOKSelected
        
        //Cancel Button Status
        public bool IsCancelSelected
        {
            get { return _IsCancelSelected; }
            set { SetProperty(ref _IsCancelSelected, value, "IsCancelSelected"); }
        } //EndIsCancelSelected

        //Is Visible
        public bool IsVisible
        {
            get { return _IsVisible; }
            set { SetProperty(ref _IsVisible, value, "IsVisible"); }
        } //IsVisible
    }
}
