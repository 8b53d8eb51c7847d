/*
 * Base view model that loads and saves its Model as XML with XmlSerializer. The Load and Save
 * commands show an open or save dialog and pass the chosen path to LoadFromPath or SaveToPath.
 * LoadDefault and SaveDefault use the fixed default path. Both methods set FileName, which also
 * notifies ShortFileName, and then raise FileLoaded or FileSaved with the path. Optionally, the
 * constructor hands the four commands to a FileCommandsInjector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Modules.FileCommands;
using Microsoft.Win32;
using Prism.Events;

namespace Belrador.MVVM.ViewModels.Base
{
    /// <summary>
    /// Receives the same path that was passed to LoadFromPath.
    /// </summary>
    public delegate void FileLoadedHandler(object sender, string fileName);

    /// <summary>
    /// Receives the same path that was passed to SaveToPath.
    /// </summary>
    public delegate void FileSavedHandler(object sender, string fileName);

    /// <summary>
    /// A view model editing a model kept in an XML file: load and save through a file dialog
    /// (Load/Save commands) or to a path, and a default file "Default.&lt;DefaultExtension&gt;" in
    /// DefaultFolder (LoadDefault/SaveDefault). RequireSave is the unsaved-change flag the
    /// subclasses keep; the names in RequiredSaveIgnoreList (this class's own properties and any
    /// added) are changes that do not count, and nothing counts while IsFileLoading.
    /// </summary>
    public abstract class IOViewModelBase<TModel> : BelradorViewModelBase, IFileCommands
        where TModel : class
    {
        #region Fields
        private const string DefaultFileName = "Default";
        /// <summary>
        /// Entries are compared by List.Contains, so names must match the property names exactly,
        /// including case.
        /// </summary>
        private readonly List<string> _RequiredSaveIgnoreList = new List<string>
        {
            "RequireSave", "FileSavedAt", "FileName", "ShortFileName", "IsFileLoading",
        };
        private string _FileName;
        private string _FileSavedAt;
        private bool _IsFileLoading;
        private bool _RequireSave;
        #endregion

        #region Ctor
        /// <summary>
        /// No aggregator and no names, so the commands are never injected.
        /// </summary>
        public IOViewModelBase()
            : this(null, null, null, false)
        {
        }

        /// <param name="injectFileCommands">true publishes the four file commands through a
        /// FileCommandsInjector under viewModelName and groupName.</param>
        public IOViewModelBase(EventAggregator eventAggregator, string viewModelName, string groupName, bool injectFileCommands)
            : base(eventAggregator)
        {
            LoadCommand = new BelradorCommand(LoadExecute);
            SaveCommand = new BelradorCommand(SaveExecute);
            LoadDefaultCommand = new BelradorCommand(LoadDefaultExecute);
            SaveDefaultCommand = new BelradorCommand(SaveDefaultExecute);

            if (injectFileCommands)
            {
                // The injector lives only for the SetValue call and is disposed right after this
                // view model is handed to it.
                using (var injector = new FileCommandsInjector(eventAggregator, viewModelName, groupName))
                    injector.SetValue(this);
            }
        }
        #endregion

        #region Events
        public event FileLoadedHandler FileLoaded;
        public event FileSavedHandler FileSaved;
        #endregion

        #region Properties
        public BelradorCommand LoadCommand { get; private set; }
        public BelradorCommand LoadDefaultCommand { get; private set; }
        public BelradorCommand SaveCommand { get; private set; }
        public BelradorCommand SaveDefaultCommand { get; private set; }

        public string DefaultExtension { get; set; }
        public string DefaultFolder { get; set; }
        public string DefaultSelectedExportFormat { get; set; }

        public string FileName
        {
            get { return _FileName; }
            protected set
            {
                // ShortFileName is computed from FileName, so it is notified only when FileName
                // actually changes.
                if (SetProperty(ref _FileName, value)) OnPropertyChanged("ShortFileName");
            }
        }

        public string FileSavedAt
        {
            get { return _FileSavedAt; }
            set { SetProperty(ref _FileSavedAt, value); }
        }

        public bool IsFileLoading
        {
            get { return _IsFileLoading; }
            private set { SetProperty(ref _IsFileLoading, value); }
        }

        public bool RequireSave
        {
            get { return _RequireSave; }
            set { SetProperty(ref _RequireSave, value); }
        }

        /// <summary>
        /// Exposes the list itself, so callers can add to it directly; unlike AddToIgnoreList, a
        /// direct add does not skip duplicates.
        /// </summary>
        public ICollection<string> RequiredSaveIgnoreList { get { return _RequiredSaveIgnoreList; } }

        public string ShortFileName
        {
            // Example: "C:\Data\run.xml" gives "run.xml"; a null or empty FileName gives an empty
            // string.
            get { return string.IsNullOrEmpty(FileName) ? string.Empty : Path.GetFileName(FileName); }
        }

        /// <summary>
        /// Deserialization replaces the model through this setter, and serialization reads it, so
        /// TModel must be a type XmlSerializer can handle.
        /// </summary>
        protected abstract TModel Model { get; set; }
        #endregion

        #region Methods
        public void AddToIgnoreList(string propertyName)
        {
            if (!_RequiredSaveIgnoreList.Contains(propertyName))
                _RequiredSaveIgnoreList.Add(propertyName);
        }

        /// <summary>
        /// File.Exists returns false rather than throwing for a missing, null or malformed path.
        /// </summary>
        public bool DoesDefaultFileExist()
        {
            return File.Exists(GetDefaultFilePath());
        }

        /// <summary>
        /// The arg parameter only matches the command delegate's signature and is not read. A
        /// missing default file throws from File.OpenRead.
        /// </summary>
        public void LoadDefaultExecute(object arg)
        {
            LoadFromPath(GetDefaultFilePath());
        }

        public void SaveDefaultExecute(object arg)
        {
            SaveToPath(GetDefaultFilePath());
        }

        /// <summary>
        /// Reads the model from the XML file; FileLoaded follows once loading is over.
        /// </summary>
        public void LoadFromPath(string path)
        {
            // The flag is set before deserialization, so property changes raised while the new
            // Model is assigned happen while IsFileLoading is true. The finally block clears it
            // even when reading fails.
            IsFileLoading = true;
            try
            {
                using (var stream = File.OpenRead(path))
                    Model = (TModel)new XmlSerializer(typeof(TModel)).Deserialize(stream);
                FileName = path;
                // Every binding reads the new model.
                OnPropertyChanged(string.Empty);
            }
            finally
            {
                IsFileLoading = false;
            }

            // FileLoaded fires after IsFileLoading is false again, so handlers see loading as
            // finished.
            var handler = FileLoaded;
            if (handler != null) handler(this, path);
        }

        /// <summary>
        /// Writes the model to the XML file; false when there is no model.
        /// </summary>
        public bool SaveToPath(string path)
        {
            if (Model == null) return false;

            // File.Create overwrites an existing file. If serialization throws, the exception
            // propagates before FileName, FileSavedAt or FileSaved are touched.
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(TModel)).Serialize(stream, Model);
            FileName = path;
            // The local time is formatted as a string in the current culture's default format.
            FileSavedAt = DateTime.Now.ToString();

            var handler = FileSaved;
            if (handler != null) handler(this, path);
            return true;
        }

        private string GetDefaultFilePath()
        {
            // Example: DefaultFolder "C:\Data" and DefaultExtension "xml" give
            // "C:\Data\Default.xml". A null folder gives the relative "Default.xml", resolved
            // against the current directory.
            return Path.Combine(DefaultFolder ?? string.Empty, DefaultFileName + "." + DefaultExtension);
        }

        private string GetFilter()
        {
            // Example: "xml" gives "xml files (*.xml)|*.xml", one dialog filter entry that shows
            // only that extension.
            return string.Format("{0} files (*.{0})|*.{0}", DefaultExtension);
        }

        private void LoadExecute(object arg)
        {
            var dialog = new OpenFileDialog { InitialDirectory = DefaultFolder, Filter = GetFilter(), DefaultExt = DefaultSelectedExportFormat };
            // ShowDialog returns a nullable bool, and only true counts as a confirmed choice; a
            // cancelled dialog does nothing.
            if (dialog.ShowDialog() == true)
                LoadFromPath(dialog.FileName);
        }

        private void SaveExecute(object arg)
        {
            // The dialog starts with the current file's name, so saving again defaults to the same
            // file name.
            var dialog = new SaveFileDialog { InitialDirectory = DefaultFolder, Filter = GetFilter(), DefaultExt = DefaultSelectedExportFormat, FileName = ShortFileName };
            if (dialog.ShowDialog() == true)
                SaveToPath(dialog.FileName);
        }
        #endregion
    }
}
