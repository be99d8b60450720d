/*
 * Holds a data source's Source path and Table name for binding, storing and announcing each one
 * only when the value actually changes. SetFolderCommand returns an always-enabled command that
 * runs SetFolder. SetFolder browses for a folder, starting at the command parameter or at c:\ when
 * that is not a non-empty string, and writes the chosen path to Source.
 */
using Simple.Settings.Wizard.SettingsGroup;
using Simple.FileFunctions;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Simple.Settings.Wizard
{
 public class DatasourceSettings : INotifyPropertyChanged
 {
  #region "Constructor"
  public DatasourceSettings()
  {
  }
  #endregion

  #region "Properties"
  private string _Source = string.Empty;
  public string Source
  {
   get { return _Source; }
   set
   {
    if (value != _Source)
    {
     _Source = value;
     PropertyChanged.Notify(() => Source);
    }
   }
  }
  public event PropertyChangedEventHandler PropertyChanged;
  private string _Table = string.Empty;
  public string Table { get { return _Table; } set { if (value != _Table) { _Table = value; PropertyChanged.Notify(() => Table); } } }
  #endregion

  #region "Commands"
  public System.Windows.Input.ICommand SetFolderCommand
  {
   get
   {
    return new SimpleCommand
    {
     CanExecuteDelegate = x => true,
     ExecuteDelegate = x => SetFolder(x)
    };
   }
  }

  private void SetFolder(object commandParameter)
  {
   bool Replace = false;
   string OutputPath = string.Empty;
   string TempPath = string.Empty;
   string CurrentPath = string.Empty;
   if (string.IsNullOrEmpty(commandParameter as string))
    CurrentPath = @"c:\";
   else
    CurrentPath = commandParameter as string;
   if (System.IO.Directory.Exists(Folders.ReplaceDefaultSpecialFolders(TempPath, "")))
    OutputPath = ControlLibrary.Dialogs.BrowseFolder(Folders.ReplaceDefaultSpecialFolders(TempPath, ""), "Select a Folder");
   else
    OutputPath = ControlLibrary.Dialogs.BrowseFolder(CurrentPath, "Select a Folder");
   // An empty browse result leaves Source as it was, so cancelling the browser changes nothing.
   if (!string.IsNullOrEmpty(OutputPath))
   {
    // The replace dialog appears only for paths under a default folder. Its answer decides whether
    // Source gets the keyword form or the raw path; otherwise Replace stays false and the raw path
    // is stored.
    if (Folders.ContainsDefaultFolderPath(OutputPath, ""))
    {
     WizardReplacePathDialog dlgReplace = new WizardReplacePathDialog(WizardReferences.UserSettingsRef.AppName);
     dlgReplace.ShowDialog();
     Replace = dlgReplace.Replace;
    }
    if (Replace)
     Source = Folders.InsertKeywordsForDefaultFolders(OutputPath);
    else
     Source = OutputPath;
   }
  }
  #endregion
 }
}
