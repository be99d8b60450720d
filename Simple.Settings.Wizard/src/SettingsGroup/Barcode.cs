/*
 * Holds the Barcode group's settings as properties that XmlSerializer writes to and reads from the
 * settings file under the element names in their attributes. Each property is backed by a private
 * field whose initializer supplies its default. Every setter compares the incoming value with the
 * stored one. Only on a change does it store the value and raise PropertyChanged through
 * NotificationExtensions.Notify, so writing the same value again stays silent. BarcodeEngine also
 * calls back into SettingsRoot, inherited from SettingsBase, with the current BarcodeType before
 * its notification goes out.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// These are all the settings in the Barcode group
    /// that will be serailized into the settings file.
    /// </summary>
    public class Barcode : SettingsBase, INotifyPropertyChanged 
    {

        /// <summary>
        /// XmlSerializer builds the object with its parameterless constructor, so these
        /// initializers are the values kept for any element missing from the file; for example, a
        /// file without BARCODE_CONFIDENCE loads with 25.
        /// </summary>
        private string _BarcodeType = "Unknown or all";
        private bool _BarcodeDelete = false;
        private int _BarcodePages = 0;
        private string _BadBarcodes = "Use Barcode Value";
        private int _BarcodeConfidence = 25;
        private int _BarcodeEngine = 0;
        private bool _BarcodeChecksum = false;
        private bool _BarcodeChecksumDelete = false;
        private bool _BarcodeEnhanced = true;

        /// <summary>
        /// Raised only after a backing field has really changed, and XmlSerializer does not write
        /// events, so handlers never reach the settings file.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The file stores this element name, not the property name, so renaming the property keeps
        /// old files loading while changing this string does not.
        /// </summary>
        [XmlElement("BARCODE_TYPE")]
        public string BarcodeType
        {
            get { return _BarcodeType; }
            set
            {
                // String inequality compares content, so on a fresh instance, assigning "Unknown
                // or all" neither stores nor notifies.
                if (this._BarcodeType != value)
                {
                    this._BarcodeType = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeType);
                }
            }
        }

        [XmlElement("BARCODE_DELETE")]
        public bool BarcodeDelete
        {
            get { return _BarcodeDelete; }
            set
            {
                if (this._BarcodeDelete != value)
                {
                    this._BarcodeDelete = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeDelete);
                }
            }
        }

        [XmlElement("BARCODE_PAGES")]
        public int BarcodePages
        {
            get { return _BarcodePages; }
            set
            {
                if (this._BarcodePages != value)
                {
                    this._BarcodePages = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodePages);
                }
            }
        }

        [XmlElement("BAD_BARCODES")]
        public string BadBarcodes
        {
            get { return _BadBarcodes; }
            set
            {
                if (this._BadBarcodes != value)
                {
                    this._BadBarcodes = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BadBarcodes);
                }
            }
        }

        [XmlElement("BARCODE_CONFIDENCE")]
        public int BarcodeConfidence
        {
            get { return _BarcodeConfidence; }
            set
            {
                if (this._BarcodeConfidence != value)
                {
                    this._BarcodeConfidence = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeConfidence);
                }
            }
        }

        [XmlElement("BARCODE_ENGINE")]
        public int BarcodeEngine
        {
            get { return _BarcodeEngine; }
            set
            {
                if (this._BarcodeEngine != value)
                {
                    this._BarcodeEngine = value;
                    // With no root attached, the new engine is still stored and announced; only
                    // the callback is skipped.
                    if (SettingsRoot != null)
                    {
                        // The field has already been updated, so anything reading BarcodeEngine
                        // during this call sees the new engine, while BarcodeType is passed
                        // unchanged.
                        SettingsRoot.BarcodeSetSelected(BarcodeType); // Must set the code engine to be able to set the code type
                    }

                    // Listeners learn of the engine change only after the root callback has
                    // returned.
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeEngine);
                }
            }
        }

        [XmlElement("BARCODE_CHECKSUM")]
        public bool BarcodeChecksum
        {
            get { return _BarcodeChecksum; }
            set
            {
                if (this._BarcodeChecksum != value)
                {
                    this._BarcodeChecksum = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeChecksum);
                }
            }
        }

        [XmlElement("BARCODE_CHECKSUM_DELETE")]
        public bool BarcodeChecksumDelete
        {
            get { return _BarcodeChecksumDelete; }
            set
            {
                if (this._BarcodeChecksumDelete != value)
                {
                    this._BarcodeChecksumDelete = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeChecksumDelete);
                }
            }
        }

        [XmlElement("BARCODE_ENHANCED")]
        public bool BarcodeEnhanced
        {
            get { return _BarcodeEnhanced; }
            set
            {
                if (this._BarcodeEnhanced != value)
                {
                    this._BarcodeEnhanced = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeEnhanced);
                }
            }
        }

    }
}
