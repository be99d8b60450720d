/*
 * Declares the worker's entry points for scanner settings and scanning as pairs of getters and
 * setters. Each one takes the worker handle first and returns an int status, where 0 is success
 * and any other value is meant for ErrorHandler.HandleIsisError, which turns it into an
 * IsisDriverException. That handler asks WrkrGetScanErrorString on the same handle for the message
 * text. Getters hand their value back through an out parameter, and setters take the new value by
 * value. Scalar types are Int32, Double or a Win32 BOOL.
 */
using System;
using System.Runtime.InteropServices;

namespace Drarivan.ISISXpressSdk
{
	/// <summary>
	/// Worker entry points behind the scanner properties and methods in Scanner.cs. Same library,
	/// status codes and marshalling as the declarations in WorkerImports.cs.
	/// </summary>
	internal partial class WorkerImports
	{
		#region Scanner Imports
		/// <summary>
		/// The out value is usable only after the returned status has passed HandleIsisError. On a
		/// non-zero status the handler throws, so a caller that checks first never reads a value
		/// the worker did not fill.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetResX(IntPtr dwID, out Int32 pVal);

		/// <summary>
		/// A non-zero status from a setter ends in an IsisDriverException. Its message is the
		/// worker's error string for this handle, followed by "(status N)". If that string cannot
		/// be read or is empty, the message falls back to "ISIS Xpress error.".
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutResX(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetResY(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutResY(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// MarshalAs(UnmanagedType.Bool) reads the out value as a 4-byte Win32 BOOL, so any
		/// non-zero integer the worker writes arrives as true. Without the attribute, a bool
		/// parameter in a DllImport is marshalled as this same 4-byte BOOL by default. The
		/// attribute states it explicitly, as every flag import in this class does.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetFeeder(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		/// <summary>
		/// On the way in, the marshaller passes false as 0 and true as 1 in the 4-byte BOOL.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutFeeder(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetLightSource(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutLightSource(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetAdvancedUI(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutAdvancedUI(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetExceptionProcessing(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutExceptionProcessing(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetStopAfterAcquire(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutStopAfterAcquire(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		/// <summary>
		/// Contrast and brightness travel as plain Int32 in both directions. No range is checked on
		/// the managed side, so an out-of-range value only shows up as a non-zero status if the
		/// worker rejects it.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetContrast(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutContrast(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetBrightness(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutBrightness(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// The Int32 uses the numbering of the UnitsOfMeasured enum, 0 for Inches through 5 for
		/// Pixels. For example, casting UnitsOfMeasured.Centimeters gives 1. A number outside 0 to
		/// 5 still compiles and reaches the worker unchanged.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetUnitsOfMeasure(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutUnitsOfMeasure(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// This second units pair uses the same 0 to 5 numbering, so it can hold a different
		/// UnitsOfMeasured member from the first pair.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetVUnitsOfMeasure(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutVUnitsOfMeasure(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// The edge values are Double, unlike the Int32 settings, so a fractional offset such as
		/// 0.25 passes through without rounding.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetLeft(IntPtr dwID, out Double pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutLeft(IntPtr dwID, Double newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetRight(IntPtr dwID, out Double pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutRight(IntPtr dwID, Double newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetTop(IntPtr dwID, out Double pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutTop(IntPtr dwID, Double newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetBottom(IntPtr dwID, out Double pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutBottom(IntPtr dwID, Double newVal);

		/// <summary>
		/// Acquire receives nothing but the handle. Whatever settings it applies can only come from
		/// the worker instance named by dwID, so the Put calls must go to that same handle
		/// beforehand.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrAcquire(IntPtr dwID);

		/// <summary>
		/// MorePages comes back as a BOOL through an out parameter and has no setter.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetMorePages(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		/// <summary>
		/// Like Acquire, SelectScanner takes only the handle and reports its outcome solely through
		/// the returned status.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSelectScanner(IntPtr dwID);

		/// <summary>
		/// The name is returned as a raw pointer rather than a string, so the marshaller neither
		/// copies nor frees the native buffer. A caller converts it with Marshal, as ErrorHandler
		/// does with Marshal.PtrToStringAnsi for the error string.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScannerName(IntPtr dwID, out IntPtr pVal);

		/// <summary>
		/// No CharSet is given in the DllImport, so the default applies and the string is passed as
		/// a null-terminated ANSI char pointer. Characters outside the current ANSI code page
		/// cannot be represented.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScannerName(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetPixelType(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutPixelType(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetForceSquareRes(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutForceSquareRes(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetBrightMethod(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutBrightMethod(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetContrastMethod(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutContrastMethod(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetBitDepthModified(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutBitDepthModified(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		/// <summary>
		/// BitDepth is an Int32, while its neighbouring BitDepthModified and PixelType settings are
		/// BOOL flags. Mixing up these pairs would compile but pass a value of the wrong width or
		/// meaning.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetBitDepth(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutBitDepth(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDeskew(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutDeskew(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		/// <summary>
		/// DeskewLevel and GammaIntensity take Int32 values, and Deskew and Despeckle take BOOLs.
		/// As with the other setters, no range is enforced before the call.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDeskewLevel(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutDeskewLevel(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDespeckle(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutDespeckle(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetGammaIntensity(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutGammaIntensity(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetVertScan(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutVertScan(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetMoveToNewPage(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutMoveToNewPage(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetUs1Bit(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutUs1Bit(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetEnableDoubleFeedDetect(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutEnableDoubleFeedDetect(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		/// <summary>
		/// The threshold is an Int32, separate from the two BOOL double-feed flags around it.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDoubleFeedThreshold(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutDoubleFeedThreshold(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetAbortOnDoubleFeed(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutAbortOnDoubleFeed(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		/// <summary>
		/// The Int32 uses the numbering of CompressionTypeInfo, from 0 for None through 5 for Jpeg.
		/// For example, Group4 is sent as 4.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetCompressionType(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutCompressionType(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetJPEGQualityFactor(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutJPEGQualityFactor(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// MaximumPageToRead and PageNumber are both Int32 with getters and setters. Nothing on the
		/// managed side stops zero or negative values from reaching the worker.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetMaximumPageToRead(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutMaximumPageToRead(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetPageNumber(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutPageNumber(IntPtr dwID, Int32 newVal);
		#endregion // Scanner Imports
	}
}
