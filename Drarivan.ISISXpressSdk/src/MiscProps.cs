using System;
using System.Linq;

namespace Drarivan.ISISXpressSdk
{
    /// <summary>
    /// This enum determines what type of verbosity is needed for the debug log file, if being used.
    /// </summary>
    public enum ErrorLevelInfo
	{
		/// <summary>
		/// Log in a basic fashion, showing only major problems with ISIS.  This is the default print type for the debug log file.
		/// </summary>
		Production = 0,
		
		/// <summary>
		/// Log all problems in addition to some other helpful development tasks e.g. settings modified, etc.
		/// </summary>
		Development = 1,

		/// <summary>
		/// Log everything, primarily for communication with a tech support engineer.
		/// </summary>
		Detailed = 2
	};

    /// <summary>
    /// This enum contains supported ISIS filetype values.
    /// </summary>
    public enum FileTypeInfo
    {
        /// <summary>
        /// TIFF uncompressed image.
        /// </summary>
        TiffRaw = 0,
        /// <summary>
        /// TIFF compressed image with RLE technique.
        /// </summary>
        TiffPackBits = 1,
        /// <summary>
        /// TIFF compressed image with Group 3 Fax technique.
        /// </summary>
        TiffG3 = 2,
        /// <summary>
        /// TIFF compressed image with Group 3 Fax modified techique.
        /// </summary>
        TiffG3M = 3,
        /// <summary>
        /// TIFF compressed image with Group 4 Fax technique.
        /// </summary>
        TiffG4 = 4,
        /// <summary>
        /// JPG encoded in color.
        /// </summary>
        JpegColor = 5,
        /// <summary>
        /// JPG encoded in grayscale.
        /// </summary>
        JpegGray = 6,
        /// <summary>
        /// DCX is a multipage, RLE encoded format.
        /// </summary>
        Dcx = 7
    };

    /// <summary>
    /// Enables or disables the scanner's Scan Ahead feature.
    /// <para>
    /// Scan ahead mode allows the scanner to scan a limited number of pages into memory to be acquired once all the pages are scanned.
    /// This feature is useful when the application needs to transfer the scan to an alternate format after the scanner finishes outputting pages.
    /// </para>
    /// </summary>
    public enum ScanAhead
    {
        /// <summary>
        /// Turn off the Scan Ahead feature.  Device default setting.
        /// </summary>
        Off = 0,
        /// <summary>
        /// Turn on the Scan Ahead feature.  ONLY supported in Batch scanning.
        /// </summary>
        On = 1
    };

    /// <summary>
    /// This enum contains the various options available to set the scanner's scan quality or setting.
    /// </summary>
    public enum ScanSettingInfo
    {
        /// <summary>
        /// Manage the scanner's X Resolution setting.
        /// </summary>
        XResolution = 0,
        /// <summary>
        /// Manage the scanner's Y Resolution setting.
        /// </summary>
        YResolution = 1,
        /// <summary>
        /// Manage the scanner's Page Size setting.
        /// </summary>
        PageSize = 2,
        /// <summary>
        /// Manage the scanner's Brightness setting.
        /// </summary>
        Brightness = 3,
        /// <summary>
        /// Manage the scanner's Contrast setting.
        /// </summary>
        Contrast = 4,
        /// <summary>
        /// Manage the scanner's X Position setting.
        /// </summary>
        XPosition = 5,
        /// <summary>
        /// Manage the scanner's Y Position setting.
        /// </summary>
        YPosition = 6,
        /// <summary>
        /// Manage the scanner's Image Width setting.
        /// </summary>
        ImageWidth = 7,
        /// <summary>
        /// Manage the scanner's Image Length setting.
        /// </summary>
        ImageLength = 8,
        /// <summary>
        /// Manage the scanner's Resolution Units setting =  DPI.
        /// </summary>
        ResUnit = 9,
        /// <summary>
        /// Manage the scanner's Source of Image setting =  Feeder or Flatbed.
        /// </summary>
        Source = 10,
        /// <summary>
        /// Manage the scanner's Scan Ahead setting =  On or Off.
        /// </summary>
        ScanAhead = 11,
        /// <summary>
        /// Manage the scanner's Scan Ahead Maximum Pages setting.
        /// </summary>
        ScanAheadMaxPages = 12,
        /// <summary>
        /// Manage the scanner's Scan Ahead Pages setting.
        /// </summary>
        ScanAheadPages = 13,
        /// <summary>
        /// Manage the scanner's Samples Per Pixel setting.
        /// </summary>
        SamplesPerPixel = 14,
        /// <summary>
        /// Manage the scanner's Bits Per Sample setting.
        /// </summary>
        BitsPerSample = 15,
        /// <summary>
        /// Manage the scanner's Advanced Tag value.
        /// </summary>
        AdvancedTag = 16
    };

    /// <summary>
    /// SetupOptions is a flag-based enumeration which allows the setup dialog to vary its runtime mode.
    /// <para>
    /// The default mode is SetupOptions.Normal which ignores the flags.
    /// As an example, if we wish to have a setup dialog for a Binary scan that preserves the design mode settings, the code would appear as follows in C#:
    /// control.ShowSettingsDialog(this.Handle, (int)Drarivan.ISISXpressSdk.SetupOptions.Binary | (int)Drarivan.ISISXpressSdk.SetupOptions.Return);
    /// </para>
    /// </summary>
    [FlagsAttribute]
    public enum SetupOptions
    {
        /// <summary>
        /// Force the scanner setup to use the traditional ISIS Xpress dialog box.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Force the scanner setup to allow only black and white images to be scanned.
        /// </summary>
        Binary = 1,
        /// <summary>
        /// Force the scanner setup to provide area selection.
        /// </summary>
        Area = 2,
        /// <summary>
        /// The preserve flag forces the control to save its current state when it exits the setup dialog.  Useful when a designer has set options for the control that you need to keep when ShowSettingsDialog is invoked..
        /// </summary>
        Return = 4,
        /// <summary>
        /// Force the scanner setup to provide an area preview window.
        /// </summary>
        AreaPreview = 8
    };

    /// <summary>
    /// This enum holds the possible values used to retrieve data types from the scanner driver.
    /// </summary>
    public enum DataTypeInfo
    {
        /// <summary>
        /// Scanner's range number, between min and max, model name  --  a range limited by Long min and max values.
        /// </summary>
        RangeLong		=0,
        /// <summary>
        /// Scanner's listed number list model name  --  a list restricted to Long values.
        /// </summary>
        ListLong		=1,
        /// <summary>
        /// Scanner's listed string list model name  --  a list restricted to String values.
        /// </summary>
        ListString		=2,
        /// <summary>
        /// Scanner's initialized quality setting as a string, e.g., Binary.
        /// </summary>
        String			=3,
        /// <summary>
        /// Scanner's traditional initialized quality setting as a Long value, e.g., 300.
        /// </summary>
        Long			=4,
        /// <summary>
        /// Scanner's constant setting as rational value, e.g., 300 dpi = 300/1 and 200 dpi = 200/1 respectively.
        /// </summary>
        Rational		=5,
        /// <summary>
        /// Scanner's listed rational list model name  --  a list restricted to Rational values.
        /// </summary>
        ListRational	=6,
        /// <summary>
        /// Scanner's rational range number, between min and max, model name  --  a range limited by Long integer values.
        /// </summary>
        RangeRational	=7
    };

    /// <summary>
    /// Trial version using GUI vs. non-GUI evaluation modes.
    /// <para>
    /// These options are available only when using LTC-complied runtimes.
    /// </para>
    /// </summary>
    public enum EvaluationChoice
    {
        /// <summary>
        /// These values cross into native code through WrkrSetEvalMode as 32-bit integers, so they
        /// must keep these numbers.
        /// </summary>
        TrialDialog = 0,
        /// <summary>
        /// Any value other than these two is passed through to native code without a check.
        /// </summary>
        Timeout = 1
    };

}
