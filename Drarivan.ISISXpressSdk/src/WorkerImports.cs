/*
 * Declares the P/Invoke entry points into a native worker library and manages loading that library
 * from an embedded resource, with a process-wide reference count. Callers run
 * LoadWorkerDllFromResource before using any import. Under a lock on the type, it raises a shared
 * count and, while the library is not yet loaded, has a WorkerLoader initialize it from a name, a
 * GUID string and a resource name. UnloadWorkerDll lowers the count and terminates the loader when
 * the count reaches zero, so each load call needs one matching unload. Native handles travel as
 * IntPtr: a workspace from WrkrWorkspaceInit feeds WrkrScanInit, whose handle is the first
 * argument of the other imports.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using Drarivan.Loader.Net;

namespace Drarivan.ISISXpressSdk
{
	internal partial class WorkerImports
	{
		#region Private Variables

		/// <summary>
		/// GUID string handed to WorkerLoaderInitialize together with the library name and the
		/// resource name.
		/// </summary>
		private const string isisGuid = "{6C3153C4-477A-41C9-97F6-2B81E90EC9E0}";
		/// <summary>
		/// Shared by every caller. It is replaced only while the library is not loaded, and
		/// UnloadWorkerDll uses it to terminate.
		/// </summary>
		private static WorkerLoader workerLoader;
		/// <summary>
		/// Set only after WorkerLoaderInitialize returns, and cleared after termination. While it
		/// is true, later load calls skip initialization.
		/// </summary>
		private static bool workerDllLoaded;
		/// <summary>
		/// Number of load calls not yet matched by an unload. It is raised even when the load then
		/// throws.
		/// </summary>
		private static int _InstanceCount;

		#endregion // Private Variables

		#region Imports
		// must call WrkrScanInit first to set this pointer to something
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrScanInit(out IntPtr dwID, Int32 dwMode, IntPtr workSpace);

		/// <summary>
		/// Native code keeps the DesignRunProc delegate and can call it later, so the caller must
		/// hold a reference to the delegate for as long as that can happen. Marshaling alone does
		/// not keep it from being collected.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrWorkspaceInit(out IntPtr workSpace, string componentName, Int32 controlType, DesignRunProc pfnDR, IntPtr pUser);
		
		/// <summary>
		/// Takes the workspace handle that WrkrWorkspaceInit returned.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrWorkspaceDestroy(IntPtr workSpace);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetRuntime(IntPtr dwID, Int32 dwMode);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrScanDestroy(IntPtr dwID);

		/// <summary>
		/// As with WrkrWorkspaceInit, the NotifyProc delegate must stay referenced by the caller
		/// while native code may still invoke it. dwUser is passed as a plain 32-bit value.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrScanSetNotify(IntPtr dwID, NotifyProc pfnNP, Int32 dwUser);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDebug(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutDebug(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetErrorLevel(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutErrorLevel(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// The string comes back as a raw pointer, and the caller must convert it with Marshal. The
		/// same pattern applies to every out IntPtr string getter below.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanName(IntPtr dwID, out IntPtr pVal);

		/// <summary>
		/// These imports declare no CharSet, so C# string arguments are marshaled as ANSI. Only the
		/// two debug-log imports declare Unicode.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanName(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetScanName(IntPtr dwID, IntPtr hWnd);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetScanNameConnected(IntPtr dwID, IntPtr hWnd);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrLoadPipe(IntPtr dwID);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetUseCompression(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutUseCompression(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSaveSettings(IntPtr dwID, string szFileName);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrLoadSettings(IntPtr dwID, string szFileName);

		/// <summary>
		/// The window handle is passed as a 32-bit integer, which fits the process only because the
		/// load step rejects 64-bit processes. SetupOptions takes the OR of SetupOptions flag
		/// values, for example Binary | Return = 5.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSettingsDialog(IntPtr dwID, Int32 WindowHandle, Int32 SetupOptions);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScannerLoaded(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrScanBatch(IntPtr dwID);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrScanSingle(IntPtr dwID);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrCancel(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrClearScanAheadPages(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDriverDirectory(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutDriverDirectory(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetDriverDirectoryDefault(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanFileName(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanFileName(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetSaveFileType(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutSaveFileType(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanFileDir(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanFileDir(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanFileRoot(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanFileRoot(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanFileSchema(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanFileSchema(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetCreateFile(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutCreateFile(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetUseSchema(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutUseSchema(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanMultiPage(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanMultiPage(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetCreateDib(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutCreateDib(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGethDib(IntPtr dwID, out IntPtr pVal, int method);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetFlipDib(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutFlipDib(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetIWidth(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetIHeight(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanSetting(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanSetting(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanChoiceType(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetSettingSupported(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanSettingAscii(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanSettingAscii(IntPtr dwID, string newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanSettingLong(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutScanSettingLong(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanChoiceMin(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanChoiceMax(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanNumChoices(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetListIndex(IntPtr dwID, Int32 newVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanChoiceAscii(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanChoiceLong(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetAdvanced(IntPtr dwID, out Int32 pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutAdvanced(IntPtr dwID, Int32 newVal);

		/// <summary>
		/// Rationals travel as separate numerator and denominator values. Following DataTypeInfo,
		/// 300 dpi is the pair 300 and 1.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetRational(IntPtr dwID, out Int32 pNumerator, out Int32 pDenominator);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutRational(IntPtr dwID, Int32 Numerator, Int32 Denominator);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetRationalStep(IntPtr dwID, out Int32 pNumerator, out Int32 pDenominator);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetRangeMinimumRational(IntPtr dwID, out Int32 pNumerator, out Int32 pDenominator);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetRangeMaximumRational(IntPtr dwID, out Int32 pNumerator, out Int32 pDenominator);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanChoiceRational(IntPtr dwID, out Int32 pNumerator, out Int32 pDenominator);

		/// <summary>
		/// Unlike the plain getter, this one takes an index selecting which default to read.
		/// WrkrGetRationalDefault does the same.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanSettingLongDefault(IntPtr dwID, out Int32 pVal, Int32 index);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanSettingAsciiDefault(IntPtr dwID, out IntPtr pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetRationalDefault(IntPtr dwID, out Int32 pNumerator, out Int32 pDenominator, Int32 index);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetScanErrorString(IntPtr dwID, out IntPtr pVal);

		#endregion // Imports

		#region New methods for the 6.4 version of isisXpress API

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetSolutionName(IntPtr pWrkId, string solutionName);

		/// <summary>
		/// The key is passed as four separate unsigned 32-bit words.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetSolutionKey(IntPtr pWrkId, UInt32 pw0, UInt32 pw1, UInt32 pw2, UInt32 pw3);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetOEMLicenseKey(IntPtr pWrkId, string OEMkey);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetEvalMode(IntPtr dwID);

		/// <summary>
		/// EvaluationChoice is marshaled as its underlying int: TrialDialog is 0 and Timeout is 1.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrSetEvalMode(IntPtr dwID, EvaluationChoice mode);

		/// <summary>
		/// Each call yields two string pointers, one for the driver and one for the scanner model.
		/// Its Next counterpart and the connected-only pair below share this shape.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetFirstDriverAndScanner(IntPtr dwID, out IntPtr driverPtr, out IntPtr scannerModelPtr);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetNextDriverAndScanner(IntPtr dwID, out IntPtr driverPtr, out IntPtr scannerModelPtr);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetFirstConnectedDriverAndScanner(IntPtr dwID, out IntPtr driverPtr, out IntPtr scannerModelPtr);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetNextConnectedDriverAndScanner(IntPtr dwID, out IntPtr driverPtr, out IntPtr scannerModelPtr);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetHBitmap(IntPtr dwID, out IntPtr hBitmap);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGethDibXResolutionPels(IntPtr dwId, out Int32 xResolution);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGethDibYResolutionPels(IntPtr dwId, out Int32 yResolution);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGethDibBitDepth(IntPtr dwId, out Int32 bitDepth);
		/// <summary>
		/// With CharSet.Unicode, the runtime first looks for an entry point carrying a W suffix
		/// before it tries this exact name.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm", CharSet=CharSet.Unicode)]
		internal static extern int WrkrGetDebugLogFile(IntPtr dwId, out IntPtr debugLogPtr);

		/// <summary>
		/// debugLogFile is passed as a UTF-16 string rather than ANSI.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm", CharSet = CharSet.Unicode)]
		internal static extern int WrkrSetDebugLogFile(IntPtr dwId, string debugLogFile);
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetUsingNetworkedScanner(IntPtr dwId, [MarshalAs(UnmanagedType.Bool)] out Boolean usingNetworkedScanner);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutUsingNetworkedScanner(IntPtr dwId, [MarshalAs(UnmanagedType.Bool)] Boolean usingNetworkedScanner);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrUnloadScanner(IntPtr dwId);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetCreateFileInMemory(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] out Boolean pVal);

		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrPutCreateFileInMemory(IntPtr dwID, [MarshalAs(UnmanagedType.Bool)] Boolean newVal);

		/// <summary>
		/// Returns a pointer along with sizeImage, which tells the caller how much data to read
		/// from that pointer.
		/// </summary>
		[DllImport("Drarivan.ISISXpress6.Common.6.0.2.2.ssm")]
		internal static extern int WrkrGetCreateFileInMemoryImage(IntPtr dwID, out IntPtr pVal, out Int32 sizeImage);
		#endregion // New methods for the 6.4 version of isisXpress API


		#region Private Methods

		// Helper method that returns the worker dll name
		private static string GetWorkerDllName()
		{
			// Library name passed as the first argument to WorkerLoaderInitialize.
			return Drarivan.Common.WorkerName.workerDLL;
		}

		// Helper method that returns the embedded resource name of the worker dll
		private static string GetWorkerDllResourceName()
		{
			// Embedded resource names take the form of a namespace prefix plus the file name. This
			// one ends in the same file name that every DllImport above names.
			return "Drarivan.ISISXpressSdk.Drarivan.ISISXpress6.Common.6.0.2.2.ssm";
		}

		/// <summary>
		/// Delegates marshaled as function pointers default to the platform calling convention. A
		/// bool return is marshaled as a 4-byte Win32 BOOL.
		/// </summary>
		internal delegate bool DesignRunProc(IntPtr dwID);
		internal delegate int NotifyProc(IntPtr dwID, int dwMsg, int dwData);

		#endregion // Private Methods

		#region Methods

		/// <summary>
		/// Ensures the native library is loaded and counts one more user. Example: if two controls
		/// load, the count becomes 2 and only the first call initializes. The count is raised
		/// before anything can throw, so even a call that ends in an exception must be matched by
		/// UnloadWorkerDll.
		/// </summary>
		internal static void LoadWorkerDllFromResource()
		{
			// Locking on the type object serializes this method with UnloadWorkerDll, so the
			// count, the flag and the loader change together.
			lock(typeof(WorkerImports))
			{
				// Counting happens before the load attempt, so a failed call still holds one unit
				// of the count.
				Interlocked.Increment(ref _InstanceCount);
				// A new loader is made only while the library is not loaded, so UnloadWorkerDll
				// terminates the loader that did the loading.
				if (!workerDllLoaded)
					workerLoader = new WorkerLoader();
				try
				{
					if (!workerDllLoaded)
					{
						// IntPtr.Size is 8 only in a 64-bit process, and that case is rejected
						// before any initialization. The count and the new loader are already in
						// place when it throws.
						if (IntPtr.Size == 8)
						{
							throw new PlatformNotSupportedException("ISISXpress doesn't support 64-bit, please target x86 in your application.");
						}

						// If initialization throws, workerDllLoaded stays false, and the next call
						// builds a fresh loader and tries again.
						workerLoader.WorkerLoaderInitialize(GetWorkerDllName(), isisGuid, GetWorkerDllResourceName());
						workerDllLoaded = true;
					}
				}
				catch (WorkerLoaderException ex)
				{
					// If the extracted file is present on disk, the failure is rethrown as an
					// IsisDriverException about dependency installation. Otherwise the loader's
					// own exception propagates.
					if (File.Exists(workerLoader.GetExtractionNameAndPath()))
					{
						throw new IsisDriverException("Could not initialize ISIS Xpress, please ensure the PixTools dependency files have been properly installed on this machine, please seee \"Distributing ISIS Xpress\" in the help file for more details.");
					}
					else
					{
						throw ex;
					}
				}
				catch (Exception ex)
				{
					// Any other exception is rethrown to the caller as well.
					throw ex;
				}
			}
		}

		/// <summary>
		/// Releases one user counted by LoadWorkerDllFromResource. Example: with a count of 2, the
		/// first call leaves 1 and does nothing else; the second reaches 0 and terminates the
		/// loader.
		/// </summary>
		internal static void UnloadWorkerDll()
		{
			// Uses the same lock as LoadWorkerDllFromResource, so a load cannot interleave with
			// the check-and-terminate sequence.
			lock(typeof(WorkerImports))
			{
				// A call paired with a failed load releases its user too, since that load counted
				// it. Extra calls past zero leave the count at zero.
				if (_InstanceCount > 0)
				{
					// Only the call that brings the count to exactly zero terminates the loader,
					// and only while the library is loaded.
					if (Interlocked.Decrement(ref _InstanceCount) == 0 && workerDllLoaded)
					{
						// The flag is cleared after termination, so the next load call creates a
						// new loader and initializes again.
						workerLoader.WorkerLoaderTerminate();
						workerDllLoaded = false;
					}
				}
			}
		}

		#endregion // Methods
	}
}
