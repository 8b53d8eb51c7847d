using System.Collections.Generic;
using Belrador.Common.Prompts.ViewModels;
using Xunit;

namespace Belrador.Tests.Controls
{
    public class TelerikAlertTests
    {
        // The view model reads through to its model and relays the model's changes under the same names;
        // the window's OK and Cancel handlers set the flags in this order.
        [Fact]
        public void ViewModel_RelaysModelChanges()
        {
            var vm = new TelerikAlertViewModel();
            Assert.Equal("Offline", vm.AlertMessage);
            var names = new List<string>();
            vm.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            vm.IsCancelSelected = false;
            vm.IsOKSelected = true;
            vm.IsOKSelected = false;
            vm.IsCancelSelected = true;
            vm.AlertMessage = "Door open";

            Assert.Equal(new[] { "IsOKSelected", "IsOKSelected", "IsCancelSelected", "AlertMessage" }, names);
            Assert.True(vm.IsCancelSelected && !vm.IsOKSelected);
            Assert.Equal("Door open", vm.AlertMessage);
        }
    }
}
