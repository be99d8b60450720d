namespace Drarivan.ISISXpressSdk
{
    /// <summary>
    /// Represents the scanning surface the device will use and virtual document type it will scan.
    /// </summary>
    public enum Source
    {
        /// <summary>
        /// The device automatically selects the document input source.
        /// </summary>
        Automatic = 0,
        /// <summary>
        /// The device will scan from a transparency unit / adapter.
        /// </summary>
        Transparency = 1,
        /// <summary>
        /// The device will scan from the platen / flatbed / scanbed.
        /// </summary>
        Flatbed = 2,
        /// <summary>
        /// The device will scan from the feeder / automatic document feeder (ADF).
        /// </summary>
        Feeder = 3,
        /// <summary>
        /// This device is capable of scanning both sides of the document at the same time.
        /// </summary>
        Duplex = 4,
        /// <summary>
        /// This device is capable of scanning the back side of the document first (mirrored image), followed by the front side of the document.
        /// </summary>
        BackFront = 5,
        /// <summary>
        /// This device is capable of scanning the back side of the document only.
        /// </summary>
        BackOnly = 6
    }
}
