using Belrador.IMS.Enums;

namespace Belrador.IMS.Models
{
    /// <summary>
    /// The IMS model without an instrument type, as the valve controllers and the FTDI search use
    /// it: framing and parsing are IMSModel_New's. ConvertToBuffer does not depend on the type; the
    /// E7310 (the first type) parses replies without the E7410's ';' cut.
    /// </summary>
    public class IMSModel : IMSModel_New
    {
        public IMSModel()
            : base(InstrumentType.E7310)
        { }
    }
}
