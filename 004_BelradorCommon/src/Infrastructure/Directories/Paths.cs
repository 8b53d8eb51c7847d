/*
 * Builds the application's folder layout as strings by plain concatenation. Every folder constant
 * ends with a backslash, so chained joins stay well formed. SmartLabs sits on the install disk,
 * with Applications and Data beneath it. Database, Calibration, Configuration and Methods sit
 * beneath ApplicationData, which each subclass defines. CreateDirectories makes the whole tree on
 * disk.
 */
using System.IO;

namespace Belrador.Common.Infrastructure.Directories
{
    public abstract class Paths
    {
        protected const string CALIBRATION = @"Calibration\";
        protected const string CONFIGURATION = @"Configuration\";
        protected const string METHODS = @"Methods\";
        protected const string SEQUENCES = @"Sequences\";

        private const string APPLICATIONS = @"Applications\";
        private const string DATA = @"Data\";
        private const string DATABASE = @"Database\";
        private const string SMARTLABS = @"SmartLabs\";

        /// <summary>
        /// The constructor always assigns this field, so the initializer value is replaced on every
        /// construction.
        /// </summary>
        private readonly string _InstallDisk = @"C:\";

        public Paths(string installDisk = @"C:\")
        {
            _InstallDisk = installDisk;
        }

        /// <summary>
        /// Must end with a backslash, because Combine inserts no separator before the folder names
        /// appended to it.
        /// </summary>
        public abstract string ApplicationData { get; }

        public string Database
        {
            get
            {
                return Combine(ApplicationData, DATABASE);
            }
        }

        public string Applications
        {
            get
            {
                return Combine(SmartLabs, APPLICATIONS);
            }
        }

        public string Calibration
        {
            get
            {
                return Combine(ApplicationData, CALIBRATION);
            }
        }

        public string Configuration
        {
            get
            {
                return Combine(ApplicationData, CONFIGURATION);
            }
        }

        public string Data
        {
            get
            {
                return Combine(SmartLabs, DATA);
            }
        }

        public string Methods
        {
            get
            {
                return Combine(ApplicationData, METHODS);
            }
        }

        /// <summary>
        /// With the default disk, "C:\" + "SmartLabs\" gives "C:\SmartLabs\". Applications then
        /// becomes "C:\SmartLabs\Applications\".
        /// </summary>
        public string SmartLabs
        {
            get
            {
                return DiskCombine(SMARTLABS);
            }
        }

        /// <summary>
        /// Creates parents before children. Virtual so that subclasses can add their own folders,
        /// such as those behind the protected METHODS or SEQUENCES constants.
        /// </summary>
        public virtual void CreateDirectories()
        {
            CreateDirectory(SmartLabs);
            CreateDirectory(Applications);
            CreateDirectory(Data);
            CreateDirectory(ApplicationData);
            CreateDirectory(Methods);
            CreateDirectory(Calibration);
            CreateDirectory(Configuration);
            CreateDirectory(Database);
        }

        /// <summary>
        /// Unlike Path.Combine, this inserts no separator, so the prefix must already end in a
        /// backslash.
        /// </summary>
        protected string Combine(string prefix, string suffix)
        {
            return $"{prefix}{suffix}";
        }

        protected void CreateDirectory(string path)
        {
            // Folders that already exist are skipped, so repeated calls are harmless.
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        protected string DiskCombine(string path)
        {
            return $"{_InstallDisk}{path}";
        }
    }
}
