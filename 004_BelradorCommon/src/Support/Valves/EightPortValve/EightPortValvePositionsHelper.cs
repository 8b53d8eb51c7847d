/*
 * Models the eight-port valve as sixteen positions in a fixed order, from Off, One and OneHalf
 * through Eight. Each position has a target voltage that falls by a fixed step per entry. The
 * methods read a measured voltage back to a position, return a position's target voltage, and step
 * through the order by half or whole positions. The ordered list is built first, and the voltage
 * table is derived from it when the class loads.
 */
namespace Belrador.Common.Support.Valves.EightPortValve
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Belrador.IMS.Enums;

    public static class EightPortValvePositionsHelper
    {
        /// <summary>
        /// The target voltage of the n-th entry in the order is 4.9375 minus 0.3125 times (n - 1),
        /// so Off is 4.9375, One is 4.625 and Eight is 0.25.
        /// </summary>
        private const double FIRST_POSITION_VOLTAGE = 4.9375;

        private const double POSITION_OFFSET = 0.3125;

        /// <summary>
        /// This is the half-width of the band around each target; with targets 0.3125 apart, bands
        /// of plus or minus 0.07 never overlap.
        /// </summary>
        private const double VOLTAGE_WINDOW = 0.07;

        private static IList<EightPortValvePositions> _OrderedPositions = GetOrderedPositionList();

        /// <summary>
        /// Static initializers run in text order, so _OrderedPositions must stay above this line;
        /// otherwise the voltage table would be built from a null list.
        /// </summary>
        private static ReadOnlyDictionary<EightPortValvePositions, double> _TargetVoltageByPosition = GetTargetVoltageByPosition();

        public static EightPortValvePositions GetCurrentPosition(double voltage)
        {
            // Any reading at or below 0.07 counts as Off, and readings within the band around
            // Off's table target of 4.9375 also map to Off.
            if (voltage <= VOLTAGE_WINDOW)
            {
                return EightPortValvePositions.Off;
            }
            else if (_TargetVoltageByPosition.Any(x => Math.Abs(x.Value - voltage) < VOLTAGE_WINDOW))
            {
                // At most one band can match, so dictionary order does not matter: 4.60 is 0.025
                // from One and returns One, while 4.45 is 0.175 from One and 0.1375 from OneHalf
                // and returns Unknown.
                return _TargetVoltageByPosition.FirstOrDefault(x => Math.Abs(x.Value - voltage) < VOLTAGE_WINDOW)
                    .Key;
            }
            else
            {
                return EightPortValvePositions.Unknown;
            }
        }

        public static EightPortValvePositions GetHalfPositionBack(EightPortValvePositions currentPosition)
        {
            EightPortValvePositions position = EightPortValvePositions.Off;
            if (currentPosition.Equals(EightPortValvePositions.Off))
            {
                position = EightPortValvePositions.Off;
            }
            else
            {
                // Off stays Off instead of wrapping; a position not in the list, such as Unknown,
                // gives index -1 and the lookup at -2 throws.
                int currentIndex = _OrderedPositions.IndexOf(currentPosition);
                position = _OrderedPositions[currentIndex - 1];
            }

            return position;
        }

        public static EightPortValvePositions GetNextHalfPositionForward(EightPortValvePositions currentPosition)
        {
            EightPortValvePositions position = EightPortValvePositions.Off;
            if (currentPosition.Equals(EightPortValvePositions.Eight))
            {
                position = EightPortValvePositions.Off;
            }
            else
            {
                // Eight wraps to Off above; Unknown gives index -1 here, so it steps to the first
                // entry, Off.
                int currentIndex = _OrderedPositions.IndexOf(currentPosition);
                position = _OrderedPositions[currentIndex + 1];
            }

            return position;
        }

        public static double GetTargetVoltage(EightPortValvePositions position)
        {
            double voltage;
            if (_TargetVoltageByPosition.TryGetValue(position, out voltage))
            {
                return voltage;
            }

            // Positions without a table entry, Unknown among them, get 0, which GetCurrentPosition
            // reads as Off.
            return 0;
        }

        public static EightPortValvePositions NextFullPositionForward(EightPortValvePositions currentPosition)
        {
            var nextPosition = EightPortValvePositions.Off;
            // Both Eight and SevenHalf wrap to Off, since two entries ahead would run past the end
            // of the list.
            if (currentPosition.Equals(EightPortValvePositions.Eight) || currentPosition.Equals(EightPortValvePositions.SevenHalf))
            {
                nextPosition = EightPortValvePositions.Off;
            }
            else if (currentPosition.Equals(EightPortValvePositions.Off))
            {
                nextPosition = EightPortValvePositions.One;
            }
            else
            {
                int currentIndex = _OrderedPositions.IndexOf(currentPosition);
                // This skips two entries and keeps whole or half parity: One goes to Two, OneHalf
                // to TwoHalf, and Seven to Eight, while Unknown at -1 lands on One.
                nextPosition = _OrderedPositions[currentIndex + 2];
            }

            return nextPosition;
        }

        private static double CalculateTargetVoltage(int position)
        {
            return FIRST_POSITION_VOLTAGE - (POSITION_OFFSET * (position - 1));
        }

        private static IList<EightPortValvePositions> GetOrderedPositionList()
        {
            var positions = new List<EightPortValvePositions>();
            positions.Add(EightPortValvePositions.Off);
            positions.Add(EightPortValvePositions.One);
            positions.Add(EightPortValvePositions.OneHalf);
            positions.Add(EightPortValvePositions.Two);
            positions.Add(EightPortValvePositions.TwoHalf);
            positions.Add(EightPortValvePositions.Three);
            positions.Add(EightPortValvePositions.ThreeHalf);
            positions.Add(EightPortValvePositions.Four);
            positions.Add(EightPortValvePositions.FourHalf);
            positions.Add(EightPortValvePositions.Five);
            positions.Add(EightPortValvePositions.FiveHalf);
            positions.Add(EightPortValvePositions.Six);
            positions.Add(EightPortValvePositions.SixHalf);
            positions.Add(EightPortValvePositions.Seven);
            positions.Add(EightPortValvePositions.SevenHalf);
            positions.Add(EightPortValvePositions.Eight);

            return positions.AsReadOnly();
        }

        private static ReadOnlyDictionary<EightPortValvePositions, double> GetTargetVoltageByPosition()
        {
            Dictionary<EightPortValvePositions, double> voltageByPosition = new Dictionary<EightPortValvePositions, double>();

            // Location is raised before use, so the first entry, Off, is position 1 in the
            // formula.
            int location = 0;
            foreach (var position in _OrderedPositions)
            {
                if (position.Equals(EightPortValvePositions.Unknown))
                {
                    continue;
                }

                location++;
                voltageByPosition.Add(position, CalculateTargetVoltage(location));
            }

            return new ReadOnlyDictionary<EightPortValvePositions, double>(voltageByPosition);
        }
    }
}
