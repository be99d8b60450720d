using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Simple.ControlLibrary;
using Simple.ControlLibrary.Wizard;
using Simple.FileFunctions;
using Simple.Settings.Wizard.SettingsGroup;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Business object of the index field wizard (IndexFieldMainWindow): the field being edited,
    /// the job's database settings and the wizard that drives the steps.
    /// </summary>
    public class IndexFieldSettings : INotifyPropertyChanged
    {
        #region Properties + Events
        public event PropertyChangedEventHandler PropertyChanged;

        public IndexField IndexField { get; set; }

        public Database DatabaseField { get; set; }

        /// <summary>
        /// The wizard, so that steps can add or remove the steps that follow them.
        /// </summary>
        public WizardViewModel<IndexFieldSettings> WizModel { get; set; }

        /// <summary>
        /// The field existed before (it has a name) and is being edited.
        /// </summary>
        public bool IsEditMode { get; set; }

        private MatchingType _MatchType;
        public MatchingType MatchType { get { return _MatchType; } set { if (_MatchType != value) { _MatchType = value; PropertyChanged.Notify(() => MatchType); } } }

        private Visibility _IsTemplateEditor = Visibility.Hidden;
        /// <summary>
        /// Visible for the field types whose text can be checked by a template or a dictionary.
        /// </summary>
        public Visibility IsTemplateEditor { get { return _IsTemplateEditor; } set { if (_IsTemplateEditor != value) { _IsTemplateEditor = value; PropertyChanged.Notify(() => IsTemplateEditor); } } }

        /// <summary>
        /// Fields of the job's database table, for the field's database column.
        /// </summary>
        public List<string> DatabaseFields
        {
            get { return DatabaseField == null ? new List<string>() : WizardCollections.GetFieldMapping(DatabaseField.DataTable); }
        }
        #endregion

        #region Commands
        public ICommand BrowseDictionaryCommand
        {
            get
            {
                return new SimpleCommand
                {
                    ExecuteDelegate = x =>
                    {
                        string file = Dialogs.OpenDialog(IndexField.DictFile, "Text Files (*.txt)|*.txt|All Files (*.*)|*.*", ".txt");
                        if (file.Length > 0)
                            IndexField.DictFile = file;
                    }
                };
            }
        }

        /// <summary>
        /// Draws the field's zone on a sample image chosen by the user.
        /// </summary>
        public ICommand DrawZoneCommand
        {
            get
            {
                return new SimpleCommand
                {
                    ExecuteDelegate = x =>
                    {
                        string image = Dialogs.OpenDialog(string.Empty, "Images (*.tif;*.tiff;*.jpg;*.png;*.bmp;*.pdf)|*.tif;*.tiff;*.jpg;*.png;*.bmp;*.pdf|All Files (*.*)|*.*", ".tif");
                        if (image.Length == 0)
                            return;
                        DrawFieldZone zone = new DrawFieldZone(IndexField.ZoneX, IndexField.ZoneY, IndexField.ZoneW, IndexField.ZoneH) { PageNumber = IndexField.OcrPagenum };
                        zone.ImageFile = image;
                        zone.ShowDialog();
                        IndexField.ZoneX = zone.ZoneX;
                        IndexField.ZoneY = zone.ZoneY;
                        IndexField.ZoneW = zone.ZoneW;
                        IndexField.ZoneH = zone.ZoneH;
                    }
                };
            }
        }
        #endregion
    }
}
