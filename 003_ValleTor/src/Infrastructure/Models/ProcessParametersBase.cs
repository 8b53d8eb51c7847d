/*
 * Abstract base for parameter sets that keep a reference to the configuration model they were
 * built from. The reference is fixed in the constructor and read by derived classes through
 * Configuration.
 */
using ValleTor.Enums;
using ValleTor.Models.Configuration;

namespace ValleTor.Infrastructure.Models
{
    abstract class ProcessParametersBase
    {
        #region Fields
        private ConfigurationModel _ConfigurationModel;
        #endregion

        #region Constructors
        internal ProcessParametersBase(ConfigurationModel configuration)
        {
            Configuration = configuration;
        }
        #endregion

        #region Properties
        internal ConfigurationModel Configuration
        {
            get { return _ConfigurationModel; }
            // The private setter means only the constructor assigns it; a null argument is stored
            // unchanged.
            private set { _ConfigurationModel = value; }
        }
        
        #endregion
    }
}
