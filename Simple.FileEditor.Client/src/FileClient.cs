/*
 * COM-visible facade that forwards document work (splitting, merging, converting, saving pages,
 * PDF text and printing) to an imaging file client, and OCR to an OCR editor. Both inner objects
 * are built lazily on first use. E-mail and regex calls go to static helpers instead. One inner
 * file client lives as long as this object, so PdfPassword, JPEG, PDF resolution and file-naming
 * settings set here apply to later calls on the same instance. ConfigFile is the only state kept
 * in this class, and ShowWizard updates it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using Atalasoft.Imaging.Codec;
using Simple.FileFunctions;
using Simple.ImageEdit;
using Simple.OCREdit;
using Simple.Settings.Wizard;
namespace Simple.FileEditor.Client
{
	[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("5EF0BC10-1876-4EE9-97F9-7FAFCB701A08"), ComDefaultInterface(typeof(iFileClient)), ProgId("FileEditorClient")]
	public class FileClient : iFileClient
	{
		
		/// <summary>
		/// Created on first use through fc and then reused, so values set through the forwarding
		/// properties all reach the same object.
		/// </summary>
		private Simple.ImageEdit.FileClient _fc;
		
		private Simple.OCREdit.OCREditor _imgOCR;
		
		private string _ConfigFile = string.Empty;
		
		public FileClient()
		{
			// Runs on every construction, before either inner object exists, because both are
			// built lazily.
			Atalasoft.Licensing.AtalaLicense.SetAssemblyLicense( "<LICENSE_PLACEHOLDER>" );
		}
		
		private Simple.ImageEdit.FileClient fc
		{
			get
			{
				if ( _fc == null )
				{
					_fc = new Simple.ImageEdit.FileClient();
				}
				return _fc;
			}
		}
		
		private Simple.OCREdit.OCREditor imgOCR
		{
			get
			{
				if ( _imgOCR == null )
				{
					_imgOCR = new Simple.OCREdit.OCREditor();
				}
				return _imgOCR;
			}
		}
		
		public void New()
		{
		}
		
		public ImageDecoder GetImageDecoder( string FilePath )
		{
			return fc.GetImageDecoder( FilePath );
		}
		
		public ImageEncoder GetImageEncoder( string FilePath )
		{
			return fc.GetImageEncoder( FilePath );
		}

		public string PdfPassword
		{
			get
			{
				return fc.PdfPassword;
			}
			set
			{
				fc.PdfPassword = value;
			}
		}
		
		public bool IsNativePDFPage( string fileName, int PageNum )
		{
			return fc.IsNativePDFPage( fileName, PageNum );
		}
		
		public void PrintPDF( string fileName, bool showDialog = false )
		{
			fc.PrintPDF( fileName, showDialog );
		}
		
		public void EmailFiles( ref string[] SourceFiles, string EmailAddress = "", string Subject = "", string Body = "" )
		{
			// Empty defaults for address, subject and body are passed to the mail helper
			// unchanged.
			MAPIMail.EmailFiles( SourceFiles, EmailAddress, Subject, Body );
		}
		
		public string FixPDF( string fileName, string fixedFileName )
		{
			return fc.FixPDF( fileName, fixedFileName );
		}
		
		public bool AppendFiles( string SourceFile, string DestFile )
		{
			return fc.AppendFiles( SourceFile, DestFile );
		}
		
		public bool ExportSelectedFiles( string[] SourceFiles, string DestFile, bool Overwrite, bool RemoveOriginals )
		{
			return fc.ExportSelectedFiles( SourceFiles, DestFile, Overwrite, RemoveOriginals );
		}
		
		public bool ExportFile( string SourceFile, string DestFile, bool Overwrite, bool RemoveOriginals )
		{
			// Wraps the single path in an array, so one file takes exactly the same export route
			// as a selection.
			return ExportSelectedFiles( Strings.StringArray( SourceFile ), DestFile, Overwrite, RemoveOriginals );
		}
		
		private bool ExportSelectedFrames( FileFramePair[] SourceFiles, string DestFile, bool Overwrite, bool RemoveOriginals )
		{
			return fc.ExportSelectedFrames( SourceFiles, DestFile, Overwrite, RemoveOriginals );
		}
		
		public bool ConvertTiffFile( string SourceFile, string DestFile )
		{
			return fc.ConvertTiffFile( SourceFile, DestFile );
		}
		
		public bool ConvertFiles( string[] SourceFiles, string FileType )
		{
			return fc.ConvertFiles( SourceFiles, FileType );
		}
		
		public string[] SplitFile( string SourceFile, string DestFile, string Separator = "_", int PageNumberLength = 4, int FileSize = 1 )
		{
			return fc.SplitFile( SourceFile, DestFile, Separator, PageNumberLength, FileSize );
		}
		
		public bool SplitFileInTwo( string SourceFile, string DestFile, int PageNumber )
		{
			return fc.SplitFileInTwo( SourceFile, DestFile, PageNumber );
		}
		
		public bool MergeFile( string[] SourceFiles, string DestFile, bool RemoveSource = true )
		{
			return fc.MergeFile( SourceFiles, DestFile, RemoveSource );
		}
		
		public bool InsertPages( string SourceFile, string DestFile, int InsertBeforePage )
		{
			return fc.InsertPages( SourceFile, DestFile, InsertBeforePage );
		}
		
		public bool ReplacePDFPage( string SourceFile, string DestFile, int InPageNumber, int OutPageNumber )
		{
			return fc.ReplacePDFPage( SourceFile, DestFile, InPageNumber, OutPageNumber );
		}
		
		public int GetPageCount( string SourceFile )
		{
			return fc.GetPageCount( SourceFile );
		}
		
		public int GetPageCount( FileStream fs, string fileName )
		{
			// Stream overload; the count comes from the private single-argument overload, which
			// calls the inner client.
			return GetPageCount( fs );
		}
		
		private int GetPageCount( FileStream fs )
		{
			return fc.GetPageCount( fs );
		}
		
		public bool SaveTiffPage( string SourceFile, string DestFile, int PageNumber, int NewDPIX = 0, int NewDPIY = 0, bool ConvertPages = false )
		{
			return fc.SaveTiffPage( SourceFile, DestFile, PageNumber, NewDPIX, NewDPIY, ConvertPages );
		}
		
		public bool SplitPDFToTiff( string SourceFile, string DestFile, string Separator = "_", int PageNumberLength = 4 )
		{
			// Splits the source into one file per page, with the destination typed as pdf, then
			// converts each produced file to tif; the returned value reflects only the conversion
			// step.
			string[] InFiles = fc.SplitFile( SourceFile, FileTypes.SetType( DestFile, "pdf" ), Separator, PageNumberLength, 1 );
			return fc.ConvertFiles( InFiles, "tif" );
		}
		
		public bool SavePDFPage( string SourceFile, string DestFile, int PageNumber )
		{
			return fc.SavePDFPage( SourceFile, DestFile, PageNumber );
		}
		
		public bool SaveImageAs( string SourceFile, string DestFile, int PageNumber )
		{
			return fc.SaveImageAs( SourceFile, DestFile, PageNumber );
		}
		
		public bool SavePagesAs( string SourceFile, string DestFile, int[] PageNumbers )
		{
			return fc.SavePagesAs( SourceFile, DestFile, PageNumbers );
		}
		
		public void SetJpegQuality( int NewValue, int BWCompType, int ColorCompType )
		{
			fc.SetJpegQuality( NewValue, BWCompType, ColorCompType );
		}
		
		public void SetPDFResolution( int xres, int yres )
		{
			fc.SetPDFResolution( xres, yres );
		}
		
		public void SetColorConvertOption( int ColorConvertSetting )
		{
			fc.SetColorConvertOption( ColorConvertSetting );
		}
		
		public string MatchRegEx( string Expression, string TextToSearch, bool Reverse = false )
		{
			return Strings.MatchRegEx( Expression, TextToSearch, Reverse );
		}
		
		public string ReplaceRegEx( string FindExpression, string ReplaceExpresion, string TextToSearch, bool IgnoreCase = true )
		{
			// Replaces every match, not just the first, and the replacement may use group
			// references such as $1. With IgnoreCase true, finding "a" and replacing with "x" in
			// "AbA" gives "xbx". Null arguments make Regex throw.
			return Regex.Replace( TextToSearch, FindExpression, ReplaceExpresion, IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None );
		}
		
		public string ConfigFile
		{
			get
			{
				return _ConfigFile;
			}
			set
			{
				_ConfigFile = value;
			}
		}
		
		public void ShowWizard( string fileName, bool DialogMode )
		{
			// The passed name is stored first, so in modeless mode ConfigFile keeps it even if the
			// wizard later saves elsewhere.
			ConfigFile = fileName;
			SettingsWizard wizard;
			// A null or empty name opens the wizard without a file.
			if (!string.IsNullOrEmpty(fileName))
			    wizard = new SettingsWizard( fileName );
			else
			    wizard = new SettingsWizard();
			if ( DialogMode )
			{
				// Only in dialog mode is ConfigFile replaced by the wizard's saved file, read
				// after ShowDialog returns.
				wizard.ShowDialog();
				ConfigFile = wizard.SavedConfigFile;
			}
			else
			{
				wizard.Show();
			}
		}
		
		public string GetPDFText( string SourceFile, string DestFile = "", bool UseUnicode = false )
		{
			return fc.GetPDFText( SourceFile, DestFile, UseUnicode );
		}
		
		public void OCRImage( string InFile, string OutFile )
		{
			// Uses the separate OCR editor, created on the first OCR call, not the file client.
			imgOCR.OCRImage( InFile, OutFile );
		}
		
		/// <summary>
		/// This and the naming settings below forward straight to the inner file client and store
		/// nothing here.
		/// </summary>
		public int FileNumberLength
		{
			get
			{
				return fc.FileNumberLength;
			}
			set
			{
				fc.FileNumberLength = value;
			}
		}
		
		public bool NumberFirstFile
		{
			get
			{
				return fc.NumberFirstFile;
			}
			set
			{
				fc.NumberFirstFile = value;
			}
		}
		
		public string FileSeparator
		{
			get
			{
				return fc.FileSeparator;
			}
			set
			{
				fc.FileSeparator = value;
			}
		}
	}
}
