// Namespace Simple.ScanControls.TwainLib: imported by 009's SettingsWizard.cs, which uses no type from it.
namespace Simple.ScanControls.TwainLib
{
    internal class Placeholder { }
}
