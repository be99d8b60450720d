/*
 * Wraps an ISIS scanner SDK object for a WPF window. The constructor takes the owner window's
 * native handle and sets licensing before any scanner call. ScanSelect shows the device chooser.
 * ScanSettings shows the setup dialog and captures the resulting settings as text in
 * ScannerSettings.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Drarivan.ISISXpressSdk;
using Simple.FileFunctions;

namespace Simple.ScanControls.ISIS
{
    public class ISISScan
    {
        
        private string _ScannerSettings = string.Empty;
        public string ScannerSettings 
        {
            get { return _ScannerSettings; }
            set
            {
               _ScannerSettings = value;              
            }
        }

        private IsisXpress ix = new IsisXpress();

        /// <summary>
        /// Stays IntPtr.Zero when the constructor gets a null window, and is passed as-is to both
        /// dialogs.
        /// </summary>
        IntPtr hWnd;

        public ISISScan(Window ParentWindow)
        {
            if (ParentWindow != null)
            {
                hWnd = new WindowInteropHelper(ParentWindow).Handle;
            }
            ix.Licensing.SetSolutionName("YOUR_SOLUTION_NAME");
            ix.Licensing.SetSolutionKey(0x00000000, 0x00000000, 0x00000000, 0x00000000);
            ix.Licensing.SetOEMLicenseKey("YOUR_OEM_LICENSE_KEY");
        }
    
        public void ScanSelect()
        {
           
            // Any exception from the chooser is swallowed, so the caller gets no sign that
            // selection failed.
            try
            {
                ix.Scanner.Select(hWnd);
            }
            catch
            { }
            
        }

        public void ScanSettings()
        {
            try
            {
                ix.Scanner.Setup((int)hWnd, SetupOptions.Normal);
            }
            catch
            { }

            // SaveSettings writes to a path, so settings go through a temporary text file that is
            // read back into ScannerSettings and then deleted; this runs even when Setup threw,
            // because that exception is swallowed.
            string tempFile = Files.TempFileExt("txt", "Brightleaf Labs");

            ix.Scanner.SaveSettings(tempFile);

            _ScannerSettings = System.IO.File.ReadAllText(tempFile);

            System.IO.File.Delete(tempFile);
        }
    }
}
