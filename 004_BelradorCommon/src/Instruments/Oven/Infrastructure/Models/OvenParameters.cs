/*
 * Bundles what an oven needs at construction, namely the event aggregator, an integer Id and a COM
 * port number, each set only by the constructor.
 */
using Prism.Events;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Models
    {
    public sealed class OvenParameters
        {
        #region Constructor

        /// <summary>
        /// All arguments are optional, so the defaults give a null aggregator, Id 0 and port 0.
        /// </summary>
        public OvenParameters(EventAggregator eventAggregator = null, int id = 0, byte comport = 0)
            {
            this.EventAggregator = eventAggregator;
            this.Id = id;
            this.Comport = comport;
            }

        #endregion Constructor

        #region Properties

        public byte Comport { get; private set; }

        public EventAggregator EventAggregator { get; private set; }

        public int Id { get; private set; }

        #endregion
        }
    }
