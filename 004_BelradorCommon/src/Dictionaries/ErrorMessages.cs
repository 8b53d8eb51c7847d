/*
 * Two static lookup tables map integer codes to text: one holds error texts, the other status and
 * prompt messages. Each table is built once by its private builder method through a static field
 * initializer, then read through a getter that hands out that one shared Dictionary instance. The
 * error formatters look up a code and prepend "Error: <code>." or a custom prefix, and the range
 * and setpoint variants append the offending value and its limits. The message formatter can fill
 * composite-format placeholders after checking brace and argument counts. Every lookup indexes the
 * dictionary directly, so an unlisted code throws KeyNotFoundException.
 */
using Belrador.Common.Enums;

namespace Belrador.Common.Dictionaries
{
    public static class ErrorDictionary
    {
        #region - Public Fields -

        /// <summary>
        /// The getter returns the live, mutable dictionary, not a copy, so any entry a caller adds
        /// or removes changes what every later formatter call in the process sees.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, string> Errors
        {
            get { return _Errors; }
        }

        #endregion

        #region - Public Methods -
        /// <summary>
        /// For example, key 3 gives "Error: 3. Out of range.". A code with no entry, such as 7,
        /// throws KeyNotFoundException rather than returning a placeholder text.
        /// </summary>
        public static string GetErrorMessage(int key)
        {
            return string.Format("Error: {0}. {1}", key, Errors[key]);
        }

        public static string GetErrorMessage(int key, string customPrefix)
        {
            // A null, empty or whitespace-only prefix falls back to the plain "Error" form, so
            // callers can pass an optional prefix through unchecked.
            if (string.IsNullOrWhiteSpace(customPrefix)) return GetErrorMessage(key);

            // For example, ("Warning", 2) gives "Warning: 2. Instrument is not communicating.".
            // The key is still looked up directly, so an unlisted code throws here too.
            return string.Format("{0}: {1}. {2}", customPrefix, key, Errors[key]);
        }

        public static string GetErrorMessage(BelradorErrorTypes errorType)
        {
            // Only three enum members are mapped to fixed codes. Any other value yields an empty
            // string instead of throwing, so callers must handle "" as "no message".
            switch (errorType)
            {
                case BelradorErrorTypes.Communication:
                    return GetErrorMessage(2);
                case BelradorErrorTypes.Step:
                    return GetErrorMessage(1);
                case BelradorErrorTypes.Configuration:
                    // For example, Configuration gives "Error: 6. Invalid Configuration File
                    // Loaded".
                    return GetErrorMessage(6);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Placeholder {5} appears twice, so the unit follows both the value and the upper limit.
        /// For key 3 with "55", "0", "50" and "psia" the result is "Error: 3. Out of range. 55 psia
        /// Range: 0 to 50 psia". With the default empty unit, the empty slots leave a double space
        /// before "Range" and a trailing space.
        /// </summary>
        public static string GetRangeErrorMessage(int key, string value, string min, string max, string unitOfMeasure = "")
        {
            return string.Format("Error: {0}. {1} {2} {5} Range: {3} to {4} {5}", key, Errors[key], value, min, max, unitOfMeasure);
        }

        /// <summary>
        /// This is the same layout as the string overload. The integers are formatted by
        /// string.Format with the current culture, so (3, 55, 0, 50, "psia") gives the same text as
        /// the string example.
        /// </summary>
        public static string GetRangeErrorMessage(int key, int value, int min, int max, string unitOfMeasure = "")
        {
            return string.Format("Error: {0}. {1} {2} {5} Range: {3} to {4} {5}", key, Errors[key], value, min, max, unitOfMeasure);
        }

        /// <summary>
        /// Doubles use default formatting in the current culture, so the decimal separator depends
        /// on the machine's culture settings. For example, 50.5 appears as "50.5" or "50,5". No
        /// rounding is applied, so 0.1 + 0.2 shows all its digits.
        /// </summary>
        public static string GetRangeErrorMessage(int key, double value, double min, double max, string unitOfMeasure = "")
        {
            return string.Format("Error: {0}. {1} {2} {5} Range: {3} to {4} {5}", key, Errors[key], value, min, max, unitOfMeasure);
        }

        public static string GetSetpointErrorMessage(int key, string actual, string setpoint)
        {
            // The setpoint goes in parentheses after the actual value. For example, (3, "55",
            // "50") gives "Error: 3. Out of range. 55 (50)".
            return string.Format("Error: {0}. {1} {2} ({3})", key, Errors[key], actual, setpoint);
        }
        #endregion

        #region - Private Methods -
        /// <summary>
        /// The codes are deliberately sparse and grouped in numeric bands, so a gap such as 104 or
        /// 7 is absent and its lookup throws. Entries containing "\r" split the text into two
        /// display lines. The initializer calls Add for each pair, so a repeated key would throw
        /// ArgumentException during type initialization and make every member of this class
        /// unusable.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> GetErrorDictionary()
        {
            var result = new System.Collections.Generic.Dictionary<int, string>
                {
                    {1, "Critical Step Exception."},
                    {2, "Instrument is not communicating."},
                    {3, "Out of range."},
                    {4, "Instrument 7200 is not communicating."},
                    {5, "Instrument 7650 is not communicating."},
                    {6, "Invalid Configuration File Loaded"},
                    {8, "Instrument 7410 is not communicating."},
                    {42, "The meaning of life is 42."},
                    {100, "PlateHeater: Overheated. turning off zone."},
                    {101, "PlateHeater: Negative temperature detected turning off zone."},
                    {102, "Trap: Overheated. turning off zone."},
                    {103, "Trap: Negative temperature detected turning off zone."},
                    {105, "Took longer than 15 minutes to cool traps."},
                    {106, "Unable to find sequence item."},
                    {107, "Sequence status is incorrect."},
                    {108, "Method not selected."},
                    {109, "Unable to load method."},
                    {110, "GC Timed Out."},
                    {111, "Invalid Method Extension."},
                    {112, "Inlet must be selected for sample volumes greater than zero."},
                    {113, "Invalid Position."},
                    {114, "Invalid Heated Sample Analysis."},
                    {115, "Invalid Sample Analysis."},
                    {206, "No Samples Can Be Ran"},
                    {300, "High Vac Pump Overheat\rSafety Tripped"},
                    {301, "Possible Rough Pump Valve Leak\rSafety Tripped"},
                    {302, "Low RPM Duration Exceeded\rSafety Tripped"},
                    {303, "Above Max Allowed Psia\rSafety Tripped"},
                    {304, "Unable to load method file"},
                    {305, "A cleaning run requires at least 1 cycle"},
                    {400, "Load Method or Select New Method to begin a new dilution.  The current dilution report will be lost unless saved"},
                    {401, "Dilution Method - Method Channel configuration mismatch - use the update button or load a matching channel configuration"},
                    {402, "Dilution Method - Current psia must be below the target psia to proceed"},
                    {403, "Dilution Method - Target Final Psia must be at least 15 psia"},
                    {404, "Dilution Method - Target Final Psia can be no greater than 50 psia"},
                    {405, "Dilution Method - Target Psid cannot be below 0.47, increase target final psia or lower the dilution factor"},
                    {406, "Dilution Method - The current method contains only diluent - use Pressurize for diluent only fills"},
                    {407, "Dilution Method - Current psia must be between 5 and 15 psia to top off standard"},
                    {408, "Dilution Method - Current psia must be below 1 psia for a standard dilution or between 5 and 15 psia to top off"},
                    {409, "Dilution Method - Final Diluent Psid must be at least 1 psid. Increase Dilution Factor or increase Target Final Psia"},
                    {410, "Flush Method - At least one channel must be selected before running a flush"},
                    {411, "Flush Method - All flush durations are 0.  Input a duration greater than zero to run a flush"},
                    {420, "Pressurize Method - Select a container type to continue"},
                    {421, "Pressurize Method - Select how to pressurize to continue"},
                    {422, "Pressurize Method = Select a factor option to continue"},
                    {423, "Pressurize Method - Target Pressure must be greater than 0 psia"},
                    {424, "Pressurize Method - Target Pressure for glass bottles cannot exceed 22 psia"},
                    {425, "Pressurize Method - Target Pressure cannot exceed 50 psia"},
                    {426, "Pressurize Method - Target Pressure must be greater than current pressure"},
                    {430, "Spike Method - Select a container type to continue"},
                    {431, "Spike Method - Select how to spike to continue"},
                    {432, "Spike Method = Select a factor option to continue"},
                    {433, "Spike Method - Target Pressure must be greater than 0 psia"},
                    {434, "Spike Method - Target Pressure for glass bottles cannot exceed 22 psia"},
                    {435, "Spike Method - Target Pressure cannot exceed 50 psia"},
                    {436, "Spike Method - Target Pressure must be greater than current pressure"},
                    {437, "Spike Method - At least one channel must be selected to continue"},
                    {440, "Manual Control - At least one channel must be selected"},
                    {499, "System - Current pressure has exceeded the maximum allowed psia.  Reduce pressure to resume operation"},
                    {700, "Gripper: Overheated. turning off zone."},
                    {701, "Gripper: Negative temperature detected turning off zone."},
                    {702, "Transfer Line: Overheated. turning off zone."},
                    {703, "Transfer Line: Negative temperature detected turning off zone."},
                    {704, "Oven: Overheated. turning off zone."},
                    {705, "Oven: Negative temperature detected turning off zone."},
                    {706, "Chiller A: Overheated. turning off zone."},
                    {707, "Chiller A: Negative temperature detected turning off zone."},
                    {708, "Chiller B: Overheated. turning off zone."},
                    {709, "Chiller B: Negative temperature detected turning off zone."},
                    {710, "Injector: Overheated. turning off zone."},
                    {711, "Injector: Negative temperature detected turning off zone."},
                    {712, "Homing Failed."},
                    {713, "Saving Injection Time."},
                    {714, "Saving Header."},
                    {715, "Saving Sample Data."},
                    {716, "PlateHeater: Overheated. Turning off zone."},
                    {717, "PlateHeater: Negative temperature Detected Turning off zone."},
                    {718, "DehydrationTrap: Overheated. Turning off zone."},
                    {719, "DehydrationTrap: Negative temperature Detected Turning off zone."},
                    {720, "TenaxFan: Overheated. Turning off zone."},
                    {721, "TenaxFan: Negative temperature Detected Turning off zone."},
                    {722, "TenaxTrapHeater: Overheated. Turning off zone."},
                    {723, "TenaxTrapHeater: Negative temperature Detected Turning off zone."},
                    {724, "TransferLineToGC: Overheated. Turning off zone."},
                    {725, "TransferLineToGC: Negative temperature Detected Turning off zone."},
                    {726, "Dehydration Trap: Overheated. Turning off zone."},
                    {727, "Loop Block: Overheated. turning off zone."},
                    {728, "Loop Block: Negative temperature detected turning off zone."},
                    {729, "Line to Junction: Overheated. turning off zone."},
                    {730, "Line to Junction: Negative temperature detected turning off zone."},
                    {731, "Transfer Line to 7200: Overheated. turning off zone."},
                    {732, "Transfer Line to 7200: Negative temperature detected turning off zone."},
                    {1001, "Trap 1: Overheated. turning off zone."},
                    {1002, "Trap 1: Negative temperature detected turning off zone."},
                    {1003, "Trap 2: Overheated. turning off zone."},
                    {1004, "Trap 2: Negative temperature detected turning off zone."},
                    {1005, "Trap 3: Overheated. turning off zone."},
                    {1006, "Trap 3: Negative temperature detected turning off zone."},
                    {1007, "InletToTraps: Overheated. turning off zone."},
                    {1008, "InletToTraps: Negative temperature detected turning off zone."},
                    {1009, "TransferLineToTraps: Overheated. turning off zone."},
                    {1010, "TransferLineToTraps: Negative temperature detected turning off zone."},
                    {1011, "Focuser: Overheated. turning off zone."},
                    {1012, "LoopValvePlate: Overheated. turning off zone."},
                    {1013, "LoopValvePlate: Negative temperature detected turning off zone."},
                    {1014, "H1H2: Overheated. turning off zone."},
                    {1015, "H1H2: Negative temperature detected turning off zone."},
                    {1016, "Oven required for heated analysis."},
                    {2000, "7200 Error code not found."},
                    {2001, "Trap 1: Overheated. Turning off zone."},
                    {2002, "Trap 2: Overheated. Turning off zone."},
                    {2003, "M1 BulkHead: Overheated. Turning off zone."},
                    {2004, "M1 BulkHead: Negative temperature detected turning off zone."},
                    {2005, "M2 BulkHead: Overheated. Turning off zone."},
                    {2006, "M2 BulkHead: Negative temperature detected turning off zone."},
                    {2007, "Front Rotary: Overheated. Turning off zone."},
                    {2008, "Front Rotary: Negative temperature detected turning off zone."},
                    {2009, "Back Rotary: Overheated. Turning off zone."},
                    {2010, "Back Rotary: Negative temperature detected turning off zone."},
                    {2011, "GC Transfer Line: Overheated. Turning off zone."},
                    {2012, "GC Transfer Line: Negative temperature detected turning off zone."},
                    {2013, "Sample Transfer Line: Overheated. Turning off zone."},
                    {2014, "Sample Transfer Line: Negative temperature detected turning off zone."},
                    {4001, "Rotary Valve: Overheated.  Turning off zone"},
                    {4002, "Rotary Valve: Negative temperature detected turning off zone."},
                    {4003, "Transfer Line: Overheated.  Turning off zone"},
                    {4004, "Transfer Line: Negative temperature detected turning off zone."},
                    {4005, "Sample: Overheated.  Turning off zone"},
                    {4006, "Sample: Negative temperature detected turning off zone."}
                };
            return result;
        }

        /// <summary>
        /// This initializer fills the table during type initialization, before any formatter or the
        /// Errors getter can read it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> _Errors = GetErrorDictionary();
        #endregion
    }

    public static class MessageDictionary
    {
        #region - Public Fields -

        /// <summary>
        /// Like Errors, this getter shares one mutable dictionary with every caller.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, string> Messages
        {
            get { return _Messages; }
        }

        #endregion
        #region - Public Methods -
        /// <summary>
        /// The text is passed as a format argument, not as the format string, so braces in it come
        /// back literally. For example, key 7 gives "Finished." and key 310 gives "Leak check
        /// PASSED - {0} mtorr reached" unfilled.
        /// </summary>
        public static string GetMessage(int key)
        {
            return string.Format("{0}", Messages[key]);
        }

        /// <summary>
        /// Validation failures return descriptive error text rather than throwing, except for an
        /// unknown key: GetMessage runs before the try block, so KeyNotFoundException still
        /// propagates.
        /// </summary>
        public static string GetMessageWithProvidedParameters(int key, params object[] args)
        {
            // Through params, a call with no extra arguments passes an empty array, not null. So
            // this branch is reached only when null is passed explicitly.
            if (args == null) return "Message Error: No parameters provided";

            var message = GetMessage(key);

            // Braces are counted as single characters, not as placeholders. "{0} {0}" therefore
            // counts two closing braces and demands two arguments even though only one is used.
            var totalOpenParenthesis = System.Linq.Enumerable.Count(message, (c) => c.Equals('{'));
            var totalClosedParenthesis = System.Linq.Enumerable.Count(message, (c) => c.Equals('}'));

            if (totalOpenParenthesis != totalClosedParenthesis)
                return "Message Error: parameter brackets within message do not match";

            // The argument count must equal the closing-brace count exactly. For key 311 with
            // three placeholders, passing ("5", "10", "0.2") formats fully, while passing two
            // arguments returns the mismatch text. A message without braces, such as key 7, needs
            // zero arguments and comes back unchanged.
            if (System.Linq.Enumerable.Count(args) != totalClosedParenthesis)
                return "Message Error: provided number of parameters does not match the expected parameters within message";

            try
            {
                return string.Format(message, args);
            }
            catch
            {
                // A FormatException, for example from a malformed placeholder such as "{a}" that
                // still has balanced braces, falls back to the raw unfilled template.
                return message;
            }
        }
        #endregion
        #region - Private Methods -

        /// <summary>
        /// Entries with {n} placeholders are meant for GetMessageWithProvidedParameters; the others
        /// read correctly through GetMessage. As in the error table, "\r" splits a message onto two
        /// lines, and a repeated key would fail type initialization.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> GetMessageDictionary()
        {
            var result = new System.Collections.Generic.Dictionary<int, string>
                {
                    {1, "Starting..."},
                    {2, "Homing the 7650."},
                    {3, "Starting Sequence."},
                    {4, "Caching Data."},
                    {5, "Saving Data."},
                    {6, "Processing."},
                    {7, "Finished."},
                    {8, "Aborted."},
                    {9, "Homing the 7410."},
                    {301, "High Vac Pump Not Ready - Wait for Ready status then try again"},
                    {302, "High Vac Not Started During Boot-up\rInstrument is a 3100A"},
                    {303, "High Vac Not Started During Boot-up\rThe start during boot-up option is currently disabled"},
                    {304, "High Vac Not Started During Boot-up\rHigh Vac Pump was not running at time of boot-up"},
                    {305, "High Vac Not Started During Boot-up\rManifold psia is above minimum threshold of {0}"},
                    {310, "Leak check PASSED - {0} mtorr reached"},
                    {311, "Leak Check FAILED - Vacuum pressure did not reach {0} mtorr\rWhile maintaining a pressure drop of at least {1} mtorr/minute or {2} psia/minute"},
                    {312, "Leak Check FAILED - Canister Port Open\rCap Off All Positions and Repeat Leakcheck"},
                };
            return result;
        }

        /// <summary>
        /// This initializer fills the table during type initialization, so Messages is populated
        /// before its first use.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> _Messages = GetMessageDictionary();
        #endregion
    }
}
