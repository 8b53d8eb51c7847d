/*
 * Event data that names a step by Id and gives its StepStatusTypes status, plus an optional group
 * id. Each constructor overload fills the values it is not given with fixed defaults.
 */
using System;
using Belrador.MVVM.Modules.StepStatus.Enums;

namespace Belrador.MVVM.Modules.StepStatus.Events
{
    public class StepChangedEventArgs : EventArgs
    {
        public StepChangedEventArgs()
        {
            // Three of the four constructors use an empty group id; only the last one takes a
            // caller-supplied value, which may be null.
            GroupdId = string.Empty;
            Id = string.Empty;
            // With no arguments the status defaults to Visible, but giving only an id defaults it
            // to Running.
            Status = StepStatusTypes.Visible;
        }

        public StepChangedEventArgs(string id)
        {
            GroupdId = string.Empty;
            Id = id;
            Status = StepStatusTypes.Running;
        }

        public StepChangedEventArgs(string id, StepStatusTypes status)
        {
            GroupdId = string.Empty;
            Id = id;
            Status = status;
        }

        public StepChangedEventArgs(string id, StepStatusTypes status, string groupdId)
        {
            GroupdId = groupdId;
            Id = id;
            Status = status;
        }

        public string GroupdId { get; private set; }
        public string Id { get; private set; }
        public StepStatusTypes Status { get; private set; }
    }
}
