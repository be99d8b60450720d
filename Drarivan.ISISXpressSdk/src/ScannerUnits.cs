namespace Drarivan.ISISXpressSdk
{
    /// <summary>
    /// Units for the scan offsets (Scanner.HorizontalUnit, Scanner.VerticalUnit), in TWAIN's ICAP_UNITS order.
    /// </summary>
    public enum UnitsOfMeasured
    {
        /// <summary>
        /// Inches.
        /// </summary>
        Inches = 0,
        /// <summary>
        /// Centimeters.
        /// </summary>
        Centimeters = 1,
        /// <summary>
        /// Picas.
        /// </summary>
        Picas = 2,
        /// <summary>
        /// Points.
        /// </summary>
        Points = 3,
        /// <summary>
        /// Twips.
        /// </summary>
        Twips = 4,
        /// <summary>
        /// Pixels.
        /// </summary>
        Pixels = 5
    };

    /// <summary>
    /// Compression used when saving output images (Scanner.CompressionType), in the order of FileTypeInfo.
    /// </summary>
    public enum CompressionTypeInfo
    {
        /// <summary>
        /// Uncompressed.
        /// </summary>
        None = 0,
        /// <summary>
        /// RLE (PackBits).
        /// </summary>
        PackBits = 1,
        /// <summary>
        /// Group 3 Fax.
        /// </summary>
        Group3 = 2,
        /// <summary>
        /// Group 3 Fax, modified.
        /// </summary>
        Group3Modified = 3,
        /// <summary>
        /// Group 4 Fax.
        /// </summary>
        Group4 = 4,
        /// <summary>
        /// JPEG.
        /// </summary>
        Jpeg = 5
    };
}
