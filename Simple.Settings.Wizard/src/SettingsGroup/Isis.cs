/*
 * Holds one string setting, written to XML under the ISIS_SCAN_SETTINGS element, and signals
 * listeners whenever it changes to a different value.
 */
using System.ComponentModel;

namespace Simple.Settings.Wizard.SettingsGroup
{
    public class Isis : SettingsBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        [System.Xml.Serialization.XmlElement( "ISIS_SCAN_SETTINGS" )]
        public string IsisScanSettings
        {
            get { return _IsisScanSettings; }
            set
            {
                // Assigning the current value again does nothing, so listeners are only notified
                // of real changes.
                if ( _IsisScanSettings != value )
                {
                    _IsisScanSettings = value;
                    this.PropertyChanged.Notify( ( ) => IsisScanSettings );
                }
            }
        }
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string _IsisScanSettings = string.Empty;
    }
}
