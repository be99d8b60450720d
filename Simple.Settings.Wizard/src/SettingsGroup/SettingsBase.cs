using System.Xml.Serialization;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// Base of every settings group: the link back to the wizard's settings root. Not written to
    /// XML; the job hands it on after loading.
    /// </summary>
    public class SettingsBase
    {
        [XmlIgnore]
        public UserSettings SettingsRoot { get; set; }
    }
}
