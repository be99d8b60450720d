namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// The job's IMPRINT group. No page or caller reads a member of it yet, so it holds no
    /// settings; it keeps its place in the file.
    /// </summary>
    public class Imprint : SettingsBase
    {
    }
}
