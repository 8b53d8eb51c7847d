/*
 * Binds the generic control range to double values, passing value, minimum and maximum through.
 */
namespace Belrador.Common.Models
{
    public class ControlRange : ControlRange<double>
    {
        public ControlRange(double value, double min, double max) : base(value, min, max)
        {
        }
    }
}
