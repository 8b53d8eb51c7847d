/*
 * Wraps a private TelerikAlertModel and passes its four properties through. Setters write straight
 * to the model, and the model's PropertyChanged is re-raised here under the same name, so bindings
 * on this view model see each change the model reports.
 */
using Belrador.Common.Prompts.Models;
using Prism.Mvvm;
using System.ComponentModel;

namespace Belrador.Common.Prompts.ViewModels
{
    public class TelerikAlertViewModel : BindableBase
    {
        //Member Variable(s)
        private TelerikAlertModel _TelerikAlertModel;

        //Constructor
        public TelerikAlertViewModel()
        {
            _TelerikAlertModel = new TelerikAlertModel();
            // Replaces the model's empty default, so a new alert reads Offline until changed.
            _TelerikAlertModel.AlertMessage = "Offline";
            // Hooked up after the message is set, so that first assignment is not relayed; nothing
            // could be listening yet anyway.
            _TelerikAlertModel.PropertyChanged += new PropertyChangedEventHandler(TelerikAlertModel_PropertyChanged);
        }

        //On Property Changed Event
        private void TelerikAlertModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Works only because each view model property shares its name with the model property
            // behind it.
            OnPropertyChanged(e.PropertyName);
        } //EndTelerikAlertModel_PropertyChanged

        //Alert Message
        public string AlertMessage
        {
            get { return _TelerikAlertModel.AlertMessage; }
            // No notification is raised here; it arrives through the relay, and only if the
            // model's value changed.
            set { _TelerikAlertModel.AlertMessage = value; }
        } //EndAlertMessage

        //OK Button Selected
        public bool IsOKSelected
        {
            get { return _TelerikAlertModel.IsOKSelected; }
            set { _TelerikAlertModel.IsOKSelected = value; }
        } //EndIsOKSelected

        //Cancel Button Selected
        public bool IsCancelSelected
        {
            get { return _TelerikAlertModel.IsCancelSelected; }
            set { _TelerikAlertModel.IsCancelSelected = value; }
        } //EndIsCancelSelected

        //Is Visible
        public bool IsVisible
        {
            get { return _TelerikAlertModel.IsVisible; }
            set { _TelerikAlertModel.IsVisible = value; }
        } //EndIsVisible
    }
}
