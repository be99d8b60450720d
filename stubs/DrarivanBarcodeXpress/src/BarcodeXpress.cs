// Stand-in for outside code: Drarivan.BarcodeXpressSdk (the Barcode Xpress barcode SDK). Plain replacement written
// from the callers in Simple.BarcodeEdit/src/BarcodeEditor.cs. Its licensing accepts no key, so the engine is never
// licensed here and refuses to analyze.
using System;
using System.Drawing;

namespace Drarivan.BarcodeXpressSdk
{
	/// <summary>The licence exception of the SDK.</summary>
	public class LicensingException : System.ComponentModel.LicenseException
	{
		public LicensingException(string message) : base(typeof(BarcodeXpress), null, message) { }
	}

	public enum BarcodeType
	{
		BarcodeUnknown = 0, AustraliaPost4State2of5, Codabar, Code128, Code32, Code39, Code39Extended, Code93,
		Code93Extended, DataMatrix, EAN13, EAN8, EAN128, Industrial2of5, IntelligentMail, Interleaved2of5, INVERT2of5,
		Patch, PDF417, AddOn2, AddOn5, POSTNET, QRCode, RoyalMail4StateCustomer, UPCA, UPCE, IATA2of5, Datalogic2of5,
		BCD_Matrix, Matrix2of5, Aztec
	}

	/// <summary>The licence API: no key is accepted here.</summary>
	public class Licensing
	{
		public void SetSolutionName(string name) { Refuse(); }
		public void SetSolutionKey(long key1, long key2, long key3, long key4) { Refuse(); }
		public void SetOEMLicenseKey(string key) { Refuse(); }

		private static void Refuse()
		{
			throw new LicensingException("Barcode Xpress: this licence key is not valid.");
		}
	}

	/// <summary>One found barcode.</summary>
	public class Result
	{
		public string BarcodeValue { get; set; }
		public BarcodeType BarcodeType { get; set; }
		public bool ValidCheckSum { get; set; }
		public int Confidence { get; set; }
		public Rectangle Area { get; set; }
	}

	/// <summary>The reader of the engine; an unlicensed engine reads nothing.</summary>
	public class Reader
	{
		public Array BarcodeTypes { get; set; }
		public Rectangle Area { get; set; }

		public Result[] Analyze(Bitmap bitmap)
		{
			throw new LicensingException("Barcode Xpress is not licensed.");
		}
	}

	/// <summary>The engine component.</summary>
	public class BarcodeXpress : IDisposable
	{
		public BarcodeXpress()
		{
			Licensing = new Licensing();
			reader = new Reader();
		}

		public Licensing Licensing { get; }
		public Reader reader { get; }

		public void Dispose() { }
	}
}
