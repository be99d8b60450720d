using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Drawing.Imaging;
 
using WorkerImports = Drarivan.ISISXpressSdk.WorkerImports;
using ISISImports=Drarivan.ISISXpressSdk.ISISImports;

namespace Drarivan.ISISXpressSdk
{
	[ToolboxBitmapAttribute(typeof(IsisXpress), "IsisXpress.ico")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class IsisXpress : System.ComponentModel.Component
	{
        #region Constants
        const int WM_PEGASUS = 0x7575;
        const int WM_FEEDEREMPTY = 0x7675;
        const int WM_SCANSTATUS = 0x7676;
        const int WM_BEFORESCAN = 0x7677;
        const int WM_AFTERSCAN = 0x7678;
        const int USELESS_PARAM = 17;
        const int CONTROL_TYPE_DotNet = 0;
        #endregion
        #region Private variable declarations
		private Scanner lclScanner;
		private Output lclOutput;
		private Licensing lclLicensing;
        private IntPtr ISISid = IntPtr.Zero;
        private IntPtr pISISid = IntPtr.Zero;
        internal WorkerImports.NotifyProc ptrNotifyProc;
        internal WorkerImports.DesignRunProc ptrDesignRun;
        private IntPtr workSpaceId;
        #endregion
        #region Public Event Definitions
        ///<summary>Fired to indicate a scan is starting.</summary>
        [DescriptionAttribute("Fired to indicate a scan is starting.")]
        [CategoryAttribute("IsisXpress")]
        public event ScanningEventHandler Scanning;
        ///<summary>Fired to indicate when a scan has completed.</summary>
        [DescriptionAttribute("Fired to indicate when a scan has completed.")]
        [CategoryAttribute("IsisXpress")]
        public event ScannedEventHandler Scanned;
        ///<summary>Fired to indicate how much of the scan has completed.</summary>
        [DescriptionAttribute("Fired to indicate how much of the scan has completed.")]
        [CategoryAttribute("IsisXpress")]
        public event ProgressEventHandler Progress;
        ///<summary>Fired when the scanner feeder is empty.</summary>
        [DescriptionAttribute("Fired when the scanner feeder is empty.")]
        [CategoryAttribute("IsisXpress")]
        public event FeederEmptyEventHandler FeederEmpty;
        #endregion
        #region Delegates
        /// <summary>
        /// Event delegate for the scanning event
        /// </summary>
        public delegate void ScanningEventHandler(object sender, ScanningEventArgs e);
        /// <summary>
        /// Event delegate for the scanned event
        /// </summary>
        public delegate void ScannedEventHandler(object sender, ScannedEventArgs e);
        /// <summary>
        /// Event delegat for the progess event
        /// </summary>
        public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
        /// <summary>
        /// Event delegate for the feeder empty event
        /// </summary>
        public delegate void FeederEmptyEventHandler(object sender, FeederEmptyEventArgs e);
        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// Component Constructor
        /// </summary>
        public IsisXpress()
        {
            // The worker DLL must be loaded before any Wrkr call is made.
            WorkerImports.LoadWorkerDllFromResource();

            // The native scan init takes the inverse of DesignMode: 0 is passed at design time and
            // 1 at run time. In a constructor DesignMode is normally still false because no site
            // is set yet, so 1 is usually passed.
            int isRunTime;
            if (this.DesignMode)
                isRunTime = 0;
            else
                isRunTime = 1;

            // The delegate is kept in a field so the garbage collector cannot collect it while
            // native code still holds the callback pointer.
            ptrDesignRun = new WorkerImports.DesignRunProc(OnDesignRun);

            // A failed workspace init is reported before the scan init is given its workspace.
            int status = WorkerImports.WrkrWorkspaceInit(out workSpaceId, "ISISXpress6", CONTROL_TYPE_DotNet, ptrDesignRun, IntPtr.Zero);
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }

            status = WorkerImports.WrkrScanInit(out pISISid, isRunTime, workSpaceId);

            // ISISid is the handle shared by Licensing, Scanner and Output; they keep a copy of
            // it, so it must be set before they are built below.
            ISISid = pISISid;
            
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }

            // Stored in a field for the same reason as ptrDesignRun: native code calls it during
            // scans, long after this constructor returns.
            ptrNotifyProc = new WorkerImports.NotifyProc(OnNotify);

            // USELESS_PARAM is passed through unchanged as the native notify argument; its value
            // has no meaning on the managed side.
            status = WorkerImports.WrkrScanSetNotify(ISISid, ptrNotifyProc, USELESS_PARAM);
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }
            
            lclLicensing = new Licensing(ISISid);

            lclScanner = new Scanner(ISISid);

            lclOutput = new Output(ISISid);
        }

		/// <summary>
        /// Component Destructor
		/// </summary>
		~IsisXpress()
		{
            Dispose(false);
		}
		/// <summary>
		/// Called both from Dispose() and from the finalizer. After the first call ISISid is zero,
		/// so the native scan object and the workspace are destroyed at most once, but the worker
		/// DLL is unloaded on every call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			int status = 0;
            base.Dispose(disposing);
            
			if (ISISid != IntPtr.Zero)
			{
				// A non-zero status goes to the error handler before ISISid is cleared. If that
				// handler throws, the handle stays set and the workspace is not destroyed.
				status = WorkerImports.WrkrScanDestroy(ISISid);
				if (status != 0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

				ISISid = IntPtr.Zero;
				// The workspace status is not checked. Any failure here is ignored.
				status = WorkerImports.WrkrWorkspaceDestroy(workSpaceId);
			}

            // After this runs, every property on this instance and on its Scanner, Output and
            // Licensing objects calls into an unloaded DLL.
            WorkerImports.UnloadWorkerDll();
		}
		#endregion
        #region .NET Event Handlers
        /// <summary>
        /// Native callback that asks whether the component is in design mode. It returns true only
        /// at design time.
        /// </summary>
        private bool OnDesignRun(IntPtr dwID)
        {
            if (this.DesignMode) return true;
            return false;
        }
        #region Where the native Notification messages are converted to .NET Control Events
		/// <summary>
		/// Runs on the native scan callback. The return value goes back to the worker DLL: 1 stops
		/// the scan, 0 lets it continue. Message IDs that are not handled return 0.
		/// </summary>
		private int OnNotify(IntPtr dwID, int dwMsg, int dwData)
		{
			switch (dwMsg)
			{
				// Feeder Empty Notification.  Stop the scan on return.
				case WM_FEEDEREMPTY:
					// With no FeederEmpty handler the scan always stops. With a handler, the scan
					// continues only if the handler sets StopScan to false.
					if (FeederEmpty != null)  // ensure event wired before to send message
					{
						FeederEmptyEventArgs fe = new FeederEmptyEventArgs();
						fe.PageNumber = dwData;  // usful param is page #
						// The default is true, so a handler that ignores StopScan still stops the
						// scan.
						fe.StopScan = true;
						FeederEmpty(this,fe);  // kick off the event
						if (fe.StopScan == true)
						{
							return 1;
						}
					}
					else  // no event handler attached
						return 1;  // signal to worker dll to stop the scan
					break;
				case WM_SCANSTATUS:
					if (Progress != null)
					{
						ProgressEventArgs pe = new ProgressEventArgs();
						// dwData is passed through as the percent complete, with no range check.
						pe.Percent = dwData;
						Progress(this, pe);
					}
					break;
				case WM_BEFORESCAN:
					if (Scanning != null)
					{
						ScanningEventArgs se = new ScanningEventArgs();
						se.PageNumber = dwData;
                        Scanning(this, se);
                    }
					break;
				case WM_AFTERSCAN:
					if (Scanned != null)
					{
						ScannedEventArgs se = new ScannedEventArgs();
						se.PageNumber = dwData;
						Scanned(this, se);
					}
					break;
			}
			return 0;
		}
		#endregion
		#endregion
        #region Public Methods
        /// <summary>
        /// About Box
        /// </summary>
        [CategoryAttribute("IsisXpress")]
        public void AboutBox()
        {
            using (Drarivan.Common.Net.AboutBox aboutBox = new Drarivan.Common.Net.AboutBox())
            {
                aboutBox.ShowDialog();
            }
        }
        #endregion
        #region Properties
        /// <summary>Version of the component.</summary>
        [System.ComponentModel.Browsable(false)]
        public string Version
        {
            get
            {
                // This is the managed assembly version, not the version of the native engine.
                Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                AssemblyName thisAssemblyName = thisAssembly.GetName();
                return thisAssemblyName.Version.ToString();
            }
        }
		// Debug Log universal settings and methods
        ///<summary>This is a path to a file where all tracing output will be put.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string DebugLogFile
		{
			get 
			{
				// The status is checked, but if the error handler returns instead of throwing, a
				// null or stale pointer is still read below.
				int status = 0;
				IntPtr ptrDebugLogFile;
				string sDebugLogFile = "";
				status = WorkerImports.WrkrGetDebugLogFile(ISISid, out ptrDebugLogFile);
				if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				// The debug log path is read as UTF-16, while the Output strings are read as ANSI.
				// The two encodings must match what the native side returns.
				sDebugLogFile = Marshal.PtrToStringUni(ptrDebugLogFile);
				return sDebugLogFile;
			}
			set 
			{
				int status = 0;
				status = WorkerImports.WrkrSetDebugLogFile(ISISid, value);
				if (status != 0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
        ///<summary>This property determines whether or not debugging will be activated in the control.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool Debug
		{
			get
			{
				int status;
                bool bDebug;
				status = WorkerImports.WrkrGetDebug(ISISid, out bDebug);
				if (status != 0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
				return bDebug;
			}
			set
			{
				int status = WorkerImports.WrkrPutDebug(ISISid, value);
				if (status != 0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
			}
		}

        ///<summary>
        /// Determines the amount of logging the control will create.  See ISISImports.ErrorLevel
        ///</summary>
        [Browsable(true)]
        [Obsolete("This property is deprecated, please use the DebugErrorLevel property instead.")]
        public ErrorLevelInfo ErrorLevel
        {
			get 
			{
				int status;
				int iDebugLevel;

				status = WorkerImports.WrkrGetErrorLevel(ISISid, out iDebugLevel);
				if (status != 0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				// The native int is cast to the enum without a check, so undefined values pass
				// through unchanged.
				return (ErrorLevelInfo)iDebugLevel;
			}
			set 
			{
				int status = WorkerImports.WrkrPutErrorLevel(ISISid, (int)value);
				if (status != 0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
        }

        ///<summary>
        /// Determines the amount of logging the control will create.  See ISISImports.ErrorLevel
        ///</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ErrorLevelInfo DebugErrorLevel
        {
            // Shares the same native get and put calls as the obsolete ErrorLevel, so the two
            // properties always return the same value.
            get
            {
                int status;
                int iDebugLevel;

                status = WorkerImports.WrkrGetErrorLevel(ISISid, out iDebugLevel);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return (ErrorLevelInfo)iDebugLevel;
            }
            set
            {
                int status = WorkerImports.WrkrPutErrorLevel(ISISid, (int)value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }
		#endregion
		#region Sub Object Interaction
        /// <summary>
        /// Wraps scanner-related functions for the Isis Xpress control.
        /// </summary>
		[Browsable(false)]
		public Scanner Scanner
		{
			get
			{
				return lclScanner;
			}
		}
        ///<summary>
        /// Wraps output-related functions for the Isis Xpress control.
        ///</summary>
		[Browsable(false)]
		public Output Output
		{
			get
			{
				return lclOutput;
			}
		}
        ///<summary>
        ///Wraps licensing-related functions for the Isis Xpress control. 
        ///</summary>
        [Browsable(false)]
        public Licensing Licensing
        {
            get
            {
                return lclLicensing;
            }
        }
		#endregion
    }//of class IsisXpress

    #region Event Args Definitions
    ///<summary>Contains event arguments for the Scanning event.</summary>
    public class ScanningEventArgs : System.EventArgs
    {
        #region Private Variable Declarations
        private int lclPageNumber;
        #endregion
        #region Properties
        ///<summary>The page being scanned</summary>
        public int PageNumber
        {
            get
            {
                return lclPageNumber;
            }
            set
            {
                lclPageNumber = value;
            }
        }
        #endregion
    }
    ///<summary>Contains data for the Scanned event arguments.</summary>
    public class ScannedEventArgs : System.EventArgs
    {
        #region Private Variable Declarations
        private int lclPageNumber;
        #endregion
        #region Properties
        ///<summary>The page being scanned</summary>
        public int PageNumber
        {
            get
            {
                return lclPageNumber;
            }
            set
            {
                lclPageNumber = value;
            }
        }
        #endregion
    }
    ///<summary>ProgressEventArgs contains the data passed to the Progress event.</summary>
    public class ProgressEventArgs : System.EventArgs
    {
        #region Private Variable Declarations
        private int lclPercent;
        #endregion
        #region Properties
        ///<summary>The percent complete</summary>
        public int Percent
        {
            get
            {
                return lclPercent;
            }
            set
            {
                lclPercent = value;
            }
        }
        #endregion
    }
    ///<summary>Contains event argument data for the FeederEmpty event.</summary>
    public class FeederEmptyEventArgs : System.EventArgs
    {
        #region Private variable declarations
        private int lclPageNumber;
        private bool lclStopScan;
        #endregion
        #region Properties
        ///<summary>The page that just finished scanning</summary>
        public int PageNumber
        {
            get
            {
                return lclPageNumber;
            }
            set
            {
                lclPageNumber = value;
            }
        }
        ///<summary>True to stop the scan.</summary>
        public bool StopScan
        {
            get
            {
                return lclStopScan;
            }
            set
            {
                lclStopScan = value;
            }
        }
        #endregion
    }
    #endregion

}//namespace
