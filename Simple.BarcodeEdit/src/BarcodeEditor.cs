using System;
using System.Drawing;
using System.IO;

using Simple.FileEditor;

using Drarivan.BarcodeXpressSdk;          // for barcode xpress
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;            // for loading images
using Atalasoft.Barcoding.Reading;        // for atalasoft reader


namespace Simple.BarcodeEdit {
    /// <summary>
    /// Reads barcodes from the current Image with one of two engines. When EnableBarX is on,
    /// Barcode Xpress is used and Atalasoft is skipped; otherwise the Atalasoft reader runs with
    /// BarcodeOptions.
    /// </summary>
    public class BarcodeEditor : FileBase  {

      #region Member variables
        private BarcodeXpress _barX;                                      // the barcode scanner
        private bool _EnableBarX = false;

        private Array _bxTypes;                                           // bit bucket of barcode objects for barcode Xpress

        private string[] _BarcodeTypes;                                   // types of found barcodes. (ToString()) to get a text value.

        private string _Image = string.Empty;                             // location of the file

        private int _BarcodeCount = 1;                                    // maximum number of barcodes to find

        private AtalaImage _ataImage;                                     // the image to check for barcodes
        public BarcodeStats[] BarcodeResults = new BarcodeStats[0];       // overall results from an image

        private BarCode[] ataResult;
        private Result[] bxResult;

        ReadOpts BarcodeOptions = new ReadOpts();                    // controls the reading of barcodes
        private BarCodeReader Reader;

        private bool _EnhancedAnalysis;
#endregion


#region properties
    /// <summary>
    /// An empty path loads nothing. Setting EnhancedAnalysis to false here puts the fast scan
    /// options in place.
    /// </summary>
    public BarcodeEditor(string ImageFile="") {
        if(ImageFile.Length > 0)
            Image = ImageFile;
        EnhancedAnalysis = false;
        }

    public string Image {
        get { return _Image; }
        set {
            // Assigning the same path again does nothing, so the image is not reloaded. A path
            // that does not exist is ignored and the previous image stays loaded.
            if(value != _Image) {               // check to see if a NEW file, not just re-processing the same piece
                if(System.IO.File.Exists(value)) {         // insure the file is good
                    _Image = value;
                    // Assigning ataImage also builds a new reader, so the reader always points at
                    // the image just loaded.
                    if(_ataImage != null) _ataImage.Dispose();   // release the previous image
                    ataImage = new AtalaImage(_Image);   // tie the image to the image engine
                    }
                }
            }
        }

    public int BarcodeCount {
        get { return _BarcodeCount; }
        set {
            _BarcodeCount = value;                      // save the value
            // Only the Atalasoft options get this limit. The Barcode Xpress path does not use it.
            BarcodeOptions.ScanBarsToRead = _BarcodeCount;  // set the reader to automatically stop
            }
        }

    public bool EnableBarX {
        get { return _EnableBarX; }
        set {
            _EnableBarX=value;
            // The scanner is created only once while enabled. Disabling it disposes it, and
            // enabling it again builds a new one.
            if(_EnableBarX && _barX == null) {
                _barX = new BarcodeXpress();             // create the barcode reading object
                _barX.Licensing.SetSolutionName("YOUR_SOLUTION_NAME");
                _barX.Licensing.SetSolutionKey(     0L, 0L, 0L, 0L);  // solution license key
                _barX.Licensing.SetOEMLicenseKey( "YOUR_OEM_LICENSE_KEY");

                }
            else {
                    if(!_EnableBarX && _barX != null) {
                        _barX.Dispose();                        // get rid of the scanner
                        _barX = null;
                        }
                }
            }
        }

    public string BarcodeTypes {                  // type of barcode to search for
        get { return string.Join("|",_BarcodeTypes); }
        set {
            // An empty string splits into one empty name, which matches no case: no symbology is
            // added and _bxTypes holds one default slot.
            _BarcodeTypes = value.Split('|');                  // convert to an array

            // create a bit bucket array of barcode types, for Barcode Xpress
            _bxTypes = new BarcodeType[_BarcodeTypes.Length];

            int i = 0;
            foreach(string s in _BarcodeTypes) {

                // Symbology bits are OR'd in and this setter never clears them, so assigning
                // BarcodeTypes again widens the Atalasoft search. It does not replace it. Names
                // that match no case are skipped.
                switch(s) {
                    // The index i moves only for names that map to a Barcode Xpress type, so
                    // _bxTypes is filled from the front. Slots past i keep the array's default
                    // value, because the array is sized for every name given.
                    case "Unknown or all" : BarcodeOptions.Symbology |= Symbologies.All; _bxTypes.SetValue(BarcodeType.BarcodeUnknown, i++); break;
                    case "Australian Post 4 State" : BarcodeOptions.Symbology |= Symbologies.AustraliaPost4State; _bxTypes.SetValue(BarcodeType.AustraliaPost4State2of5, i++); break;
                    case "Codabar" : BarcodeOptions.Symbology |= Symbologies.Codabar; _bxTypes.SetValue(BarcodeType.Codabar, i++); break;
                    // Some names (Code 11, Micro QRCode, Planet, RSS14, RSSLimited, Telepen) add
                    // only an Atalasoft symbology. Others (EAN 128, INVERT, IATA, Datalogic, BCD
                    // Matrix, Matrix 2 of 5, Aztec) add only a Barcode Xpress type, so each engine
                    // searches for a different set.
                    case "Code 11" : BarcodeOptions.Symbology |= Symbologies.Code11; break;
                    case "Code 128" : BarcodeOptions.Symbology |= Symbologies.Code128; _bxTypes.SetValue(BarcodeType.Code128, i++); break;
                    case "Code 32" : BarcodeOptions.Symbology |= Symbologies.Code32; _bxTypes.SetValue(BarcodeType.Code32, i++); break;
                    case "Code 39" :
                    case "Code 39 (3 of 9)" : BarcodeOptions.Symbology |= Symbologies.Code39; _bxTypes.SetValue(BarcodeType.Code39, i++); break;
                    case "Code 39 Extended" : BarcodeOptions.Symbology |= Symbologies.Code39; _bxTypes.SetValue(BarcodeType.Code39Extended, i++); break;
                    case "Code 93" : BarcodeOptions.Symbology |= Symbologies.Code93;  _bxTypes.SetValue(BarcodeType.Code93, i++); break;
                    case "Code 93 Extended" : BarcodeOptions.Symbology |= Symbologies.Code93; _bxTypes.SetValue(BarcodeType.Code93Extended, i++); break;
                    case "DataMatrix" : BarcodeOptions.Symbology |= Symbologies.DataMatrix; _bxTypes.SetValue(BarcodeType.DataMatrix, i++); break;
                    case "EAN 13" : BarcodeOptions.Symbology |= Symbologies.EAN13; _bxTypes.SetValue(BarcodeType.EAN13, i++); break;
                    case "EAN 8" : BarcodeOptions.Symbology |= Symbologies.EAN8; _bxTypes.SetValue(BarcodeType.EAN8, i++); break;
                    case "EAN 128/UCC 128" : _bxTypes.SetValue(BarcodeType.EAN128, i++); break;
                    case "Industry 2 of 5" : BarcodeOptions.Symbology |= Symbologies.Industrial2of5; _bxTypes.SetValue(BarcodeType.Industrial2of5, i++); break;
                    case "IntelligentMail" : BarcodeOptions.Symbology |= Symbologies.IntelligentMail; _bxTypes.SetValue(BarcodeType.IntelligentMail, i++); break;
                    case "Interleaved 2 of 5" : BarcodeOptions.Symbology |= Symbologies.Interleaved2of5; _bxTypes.SetValue(BarcodeType.Interleaved2of5, i++); break;
                    case "INVERT 2 of 5" : _bxTypes.SetValue(BarcodeType.INVERT2of5, i++); break;
                    case "Micro QRCode" : BarcodeOptions.Symbology |= Symbologies.MicroQRCode; break;
                    case "Patch Code" : BarcodeOptions.Symbology |= Symbologies.Patch; _bxTypes.SetValue(BarcodeType.Patch, i++); break;
                    case "PDF417" : BarcodeOptions.Symbology |= Symbologies.PDF417; _bxTypes.SetValue(BarcodeType.PDF417, i++); break;
                    case "Planet" : BarcodeOptions.Symbology |= Symbologies.Planet; break;
                    case "Add 2" : BarcodeOptions.Symbology |= Symbologies.EAN2Extension; _bxTypes.SetValue(BarcodeType.AddOn2, i++); break;
                    case "Add 5" : BarcodeOptions.Symbology |= Symbologies.EAN5Extension; _bxTypes.SetValue(BarcodeType.AddOn5, i++); break;
                    case "PostNet" : BarcodeOptions.Symbology |= Symbologies.PostNet; _bxTypes.SetValue(BarcodeType.POSTNET, i++); break;
                    case "QR Code" : BarcodeOptions.Symbology |= Symbologies.QRCode; _bxTypes.SetValue(BarcodeType.QRCode, i++); break;
                    case "Royal Post 4 State" : BarcodeOptions.Symbology |= Symbologies.RoyalMail4StateCustomer; _bxTypes.SetValue(BarcodeType.RoyalMail4StateCustomer, i++); break;
                    case "RSS14" : BarcodeOptions.Symbology |= Symbologies.RSS14; break;
                    case "RSSLimited" : BarcodeOptions.Symbology |= Symbologies.RSSLimited; break;
                    case "Telepen" : BarcodeOptions.Symbology |= Symbologies.Telepen; break;
                    case "UPC-A" : BarcodeOptions.Symbology |= Symbologies.UPCA; _bxTypes.SetValue(BarcodeType.UPCA, i++); break;
                    case "UPC-E" : BarcodeOptions.Symbology |= Symbologies.UPCE; _bxTypes.SetValue(BarcodeType.UPCE, i++); break;
                    case "IATA 2 of 5" : _bxTypes.SetValue(BarcodeType.IATA2of5, i++); break;
                    case "Datalogic 2 of 5" : _bxTypes.SetValue(BarcodeType.Datalogic2of5, i++); break;
                    case "BCD Matrix" : _bxTypes.SetValue(BarcodeType.BCD_Matrix, i++); break;
                    case "Matrix 2 of 5" : _bxTypes.SetValue(BarcodeType.Matrix2of5, i++); break;
                    case "Aztec" : _bxTypes.SetValue(BarcodeType.Aztec, i++); break;
                    default : break;
                    }
                }
            }
        }

    public AtalaImage ataImage {                      // the currently loaded image
        get { return _ataImage; }
        set {
            _ataImage = value;
            if(_ataImage != null) Reader = new BarCodeReader(_ataImage);      // create the barcode reader
            }
        }


/// <summary>
/// Slows down the analysis from the default. Since default is fast,
/// the secondary analysis can check more barcode types and more orientations.
/// </summary>
    public bool EnhancedAnalysis {
        get { return _EnhancedAnalysis; }
        set {
            _EnhancedAnalysis = value;
            if(_EnhancedAnalysis) {
                // Thorough mode reads every 2nd line in six directions, against every 5th line
                // left-to-right only in fast mode, so it costs more time per image.
                BarcodeOptions.ReadingQuality = ReadingQuality.High;       // low quality = fast, high quality = accurate
                BarcodeOptions.ScanInterval = 2;  // bars reading = every nth line
                BarcodeOptions.Direction = Directions.LeftRight | Directions.RightLeft | Directions.TopDown | Directions.BottomUp | Directions.DiagonalLeftRight | Directions.DiagonalRightLeft ;  // orientation to read barcodes 
                }
            else {
                BarcodeOptions.ReadingQuality = ReadingQuality.Low;       // low quality = fast, high quality = accurate
                BarcodeOptions.ScanInterval = 5;  // seach every nth line for bars
                BarcodeOptions.Direction = Directions.LeftRight ;  // orientation to read barcodes 
                }
            }
        }
#endregion

/// <summary>
/// grabs all the barcodes encountered and creates a simple list seperated by pipe chars.
/// no other information is included.
/// </summary>
/// <returns></returns>
    public string GetResultString() {
        string s=string.Empty;
        // Each value is prefixed with a pipe. For values A and B this builds "|A|B", and
        // Substring(1) then gives "A|B".
        foreach (BarcodeStats bs in BarcodeResults) {
            s += "|" + bs.Value;
            }
        // A single empty value leaves s as "|", and Substring(1) then returns an empty string as
        // well.
        if(string.IsNullOrEmpty(s)) return string.Empty;  // no results found
        return s.Substring(1);      // skip the beginning pipe char
        }

 #region barcode recognition functions

/// <summary>
/// Use the image to find barcodes.
/// This stores the barcode information in the Value field and the type.
/// </summary>
    public void RecognizeBarcodes() {
        // This branch returns early. ataResult is not touched, so it still holds whatever an
        // earlier Atalasoft run left there.
        if(_EnableBarX) {  // use barcode Xpress
        // If BarcodeTypes was never set, search for any type.
        if(_bxTypes == null) {
            _bxTypes = new BarcodeType[1];
            _bxTypes.SetValue(BarcodeType.BarcodeUnknown,0);
            }
        _barX.reader.BarcodeTypes = _bxTypes;

        // The read area is reset on every call so that an earlier area does not carry over.
            _barX.reader.Area = new Rectangle(0,0,0,0);     // the area of the image to use
            try  {
                using(Bitmap bmp = _ataImage.ToBitmap())
                    bxResult = _barX.reader.Analyze(bmp);
                }
            catch {                                                  // ignore errors for images we cannot work on
                bxResult = new Result[0];
                }
            // The array matches the number of codes found, and Sequence is each code's position in
            // the engine's result order.
            BarcodeResults = new BarcodeStats[bxResult.Length]; // 0/1/n barcodes found
            int j=0;
            foreach (Result result in bxResult) { // pull out the barcode info
                BarcodeStats bs = new BarcodeStats();
                bs.Sequence = j;
                bs.Value = result.BarcodeValue;
                bs.BarcodeType = result.BarcodeType.ToString();
                bs.CheckSumOK = result.ValidCheckSum;
                bs.Confidence = result.Confidence;
                bs.Engine = "Drarivan";
                bs.x = result.Area.X;
                bs.y = result.Area.Y;
                bs.w = result.Area.Width;
                bs.h = result.Area.Height;
                BarcodeResults[j] = bs;
                j++;
                }
            return;
            }

        // no options, no need to try
        if(BarcodeOptions.Symbology == 0 || Reader==null) return;

        // Cleared first so that a later read of ataResult never shows the previous image's codes.
        ataResult = null;                   // drop old results
        try {
            ataResult = Reader.ReadBars(BarcodeOptions);
            }
        catch {                                   // ignore errors for images we cannot work on
            ataResult = new BarCode[0];
            }


        BarcodeResults = new BarcodeStats[ataResult.Length];
        // translate the Atalasoft results into the common structure
        int i = 0;                                                   // next index to store results
        foreach (BarCode bc in ataResult) {                      // the symbol found
            BarcodeStats bs = new BarcodeStats();
            bs.Sequence = i;
            bs.Value = bc.DataString;
            bs.BarcodeType = bc.Symbology.ToString();
            // This engine gives no confidence score, so one is made from the check-digit position.
            // A check position of 0 or more gives 99, and -1 gives 0.
            bs.CheckSumOK = (bc.CheckCharPos >= 0);  // -1 = failure, otherwise loc of check digit
            if(bs.CheckSumOK)
                bs.Confidence = 99;
            else
                bs.Confidence = 0;
            bs.Engine = "Atalasoft";
            bs.x = bc.BoundingRect.X;
            bs.y = bc.BoundingRect.Y;
            bs.h = bc.BoundingRect.Height;
            bs.w = bc.BoundingRect.Width;
            BarcodeResults[i] = bs;          // store in the right slot
            i++;
            }
        }

/// <summary>
/// stuffs all found barcode types into the request, uses enhanced scanning, and grabs the first barcode.
/// </summary>
/// <param name="ImageFile"></param>
/// <returns></returns>
    public string GetFirstBarcode(string ImageFile) {
        Image = ImageFile;
        EnhancedAnalysis=true;
        // This overwrites any symbology chosen through BarcodeTypes, and the All setting stays in
        // place for later calls. EnhancedAnalysis also stays on.
        BarcodeOptions.Symbology = Symbologies.All;
        RecognizeBarcodes();
        // The results of the engine that did the scanning.
        if(BarcodeResults != null && BarcodeResults.Length>0) {
            return BarcodeResults[0].Value;
            }
        return string.Empty;
        }
#endregion

}

/// <summary>
/// One found barcode in a shared shape for both engines. Engine names its source. x, y, w and h are
/// the bounding box in image pixels as the engine reports it.
/// </summary>
public class BarcodeStats {
    public int Sequence;
    public string Value=string.Empty;
    public string BarcodeType=string.Empty;
    public string Engine=string.Empty;
    public int Confidence;
    public bool CheckSumOK;
    public int x;
    public int y;
    public int w;
    public int h;
    }
}
