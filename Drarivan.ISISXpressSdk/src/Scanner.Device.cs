using System;
using Drarivan.Common;
using System.Runtime.InteropServices;

namespace Drarivan.ISISXpressSdk
{
    /// <summary>
    /// Represents a scanner device.
    /// </summary>
    public partial class Scanner
    {
        /// <summary>
        /// Handle of the native worker instance; every call in this class passes it unchanged, so
        /// this object is only as valid as that instance.
        /// </summary>
        IntPtr ISISid;
        Setting lclScannerSetting;

        /// <summary>
        /// Returns a Scanner object.
        /// </summary>
        /// <param name="instanceId">Instance of ISIS object.</param>
        public Scanner(IntPtr instanceId)
        {
            ISISid = instanceId;
            // The Setting object shares the same instance handle, so settings read or written
            // through it apply to whichever device this Scanner currently has selected.
            lclScannerSetting = new Setting(ISISid);
        }

        /// <summary>
        /// Gets or sets whether a networked scanner is used during the session.
        /// </summary>
        public bool UsingNetworkedScanner
        {
            get
            {
                int errorCode;
                bool rvalue;
                // The out value is read even when errorCode is nonzero, so if HandleIsisError
                // returns rather than throws, the caller gets whatever the worker left in rvalue.
                errorCode = WorkerImports.WrkrGetUsingNetworkedScanner(ISISid, out rvalue);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return rvalue;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutUsingNetworkedScanner(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets or sets a string indicating the name of the current device.
        /// </summary>
        public string Name
        {
            get
            {
                int errorCode;
                string name = "";
                IntPtr ptrName;
                errorCode = WorkerImports.WrkrGetScanName(ISISid, out ptrName);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                // PtrToStringAnsi returns null for a zero pointer, so a failed call that leaves
                // ptrName at zero yields null rather than an empty string. The buffer belongs to
                // the worker and is copied here without being freed.
                name = Marshal.PtrToStringAnsi(ptrName);
                return name;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutScanName(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Opens a dialog box from which the user can select a data source and return a selected data source.
        /// </summary>
        public void Select()
        {
            // A zero window handle lets the worker show the selection dialog without a specific
            // owner window.
            int errorCode = WorkerImports.WrkrSetScanName(ISISid, IntPtr.Zero);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }
        /// <summary>
        /// Opens a dialog box from which the user can select a data source and return a selected data source.
        /// </summary>
        /// <param name="hWnd">Handle of the window for the dialog box.</param>
        public void Select(IntPtr hWnd)
        {
            int errorCode = WorkerImports.WrkrSetScanName(ISISid, hWnd);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Opens a dialog box from which the user can select a connected data source and return a selected data source.
        /// </summary>
        public void SelectConnected()
        {
            int errorCode = WorkerImports.WrkrSetScanNameConnected(ISISid, IntPtr.Zero);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }
        /// <summary>
        /// Opens a dialog box from which the user can select a connected data source and return a selected data source.
        /// </summary>
        /// <param name="hWnd">Handle of the window for the dialog box.</param>
        public void SelectConnected(IntPtr hWnd)
        {
            int errorCode = WorkerImports.WrkrSetScanNameConnected(ISISid, hWnd);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Loads the device driver for the current device, so that the device can then be scanned from.
        /// </summary>
        public void LoadDriver()
        {
            int errorCode = WorkerImports.WrkrLoadPipe(ISISid);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Gets or sets whether or not to use compression when fetching images.
        /// </summary>
        public bool UseCompression
        {
            get
            {
                int errorCode;
                bool rvalue;
                errorCode = WorkerImports.WrkrGetUseCompression(ISISid, out rvalue);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return rvalue;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutUseCompression(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Saves the scanner settings.
        /// </summary>
        /// <param name="filename">Settings file name.</param>
        public void SaveSettings(string filename)
        {
            int errorCode = WorkerImports.WrkrSaveSettings(ISISid, filename);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Loads the scanner settings.
        /// </summary>
        /// <param name="filename">Settings file name</param>
        public void LoadSettings(string filename)
        {
            int errorCode = WorkerImports.WrkrLoadSettings(ISISid, filename);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Opens a driver-supplied setup dialog box on the current device.
        /// </summary>
        public void Setup()
        {
            // Zero for both the window handle and the option flags; the overload taking
            // SetupOptions passes its value in the third argument instead.
            int errorCode = WorkerImports.WrkrSettingsDialog(ISISid, 0, (int)SetupOptions.Normal);
            if(errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Opens a driver-supplied setup dialog box on the current device.
        /// </summary>
        /// <param name="setupOption">Indicates which options to show in the setup dialog.</param>
        public void Setup(SetupOptions setupOption)
        {
            int errorCode = WorkerImports.WrkrSettingsDialog(ISISid, 0, (int)setupOption);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Opens a driver-supplied setup dialog box on the current device.
        /// </summary>
        /// <param name="windowHandle">The window handle to which the dialog box will be modal.</param>
        /// <param name="setupOption">Indicates whether the scanner settings dialog box, image processing settings dialog box, or both should be displayed.</param>
        public void Setup(int windowHandle, SetupOptions setupOption)
        {
            int errorCode = WorkerImports.WrkrSettingsDialog(ISISid, windowHandle, (int)setupOption);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Gets whether or not the device driver has been loaded for the current device.
        /// </summary>
        public bool DriverLoaded
        {
            get
            {
                bool pData;
                // The worker's error code is discarded here, so a failure reports whatever pData
                // holds instead of raising an error.
                WorkerImports.WrkrGetScannerLoaded(ISISid, out pData);
                return pData;
            }
        }

        /// <summary>
        /// Begins a batch scanning pass using the device's batch page limit and retrieves the scanned data.
        /// </summary>
        /// <remarks>
        /// The batch scanning pass continues until the device's batch page limit is reached or the user cancels the pass.
        /// </remarks>
        public void ScanBatch()
        {
            int errorCode = WorkerImports.WrkrScanBatch(ISISid);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Begins a single scanning pass and retrieves the scanned data.
        /// </summary>
        public void ScanSingle()
        {
            int errorCode = WorkerImports.WrkrScanSingle(ISISid);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Requests the current device to stop fetching immediately.
        /// </summary>
        public void Cancel()
        {
            // The parameterless overload always requests an immediate stop, matching Cancel(true).
            int errorCode = WorkerImports.WrkrCancel(ISISid, true);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Requests the current device to stop fetching after the current page is complete, or immediately when passed with an argument of true.
        /// </summary>
        /// <param name="immediate">
        /// Passing true requests that the scanning operation be cancelled immediately.
        /// Passing false requests that the scanning operation be cancelled after the current page is complete.
        /// </param>
        public void Cancel(bool immediate)
        {
            int errorCode = WorkerImports.WrkrCancel(ISISid, immediate);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }

        /// <summary>
        /// Clears scan ahead pages, if any.
        /// </summary>
        public void ClearScanAheadPages()
        {
            int errorCode;
            int returnPages;
            // The number of pages cleared comes back in returnPages but is not passed on to the
            // caller.
            errorCode = WorkerImports.WrkrClearScanAheadPages(ISISid, out returnPages);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }
        /// <summary>
        /// Hidden from the Windows Forms designer property grid because it is an object of its own,
        /// not a simple value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Setting Setting
        {
            get
            {
                return lclScannerSetting;
            }
        }

        /// <summary>
        /// Gets a list of supported drivers and models.
        /// </summary>
        public void GetDriversAndScannerModels(out DriverAndScannerList driverAndScannerList)
        {
            // The list is created before any native call, so the caller always receives a list
            // object, which stays empty when the first call returns no driver.
            driverAndScannerList = new DriverAndScannerList();

            int errorCode;
            IntPtr ptrdrivername;
            IntPtr ptrscannermodel;

            errorCode = WorkerImports.WrkrGetFirstDriverAndScanner(ISISid, out ptrdrivername, out ptrscannermodel);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            // Enumeration ends when the worker returns a zero driver-name pointer. The model
            // pointer is read without a check, so a zero model pointer gives a null ScannerModel
            // for that entry.
            while (ptrdrivername != IntPtr.Zero)
            {
                string name = Marshal.PtrToStringAnsi(ptrdrivername);
                string model = Marshal.PtrToStringAnsi(ptrscannermodel);
                DriverAndScanner dasitem = new DriverAndScanner();
                dasitem.DriverName = name;
                dasitem.ScannerModel = model;
                driverAndScannerList.Add(dasitem);
                // The worker keeps the enumeration position between the First and Next calls, so
                // two enumerations on the same instance must not be interleaved.
                errorCode = WorkerImports.WrkrGetNextDriverAndScanner(ISISid, out ptrdrivername, out ptrscannermodel);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets a list of connected drivers and models.
        /// </summary>
        public void GetConnectedDriversAndScannerModels(out DriverAndScannerList driverAndScannerList)
        {
            driverAndScannerList = new DriverAndScannerList();

            int errorCode;
            IntPtr ptrdrivername;
            IntPtr ptrscannermodel;

            // Same loop as GetDriversAndScannerModels, but it uses the worker's connected-device
            // enumeration, so only devices it reports as connected appear.
            errorCode = WorkerImports.WrkrGetFirstConnectedDriverAndScanner(ISISid, out ptrdrivername, out ptrscannermodel);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            while(ptrdrivername != IntPtr.Zero)
            {
                string name = Marshal.PtrToStringAnsi(ptrdrivername);
                string model = Marshal.PtrToStringAnsi(ptrscannermodel);
                DriverAndScanner dasitem = new DriverAndScanner();
                dasitem.DriverName = name;
                dasitem.ScannerModel = model;
                driverAndScannerList.Add(dasitem);
                errorCode = WorkerImports.WrkrGetNextConnectedDriverAndScanner(ISISid, out ptrdrivername, out ptrscannermodel);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets or sets the string used for locating scanner drivers.
        /// </summary>
        public string DriverDirectory
        {
            get
            {
                int errorCode;
                string driverDirectory = "";
                IntPtr ptrDriverDirectory;
                errorCode = WorkerImports.WrkrGetDriverDirectory(ISISid, out ptrDriverDirectory);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                // Returns null if the worker leaves the pointer at zero.
                driverDirectory = Marshal.PtrToStringAnsi(ptrDriverDirectory);
                return driverDirectory;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutDriverDirectory(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets the default driver directory string.
        /// </summary>
        public string DriverDirectoryDefault
        {
            get
            {
                int errorCode;
                string defDriverDirectory = "";
                IntPtr ptrDefDriverDirectory;
                errorCode = WorkerImports.WrkrGetDriverDirectoryDefault(ISISid, out ptrDefDriverDirectory);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                defDriverDirectory = Marshal.PtrToStringAnsi(ptrDefDriverDirectory);
                return defDriverDirectory;
            }
        }

        /// <summary>
        /// Unloads the current scanner.
        /// </summary>
        public void Unload()
        {
            int errorCode = WorkerImports.WrkrUnloadScanner(ISISid);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
        }
    }
}
