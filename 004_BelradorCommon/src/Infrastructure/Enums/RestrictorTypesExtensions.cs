/*
 * Per-restrictor lookup tables, keyed by RestrictorTypes: name parsing and display, leak-check
 * wait, high maximum flow, minimum pressure change, and normal fill time and flow for a 6 L
 * canister. Every flow figure other than the 6 L normal flow is derived from the high maximum flow
 * h. Low maximum flow is 0.75h, minimum operating flow is 0.25h, and maximum operating flow equals
 * low maximum flow. The two "ideal" values are midpoints of those ranges. Error and unlisted
 * values produce 0, TimeSpan.Zero or "Error", except for the leak-check wait, which falls back to
 * 30 seconds.
 */
using System;

namespace Belrador.Common.Infrastructure.Enums
{
    public static class RestrictorTypesExtensions
    {
        /// <summary>
        /// High maximum flow for each restrictor, falling from 600 for #0 to 0.4 for #7. This is
        /// the base for every derived flow below.
        /// </summary>
        private const double HI_MAX_FLOW_NO_0 = 600;
        private const double HI_MAX_FLOW_NO_1 = 200;
        private const double HI_MAX_FLOW_NO_2 = 80;
        private const double HI_MAX_FLOW_NO_3 = 28;
        private const double HI_MAX_FLOW_NO_3PLUS = 16;
        private const double HI_MAX_FLOW_NO_4 = 8;
        private const double HI_MAX_FLOW_NO_4PLUS = 4;
        private const double HI_MAX_FLOW_NO_5 = 2;
        private const double HI_MAX_FLOW_NO_6 = 0.8;
        private const double HI_MAX_FLOW_NO_7 = 0.4;
        /// <summary>
        /// Minimum pressure change required: 0.1 for #0 through #4+, then 0.05, 0.02 and 0.01 for
        /// #5, #6 and #7.
        /// </summary>
        private const double MIN_PSID_CHANGE_NO_0 = 0.1;
        private const double MIN_PSID_CHANGE_NO_1 = 0.1;
        private const double MIN_PSID_CHANGE_NO_2 = 0.1;
        private const double MIN_PSID_CHANGE_NO_3 = 0.1;
        private const double MIN_PSID_CHANGE_NO_3PLUS = 0.1;
        private const double MIN_PSID_CHANGE_NO_4 = 0.1;
        private const double MIN_PSID_CHANGE_NO_4PLUS = 0.1;
        private const double MIN_PSID_CHANGE_NO_5 = 0.05;
        private const double MIN_PSID_CHANGE_NO_6 = 0.02;
        private const double MIN_PSID_CHANGE_NO_7 = 0.01;
        /// <summary>
        /// Normal 6 L fill times in hours, turned into TimeSpan with FromHours. For example, 0.25
        /// becomes 15 minutes and 720 becomes 30 days.
        /// </summary>
        private const double NORMAL_FILL_TIME_6L_NO_0 = 0.25;
        private const double NORMAL_FILL_TIME_6L_NO_1 = 1;
        private const double NORMAL_FILL_TIME_6L_NO_2 = 3;
        private const double NORMAL_FILL_TIME_6L_NO_3 = 8;
        private const double NORMAL_FILL_TIME_6L_NO_3PLUS = 12;
        private const double NORMAL_FILL_TIME_6L_NO_4 = 24;
        private const double NORMAL_FILL_TIME_6L_NO_4PLUS = 48;
        private const double NORMAL_FILL_TIME_6L_NO_5 = 168;
        private const double NORMAL_FILL_TIME_6L_NO_6 = 336;
        private const double NORMAL_FILL_TIME_6L_NO_7 = 720;
        /// <summary>
        /// Normal flow for a 6 L fill, falling from 350 for #0 to 0.12 for #7.
        /// </summary>
        private const double NORMAL_FLOW_6L_NO_0 = 350;
        private const double NORMAL_FLOW_6L_NO_1 = 87;
        private const double NORMAL_FLOW_6L_NO_2 = 25;
        private const double NORMAL_FLOW_6L_NO_3 = 10.8;
        private const double NORMAL_FLOW_6L_NO_3PLUS = 7.2;
        private const double NORMAL_FLOW_6L_NO_4 = 3.5;
        private const double NORMAL_FLOW_6L_NO_4PLUS = 1.8;
        private const double NORMAL_FLOW_6L_NO_5 = 0.5;

        private const double NORMAL_FLOW_6L_NO_6 = 0.25;

        private const double NORMAL_FLOW_6L_NO_7 = 0.12;

        /// <summary>
        /// Accepts names with or without a leading '#'. TrimStart removes every leading '#', so
        /// "#3+", "3+" and "##3+" all give Restrictor3Plus. Matching is exact and case-sensitive,
        /// and whitespace is not trimmed, so " 3" gives Error. Null or empty input also gives
        /// Error.
        /// </summary>
        public static RestrictorTypes ConvertToRestrictorType(this string restrictorName)
        {
            if (string.IsNullOrEmpty(restrictorName))
            {
                return RestrictorTypes.Error;
            }

            switch (restrictorName.TrimStart('#'))
            {
                case "0":
                    {
                        return RestrictorTypes.Restrictor0;
                    }
                case "1":
                    {
                        return RestrictorTypes.Restrictor1;
                    }
                case "2":
                    {
                        return RestrictorTypes.Restrictor2;
                    }
                case "3":
                    {
                        return RestrictorTypes.Restrictor3;
                    }
                case "3+":
                    {
                        return RestrictorTypes.Restrictor3Plus;
                    }
                case "4":
                    {
                        return RestrictorTypes.Restrictor4;
                    }
                case "4+":
                    {
                        return RestrictorTypes.Restrictor4Plus;
                    }
                case "5":
                    {
                        return RestrictorTypes.Restrictor5;
                    }
                case "6":
                    {
                        return RestrictorTypes.Restrictor6;
                    }
                case "7":
                    {
                        return RestrictorTypes.Restrictor7;
                    }
                default:
                    {
                        return RestrictorTypes.Error;
                    }
            }
        }

        /// <summary>
        /// Wait time in seconds, rising with the restrictor number from 5 to 600. The default also
        /// covers Error, so an unknown restrictor still waits 30 seconds rather than 0.
        /// </summary>
        public static double GetLeakCheckWaitDurationSecs(this RestrictorTypes restrictor)
        {
            switch (restrictor)
            {
                case RestrictorTypes.Restrictor0:
                    {
                        return 5;
                    }
                case RestrictorTypes.Restrictor1:
                    {
                        return 5;
                    }
                case RestrictorTypes.Restrictor2:
                    {
                        return 5;
                    }
                case RestrictorTypes.Restrictor3:
                    {
                        return 10;
                    }
                case RestrictorTypes.Restrictor3Plus:
                    {
                        return 15;
                    }
                case RestrictorTypes.Restrictor4:
                    {
                        return 30;
                    }
                case RestrictorTypes.Restrictor4Plus:
                    {
                        return 60;
                    }
                case RestrictorTypes.Restrictor5:
                    {
                        return 180;
                    }
                case RestrictorTypes.Restrictor6:
                    {
                        return 300;
                    }
                case RestrictorTypes.Restrictor7:
                    {
                        return 600;
                    }
                default:
                    {
                        return 30;
                    }
            }
        }

        /// <summary>
        /// Strips the '#' from the display name, so Restrictor3Plus gives "3+".
        /// ConvertToRestrictorType parses that back to the same value, and Error round-trips as
        /// "Error".
        /// </summary>
        public static string ConvertToString(this RestrictorTypes restrictorValue)
        {
            return restrictorValue.GetDisplayName().TrimStart('#');
        }

        /// <summary>
        /// Display names carry a leading '#'. Any value not listed, including Error, shows as
        /// "Error".
        /// </summary>
        public static string GetDisplayName(this RestrictorTypes restrictorValue)
        {
            switch (restrictorValue)
            {
                case RestrictorTypes.Restrictor0:
                    {
                        return "#0";
                    }
                case RestrictorTypes.Restrictor1:
                    {
                        return "#1";
                    }
                case RestrictorTypes.Restrictor2:
                    {
                        return "#2";
                    }
                case RestrictorTypes.Restrictor3:
                    {
                        return "#3";
                    }
                case RestrictorTypes.Restrictor3Plus:
                    {
                        return "#3+";
                    }
                case RestrictorTypes.Restrictor4:
                    {
                        return "#4";
                    }
                case RestrictorTypes.Restrictor4Plus:
                    {
                        return "#4+";
                    }
                case RestrictorTypes.Restrictor5:
                    {
                        return "#5";
                    }
                case RestrictorTypes.Restrictor6:
                    {
                        return "#6";
                    }
                case RestrictorTypes.Restrictor7:
                    {
                        return "#7";
                    }
                default:
                    {
                        return "Error";
                    }
            }
        }

        /// <summary>
        /// Returns 0 for Error or unlisted values. Every derived flow method is therefore 0 for
        /// those values too.
        /// </summary>
        public static double GetHiMaxFlow(this RestrictorTypes restrictor)
        {
            switch (restrictor)
            {
                case RestrictorTypes.Restrictor0:
                    {
                        return HI_MAX_FLOW_NO_0;
                    }
                case RestrictorTypes.Restrictor1:
                    {
                        return HI_MAX_FLOW_NO_1;
                    }
                case RestrictorTypes.Restrictor2:
                    {
                        return HI_MAX_FLOW_NO_2;
                    }
                case RestrictorTypes.Restrictor3:
                    {
                        return HI_MAX_FLOW_NO_3;
                    }
                case RestrictorTypes.Restrictor3Plus:
                    {
                        return HI_MAX_FLOW_NO_3PLUS;
                    }
                case RestrictorTypes.Restrictor4:
                    {
                        return HI_MAX_FLOW_NO_4;
                    }
                case RestrictorTypes.Restrictor4Plus:
                    {
                        return HI_MAX_FLOW_NO_4PLUS;
                    }
                case RestrictorTypes.Restrictor5:
                    {
                        return HI_MAX_FLOW_NO_5;
                    }
                case RestrictorTypes.Restrictor6:
                    {
                        return HI_MAX_FLOW_NO_6;
                    }
                case RestrictorTypes.Restrictor7:
                    {
                        return HI_MAX_FLOW_NO_7;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// The midpoint of 0.75h and h, which is 0.875h. For #2: low is 60, high is 80, so the
        /// result is (60 + 80) / 2 = 70.
        /// </summary>
        public static double GetIdealMaxFlow(this RestrictorTypes restrictor)
        {
            return CalculateIdealFlow(restrictor.GetLowMaxFlow(), restrictor.GetHiMaxFlow());
        }

        /// <summary>
        /// The midpoint of 0.25h and 0.75h, which is 0.5h. For #2: (20 + 60) / 2 = 40.
        /// </summary>
        public static double GetIdealOperatingFlow(this RestrictorTypes restrictor)
        {
            return CalculateIdealFlow(restrictor.GetMinimumOperatingFlow(), restrictor.GetMaximumOperatingFlow());
        }

        /// <summary>
        /// Three quarters of the high maximum. For #0: 600 × 0.75 = 450.
        /// </summary>
        public static double GetLowMaxFlow(this RestrictorTypes restrictor)
        {
            return restrictor.GetHiMaxFlow() * 0.75;
        }

        /// <summary>
        /// The same value as GetLowMaxFlow, so the top of the operating range equals the low
        /// maximum.
        /// </summary>
        public static double GetMaximumOperatingFlow(this RestrictorTypes restrictor)
        {
            return restrictor.GetLowMaxFlow();
        }

        /// <summary>
        /// One quarter of the high maximum. For #7: 0.4 × 0.25 = 0.1.
        /// </summary>
        public static double GetMinimumOperatingFlow(this RestrictorTypes restrictor)
        {
            return restrictor.GetHiMaxFlow() * 0.25;
        }

        /// <summary>
        /// Returns 0 for Error or unlisted values.
        /// </summary>
        public static double GetMinPsidChangeRequired(this RestrictorTypes restrictor)
        {
            switch (restrictor)
            {
                case RestrictorTypes.Restrictor0:
                    {
                        return MIN_PSID_CHANGE_NO_0;
                    }
                case RestrictorTypes.Restrictor1:
                    {
                        return MIN_PSID_CHANGE_NO_1;
                    }
                case RestrictorTypes.Restrictor2:
                    {
                        return MIN_PSID_CHANGE_NO_2;
                    }
                case RestrictorTypes.Restrictor3:
                    {
                        return MIN_PSID_CHANGE_NO_3;
                    }
                case RestrictorTypes.Restrictor3Plus:
                    {
                        return MIN_PSID_CHANGE_NO_3PLUS;
                    }
                case RestrictorTypes.Restrictor4:
                    {
                        return MIN_PSID_CHANGE_NO_4;
                    }
                case RestrictorTypes.Restrictor4Plus:
                    {
                        return MIN_PSID_CHANGE_NO_4PLUS;
                    }
                case RestrictorTypes.Restrictor5:
                    {
                        return MIN_PSID_CHANGE_NO_5;
                    }
                case RestrictorTypes.Restrictor6:
                    {
                        return MIN_PSID_CHANGE_NO_6;
                    }
                case RestrictorTypes.Restrictor7:
                    {
                        return MIN_PSID_CHANGE_NO_7;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Returns TimeSpan.Zero for Error or unlisted values.
        /// </summary>
        public static TimeSpan GetNormalFillTimeFor6L(this RestrictorTypes restrictor)
        {
            switch (restrictor)
            {
                case RestrictorTypes.Restrictor0:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_0);
                    }
                case RestrictorTypes.Restrictor1:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_1);
                    }
                case RestrictorTypes.Restrictor2:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_2);
                    }
                case RestrictorTypes.Restrictor3:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_3);
                    }
                case RestrictorTypes.Restrictor3Plus:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_3PLUS);
                    }
                case RestrictorTypes.Restrictor4:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_4);
                    }
                case RestrictorTypes.Restrictor4Plus:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_4PLUS);
                    }
                case RestrictorTypes.Restrictor5:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_5);
                    }
                case RestrictorTypes.Restrictor6:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_6);
                    }
                case RestrictorTypes.Restrictor7:
                    {
                        return TimeSpan.FromHours(NORMAL_FILL_TIME_6L_NO_7);
                    }
                default:
                    {
                        return TimeSpan.Zero;
                    }
            }
        }

        /// <summary>
        /// Returns 0 for Error or unlisted values.
        /// </summary>
        public static double GetNormalFlowFor6L(this RestrictorTypes restrictor)
        {
            switch (restrictor)
            {
                case RestrictorTypes.Restrictor0:
                    {
                        return NORMAL_FLOW_6L_NO_0;
                    }
                case RestrictorTypes.Restrictor1:
                    {
                        return NORMAL_FLOW_6L_NO_1;
                    }
                case RestrictorTypes.Restrictor2:
                    {
                        return NORMAL_FLOW_6L_NO_2;
                    }
                case RestrictorTypes.Restrictor3:
                    {
                        return NORMAL_FLOW_6L_NO_3;
                    }
                case RestrictorTypes.Restrictor3Plus:
                    {
                        return NORMAL_FLOW_6L_NO_3PLUS;
                    }
                case RestrictorTypes.Restrictor4:
                    {
                        return NORMAL_FLOW_6L_NO_4;
                    }
                case RestrictorTypes.Restrictor4Plus:
                    {
                        return NORMAL_FLOW_6L_NO_4PLUS;
                    }
                case RestrictorTypes.Restrictor5:
                    {
                        return NORMAL_FLOW_6L_NO_5;
                    }
                case RestrictorTypes.Restrictor6:
                    {
                        return NORMAL_FLOW_6L_NO_6;
                    }
                case RestrictorTypes.Restrictor7:
                    {
                        return NORMAL_FLOW_6L_NO_7;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// The arithmetic mean of the two bounds.
        /// </summary>
        private static double CalculateIdealFlow(double lowFlow, double hiFlow)
        {
            return (lowFlow + hiFlow) / 2;
        }
    }
}
