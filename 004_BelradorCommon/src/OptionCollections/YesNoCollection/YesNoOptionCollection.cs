/*
 * Yes/No choices for binding are provided in the order No then Yes. The static field holds one
 * shared collection built during type initialization, while the public builder returns a fresh,
 * independent collection on each call.
 */
using System.Collections.ObjectModel;
using Belrador.Common.OptionCollections.YesNoCollection.Models;

namespace Belrador.Common.OptionCollections.YesNoCollection
{
    public static class YesNoOptionCollection
    {
        #region - Public Fields -
        public static ObservableCollection<YesNoOption> YesNoOptions = GetYesNoOptions();
        #endregion

        #region - Public Methods -
        /// <summary>
        /// Each call creates new YesNoOption instances, so changing IsVisible on these leaves the
        /// shared YesNoOptions untouched.
        /// </summary>
        public static ObservableCollection<YesNoOption> GetYesNoOptions()
        {
            return new ObservableCollection<YesNoOption>
                       {
                           GetNoOption(),
                           GetYesOption()
                       };
        }
        #endregion

        #region - Private Methods -

        private static YesNoOption GetNoOption()
        {
            return new YesNoOption("No", Enums.YesNoTypes.No);
        }

        private static YesNoOption GetYesOption()
        {
            return new YesNoOption("Yes", Enums.YesNoTypes.Yes);
        }

        #endregion
    }
}
