/*
 * Holds pack URI strings for the application logo and for the top menu buttons. Each button has an
 * OFF and an ON path that differ only in the file suffix. Because these are const, C# copies each
 * value into every assembly that uses it. A changed path therefore reaches another assembly only
 * after that assembly is rebuilt.
 */
namespace Belrador.Common.Infrastructure.Constants
{
    public static class ImageConstants
    {
        /// <summary>
        /// Pack URIs resolve a resource inside the LanraTor assembly. Renaming that assembly, or
        /// moving or renaming an image file, breaks every path here at runtime, not at compile
        /// time.
        /// </summary>
        public const string TOP_LEFT_BELRADOR_LOGO = "pack://application:,,,/LanraTor;component/Infrastructure/Images/Logos/special-belrador-logo-2X.png";

        /// <summary>
        /// Each pair follows &lt;name&gt;-off-2X.png and &lt;name&gt;-on-2X.png under
        /// TopMenuButtons, so a new button needs both files in that folder, built as resources of
        /// the LanraTor assembly.
        /// </summary>
        public const string TOP_MENU_CONDITIONER_OFF = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/conditioner-off-2X.png";
        public const string TOP_MENU_CONDITIONER_ON  = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/conditioner-on-2X.png";
        
        public const string TOP_MENU_DILUTION_OFF    = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/dilution-off-2X.png";
        public const string TOP_MENU_DILUTION_ON     = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/dilution-on-2X.png";

        public const string TOP_MENU_HOME_OFF        = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/home-off-2X.png";
        public const string TOP_MENU_HOME_ON         = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/home-on-2X.png";

        /// <summary>
        /// The file names are hyphenated (leak-check) while the constant names are not, so a path
        /// cannot be built from the constant name alone.
        /// </summary>
        public const string TOP_MENU_LEAKCHECK_OFF   = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/leak-check-off-2X.png";
        public const string TOP_MENU_LEAKCHECK_ON    = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/leak-check-on-2X.png";

        public const string TOP_MENU_METHOD_OFF      = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/method-off-2X.png";
        public const string TOP_MENU_METHOD_ON       = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/method-on-2X.png";

        public const string TOP_MENU_MONITORS_OFF    = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/monitors-off-2X.png";
        public const string TOP_MENU_MONITORS_ON     = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/monitors-on-2X.png";

        public const string TOP_MENU_REPORT_OFF      = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/report-off-2X.png";
        public const string TOP_MENU_REPORT_ON       = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/report-on-2X.png";

        public const string TOP_MENU_SEQUENCE_OFF    = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/sequence-off-2X.png";
        public const string TOP_MENU_SEQUENCE_ON     = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/sequence-on-2X.png";

        public const string TOP_MENU_SETTINGS_OFF    = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/settings-off-2X.png";
        public const string TOP_MENU_SETTINGS_ON     = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/settings-on-2X.png";

        /// <summary>
        /// Same folder and suffix pattern as the pairs above; a typo in either half shows up only
        /// when the image fails to load at runtime.
        /// </summary>
        public const string TOP_MENU_VASE_OFF        = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/vase-off-2X.png";
        public const string TOP_MENU_VASE_ON         = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/vase-on-2X.png";

        public const string TOP_MENU_VIEW_OFF        = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/view-off-2X.png";
        public const string TOP_MENU_VIEW_ON         = "pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/view-on-2X.png";
    }
}
