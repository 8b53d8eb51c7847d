using Belrador.IMS.Enums;
using Belrador.IMS.Models.DropDownOptions.OptionModels.Base;

namespace Belrador.IMS.Models.DropDownOptions.OptionModels
{
    /// <summary>
    /// This class provides the valve position details for the option selected from the view.
    /// </summary>
    public class ValvePositionOption : OptionModelBase<CommonValvePosition>
    {
        /// <summary>
        /// This is used for the default constructor that should only be called from the page editor.
        /// </summary>
        public ValvePositionOption() { }

        /// <summary>
        /// This is used for the construction of the position details with a given position. 
        /// </summary>
        /// <param name="position">Represents the position to be configured.</param>
        public ValvePositionOption(CommonValvePosition position)
            : base(position.GetDisplayName(), position)
        { }

        /// <summary>
        /// This is used for the construction of the position details with a given position, 
        /// e.g. "Unknown" has been sent in as the position, but the display name of the option will be "--Select--".
        /// </summary>
        /// <param name="position">Represents the valve position of the option.</param>
        /// <param name="displayName">Represents the display name of the option.</param>
        public ValvePositionOption(CommonValvePosition position, string displayName)
            : base(displayName, position)
        { }
    }
}
