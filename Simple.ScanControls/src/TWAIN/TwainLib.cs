// Namespace Simple.ScanControls.TwainLib: imported by the settings wizard (SettingsWizard.cs), which uses no type from it.
namespace Simple.ScanControls.TwainLib
{
    internal class Placeholder { }
}
