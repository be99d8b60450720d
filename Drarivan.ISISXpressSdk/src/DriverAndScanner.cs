using System.Collections.Generic;

namespace Drarivan.ISISXpressSdk
{
    /// <summary>
    /// One driver and scanner model pair, as listed by Scanner.GetDriversAndScannerModels.
    /// </summary>
    public class DriverAndScanner
    {
        /// <summary>
        /// Name of the ISIS driver.
        /// </summary>
        public string DriverName { get; set; }
        /// <summary>
        /// Scanner model the driver serves.
        /// </summary>
        public string ScannerModel { get; set; }
    }

    /// <summary>
    /// List of driver and scanner model pairs.
    /// </summary>
    public class DriverAndScannerList : List<DriverAndScanner>
    {
    }
}
