/*
 * Acts as the SIMPLE_CONFIG root that wraps one SimpleIndexJob and keeps that job's SettingsRoot
 * equal to its own, which is held in memory only and excluded from the XML.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using Simple.Settings.Wizard.SettingsGroup;
using Simple.ScanControls;
using Simple.ImageControls.IndexSettings;
using Simple.ImageControls;

namespace Simple.Settings.Wizard
{
    [XmlRoot("SIMPLE_CONFIG")]
    public class SimpleConfig : INotifyPropertyChanged
    {
        [XmlIgnore]
        public UserSettings SettingsRoot
        {
            get { return _SettingsRoot; }
            set
            {
                // A null assignment is ignored and the old root is kept; no PropertyChanged is
                // raised for this property.
                if (value != null)
                {
                    _SettingsRoot = value;
                    if (_Job != null)
                        _Job.SettingsRoot = _SettingsRoot;
                }
            }
        }

        [XmlElement("SIMPLEINDEX_JOB")]
        public SimpleIndexJob Job
        {
            get
            {
                // Lazy creation means the getter never returns null; a job created or assigned
                // before SettingsRoot is set gets a null root until the setter above passes the
                // new one down.
                if (_Job == null)
                {
                    _Job = new SimpleIndexJob();
                    _Job.SettingsRoot = SettingsRoot;
                }
                return _Job;
            }
            set
            {
                if (value != _Job)
                {
                    _Job = value;
                    _Job.SettingsRoot = SettingsRoot;
                    PropertyChanged.Notify(() => Job);
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private UserSettings _SettingsRoot;
        private SimpleIndexJob _Job;
    }
}
