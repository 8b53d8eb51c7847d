/*
 * Base class for writing text held in a ResourceManager out to disk, at locations taken from a
 * Paths instance. Subclasses supply the ResourceManager. Unicard models live in the Calibration
 * folder as "<filename>.xml" and are written only when missing. InstallFile writes to any path and
 * overwrites only when asked. The target folders must already exist, for example via
 * Paths.CreateDirectories, because File.WriteAllText does not create directories.
 */
using System.IO;
using System.Resources;

namespace Belrador.Common.Infrastructure.Directories
{
    public abstract class Files<TPaths>
        where TPaths : Paths
    {
        private TPaths _Paths;

        public Files(TPaths paths)
        {
            _Paths = paths;
        }

        protected abstract ResourceManager ResourceManager { get; }

        protected TPaths Paths
        {
            get
            {
                return _Paths;
            }
        }

        protected bool DoesUnicardModelExist(string filename)
        {
            // Calibration already ends in a backslash, so plain concatenation works. Under the
            // default layout, "X" becomes "<ApplicationData>Calibration\X.xml".
            string filePath = $"{_Paths.Calibration}{filename}.xml";
            if (File.Exists(filePath))
            {
                return true;
            }
            return false;
        }

        protected void InstallUnicard(string filename)
        {
            // An existing model file is never replaced, so local edits to a calibration file
            // survive reinstallation.
            if (!DoesUnicardModelExist(filename))
            {
                CopyUnicardModel(filename);
            }
        }

        private void CopyUnicardModel(string filename)
        {
            string filePath = $"{_Paths.Calibration}{filename}.xml";

            // The resource is looked up by the bare filename, without the ".xml" extension.
            File.WriteAllText(filePath, this.ResourceManager.GetString(filename));
        }

        protected void InstallFile(string filepath, string resourcename, bool overwriteExisting = false)
        {
            // With overwriteExisting the file is always rewritten. Otherwise it is written only if
            // the path does not exist yet.
            if (overwriteExisting)
                File.WriteAllText(filepath, this.ResourceManager.GetString(resourcename));
            else
            if (!File.Exists(filepath))
                File.WriteAllText(filepath, this.ResourceManager.GetString(resourcename));
        }
    }
}
