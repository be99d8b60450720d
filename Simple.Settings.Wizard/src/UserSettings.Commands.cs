using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Simple.ControlLibrary;
using Simple.ControlLibrary.DatabaseControl;
using Simple.FileFunctions;
using Simple.Settings.Wizard.SettingsGroup;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// The commands of the wizard pages. They open windows and dialogs, so they are kept apart
    /// from the plain configuration code in UserSettings.cs.
    /// </summary>
    public partial class UserSettings
    {
        #region Commands
        /// <summary>
        /// Parameter: the name of the Batch folder to set ("Input", "Output" or "Log").
        /// </summary>
        public ICommand BrowseFolderCommand { get { return new SimpleCommand { ExecuteDelegate = x => BrowseFolder(x as string) }; } }

        /// <summary>
        /// Parameter: the file extension to add to the input file types.
        /// </summary>
        public ICommand AddFileTypeCommand { get { return new SimpleCommand { CanExecuteDelegate = x => !string.IsNullOrWhiteSpace(x as string), ExecuteDelegate = x => EditFileTypes(x as string, true) }; } }

        /// <summary>
        /// Parameter: the file extension to remove from the input file types.
        /// </summary>
        public ICommand RemoveFileTypeCommand { get { return new SimpleCommand { CanExecuteDelegate = x => x is string, ExecuteDelegate = x => EditFileTypes(x as string, false) }; } }

        public ICommand AddFieldCommand { get { return new SimpleCommand { ExecuteDelegate = x => EditField(null) }; } }

        /// <summary>
        /// Parameter: the IndexField to edit (or delete).
        /// </summary>
        public ICommand EditFieldCommand { get { return new SimpleCommand { CanExecuteDelegate = x => x is IndexField, ExecuteDelegate = x => EditField(x as IndexField) }; } }

        public ICommand DeleteFieldCommand { get { return new SimpleCommand { CanExecuteDelegate = x => x is IndexField, ExecuteDelegate = x => DeleteField(x as IndexField) }; } }

        public ICommand AutofillCommand { get { return new SimpleCommand { ExecuteDelegate = x => ShowOwned(new AutofillMainWindow(ConfigFile.Job.Autofill, ConfigFile.Job.Database, ConfigFile.Job.Index, ConfigFilePath)) }; } }

        public ICommand BookmarkCommand { get { return new SimpleCommand { ExecuteDelegate = x => ShowOwned(new PDFBookmarkDialog(ConfigFile.Job.Index)) }; } }

        public ICommand SelectBarcodeCommand { get { return new SimpleCommand { ExecuteDelegate = x => ShowOwned(new SelectBarcodeScreen(this)) }; } }

        /// <summary>
        /// Runs the data source wizard for the job's database.
        /// </summary>
        public ICommand DatasourceCommand { get { return new SimpleCommand { ExecuteDelegate = x => EditDatasource() }; } }

        /// <summary>
        /// Parameter: the AdvancedSettingsType the window opens at.
        /// </summary>
        public ICommand AdvancedSettingsCommand { get { return new SimpleCommand { ExecuteDelegate = x => ShowOwned(new WizardAdvancedSettings(this, x is AdvancedSettingsType ? (AdvancedSettingsType)x : AdvancedSettingsType.BatchIndexing)) }; } }

        public ICommand SaveCommand { get { return new SimpleCommand { ExecuteDelegate = x => SaveConfigFile(string.Empty, true) }; } }

        public ICommand SaveAsCommand { get { return new SimpleCommand { ExecuteDelegate = x => { string file = AskConfigFileName(); if (file.Length > 0) SaveConfigFile(file, false); } }; } }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the tables of the job's database into tableControl and keeps them for the field
        /// lists. WizardReferences loads a source other than the control's last one into a new
        /// control, so the tables are handed back to tableControl.
        /// </summary>
        public void LoadDataSource(DatabaseTableFields tableControl)
        {
            WizardReferences.FieldMappingsDatasource = tableControl.TableFields = WizardReferences.LoadDataSource(ConfigFile.Job.Database.DataSource, tableControl, ConfigFile.Job.Database.DataTable);
        }

        private string AskConfigFileName()
        {
            return Dialogs.SaveDialog(ConfigFilePath, "Job Configuration (*.xml)|*.xml|All Files (*.*)|*.*", ".xml");
        }

        private void ShowError(string message)
        {
            new WizardErrorDialog(AppName, message).ShowDialog();
        }

        private bool? ShowOwned(Window window)
        {
            window.Owner = Application.Current == null ? null : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            return window.ShowDialog();
        }

        /// <summary>
        /// Asks for a folder and stores it in the named Batch property; a path under a default
        /// folder may be stored with its %KEYWORD% instead.
        /// </summary>
        private void BrowseFolder(string property)
        {
            PropertyInfo info = typeof(Batch).GetProperty(property ?? string.Empty);
            if (info == null)
                return;
            string current = Folders.ReplaceDefaultSpecialFolders((string)info.GetValue(ConfigFile.Job.Batch, null), ConfigFilePath);
            string path = Dialogs.BrowseFolder(current, "Select a Folder");
            if (string.IsNullOrEmpty(path))
                return;
            if (Folders.ContainsDefaultFolderPath(path, ConfigFilePath))
            {
                WizardReplacePathDialog dlgReplace = new WizardReplacePathDialog(AppName);
                ShowOwned(dlgReplace);
                if (dlgReplace.Replace)
                    path = Folders.InsertKeywordsForDefaultFolders(path, ConfigFilePath);
            }
            info.SetValue(ConfigFile.Job.Batch, path, null);
        }

        private void EditFileTypes(string fileType, bool add)
        {
            Advanced advanced = ConfigFile.Job.Advanced;
            fileType = fileType.Trim().TrimStart('*', '.').ToLower();
            if (add && !advanced.SelectedFileTypes.Contains(fileType))
                advanced.SelectedFileTypes.Add(fileType);
            else if (!add)
                advanced.SelectedFileTypes.Remove(fileType);
            advanced.UpdateFileTypes();
        }

        /// <summary>
        /// Runs the index field wizard on a copy of the field (a new field when null); Finish puts
        /// the copy in the field list.
        /// </summary>
        private void EditField(IndexField field)
        {
            var fields = ConfigFile.Job.Index.FieldList;
            IndexField edited = field == null ? new IndexField { Number = fields.Count + 1 } : field.Clone();
            IndexFieldMainWindow window = new IndexFieldMainWindow(edited, ConfigFile.Job.Database);
            ShowOwned(window);
            if (window.IsCanceled)
                return;
            edited.SettingsRoot = this;
            if (field == null)
                fields.Add(edited);
            else
                fields[fields.IndexOf(field)] = edited;
            CalculateOutput();
        }

        private void DeleteField(IndexField field)
        {
            ConfigFile.Job.Index.FieldList.Remove(field);
            CalculateOutput();
        }

        private void EditDatasource()
        {
            DatasourceMainWindow window = new DatasourceMainWindow(ConfigFile.Job.Database.DataSource, ConfigFile.Job.Database.DataTable);
            ShowOwned(window);
            if (window.IsCanceled)
                return;
            ConfigFile.Job.Database.DataSource = window.Settings.Source;
            ConfigFile.Job.Database.DataTable = window.Settings.Table;
        }
        #endregion
    }
}
