/*
 * Dialog window that edits the given index settings through data binding, using them as its
 * DataContext. Its OK and Cancel commands set DialogResult to true or false and close the window,
 * so a caller of ShowDialog learns which one was chosen.
 */
using Simple.FileFunctions;
using Simple.Settings.Wizard.SettingsGroup;
using System;
using System.Windows;
using System.Windows.Input;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for PDFBookmarkDialog.xaml
    /// </summary>
    public partial class PDFBookmarkDialog : Window
    {


        public PDFBookmarkDialog(Index indexSettings)
        {

            InitializeComponent();
            try
            {
                // Takes the main window's icon; if there is no current application or main window,
                // the exception is ignored and the default icon stays.
                Icon = System.Windows.Application.Current.MainWindow.Icon;
            }
            catch { }

            DataContext = indexSettings;
        }

        public ICommand OKCommand
        {
            get
            {
                // Each read of the property returns a new command, and that command can always
                // execute.
                SimpleCommand sCommand = new SimpleCommand();
                sCommand.CanExecuteDelegate = x => true;
                sCommand.ExecuteDelegate = x =>
                {
                    DialogResult = true;
                    Close();
                };
                return sCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                SimpleCommand sCommand = new SimpleCommand();
                sCommand.CanExecuteDelegate = x => true;
                sCommand.ExecuteDelegate = x =>
                {
                    DialogResult = false;
                    Close();
                };
                return sCommand;
            }
        }

    }
}
