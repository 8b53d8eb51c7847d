/*
 * A Yes/No option model whose single label becomes both MenuItemName and DisplayName through the
 * base constructor.
 */
using Belrador.Common.OptionCollections.OptionModels;

namespace Belrador.Common.OptionCollections.YesNoCollection.Models
{
    public class YesNoOption : OptionModelBase<Enums.YesNoTypes>
    {
        #region - Constructors -
        public YesNoOption()
        {
        }

        public YesNoOption(string displayName, Enums.YesNoTypes yesNoValue)
            : base(displayName, yesNoValue)
        {
        }

        #endregion
    }
}
