using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using WorkerImports = Drarivan.ISISXpressSdk.WorkerImports;
using ISISImports = Drarivan.ISISXpressSdk.ISISImports;

namespace Drarivan.ISISXpressSdk
{
	//Class definitions
    ///<summary>Provides setting and querying options on the scanner.</summary>
    ///<remarks>This class contains the methods and properties needed to wrap scanner related functionality.</remarks>
	public partial class Scanner
	{

		///<summary>The specified resolution to scan in dpi in the x direction.</summary>
		public int DesiredXResolution
		{
			get
			{
				int status;
				int iResX;
				status=WorkerImports.WrkrGetResX(ISISid, out iResX);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return iResX;
			}
			set
			{
				int status = WorkerImports.WrkrPutResX(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>The specified resolution to scan in dpi.</summary>
		public int DesiredYResolution
		{
			get
			{
				int status;
				int iResY;
				status=WorkerImports.WrkrGetResY(ISISid, out iResY);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return iResY;
			}
			set
			{
				int status = WorkerImports.WrkrPutResY(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>Determines if the document feeder should be used.</summary>
		public bool DocumentFeederEnabled
		{
			get
			{
				int status;
				bool bFeeder;
				
				status=WorkerImports.WrkrGetFeeder(ISISid, out bFeeder);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bFeeder;
			}
			set
			{
				int status = WorkerImports.WrkrPutFeeder(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

        ///<summary>
        ///This property determines whether a scanner should use the flatbed lamp to 
        ///acquire images or if the scanner should use the transparency lamp
        ///</summary>
        ///<remarks>In TWAIN_32 calls this sets ICAP_LIGHTSOURCE.<para>If this option is unchecked then the flatbed lamp will be used to scan images</para></remarks>
        public bool LightSourceEnabled
        {
            get
            {
                int status;
                bool bLightSource = false;

                status = WorkerImports.WrkrGetLightSource(ISISid, out bLightSource);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return bLightSource;
            }
            set
            {
                int status = WorkerImports.WrkrPutLightSource(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

		///<summary>Determines if an advanced dialog should be shown to the user.</summary>
		public bool AdvancedUserInterface
		{
			get
			{
				int status;
				bool bAdvancedUI;
				
				status=WorkerImports.WrkrGetAdvancedUI(ISISid, out bAdvancedUI);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bAdvancedUI;
			}
			set
			{
				int status = WorkerImports.WrkrPutAdvancedUI(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>Determines if the user should be prompted after a "page" of the document is acquired.</summary>
		public bool ExceptionProcessingEnabled
		{
			get
			{
				int status;
				bool bExceptionProcessing;
				
				status=WorkerImports.WrkrGetExceptionProcessing(ISISid, out bExceptionProcessing);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bExceptionProcessing;
			}
			set
			{
				int status = WorkerImports.WrkrPutExceptionProcessing(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>Determines if we should stop after the current page finishes scanning.</summary>
		public bool PromptAfterCurrentPageFinished
		{
			get
			{
				int status;
				bool bStopAfterAcquire;
				
				// This reads the native "stop after acquire" flag, despite the property's "prompt"
				// name.
				status=WorkerImports.WrkrGetStopAfterAcquire(ISISid, out bStopAfterAcquire);
				
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bStopAfterAcquire;
			}
			set
			{
				int status = WorkerImports.WrkrPutStopAfterAcquire(ISISid, value);
				
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>The contrast setting for scans.</summary>
		public int Contrast
		{
			get
			{
				int status;						
				int iContrast;
				
				status=WorkerImports.WrkrGetContrast(ISISid, out iContrast);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			
				return iContrast;
			}
			set
			{
				int status = WorkerImports.WrkrPutContrast(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>The brightness setting for scans.</summary>
		public int Brightness
		{
			get
			{
				int status;
				int iBrightness;
				
				status=WorkerImports.WrkrGetBrightness(ISISid, out iBrightness);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return iBrightness;
			}
			set
			{
				int status = WorkerImports.WrkrPutBrightness(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>The unit of measurement to use when setting the horizontal offset of the scan beginning.</summary>
		public UnitsOfMeasured HorizontalUnit
		{
			
			get
			{
				int status;
				int iUnitOfMeasure;
				
				// The horizontal unit uses the general units-of-measure call, while the vertical
				// unit has its own V call. Setting one does not set the other here.
				status=WorkerImports.WrkrGetUnitsOfMeasure(ISISid, out iUnitOfMeasure);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return (UnitsOfMeasured)iUnitOfMeasure;
			}
			set
			{
				int status = WorkerImports.WrkrPutUnitsOfMeasure(ISISid, (int)value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>The unit of measurement to use when setting the vertical offset of the scan beginning.</summary>
		public UnitsOfMeasured VerticalUnit
		{
			get
			{
				int status;
				int iVertUnit;
				
				status=WorkerImports.WrkrGetVUnitsOfMeasure(ISISid, out iVertUnit);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				return (UnitsOfMeasured)iVertUnit;
			}
			set
			{
				int status = WorkerImports.WrkrPutVUnitsOfMeasure(ISISid, (int)value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>The horizontal starting point of the scan.</summary>
		public double LeftCropCoordinate
		{
			get
			{
				int status;
				double flLeft;
				
				// The crop values are doubles, read in the units set by HorizontalUnit and
				// VerticalUnit, so changing a unit changes what these numbers mean.
				status=WorkerImports.WrkrGetLeft(ISISid, out flLeft);
				
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return flLeft;
			}
			set
			{
				int status = WorkerImports.WrkrPutLeft(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>The horizontal end of the scan.</summary>
		public double RightCropCoordinate
		{
			
			get
			{
				int status;
				double flRight;
				
				status=WorkerImports.WrkrGetRight(ISISid, out flRight);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return flRight;
			}
			set
			{
				int status = WorkerImports.WrkrPutRight(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>The vertical start of the scan.</summary>
		public double TopCropCoordinate
		{
			get
			{
				int status;
				double flTop;
				
				status=WorkerImports.WrkrGetTop(ISISid, out flTop);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				return flTop;
			}
			set
			{
				int status = WorkerImports.WrkrPutTop(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}

		}

		///<summary>The vertical end of the scan.</summary>
		public double BottomCropCoordinate
		{
			get
			{
				int status;
				double flBottom;
				
				status=WorkerImports.WrkrGetBottom(ISISid, out flBottom);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return flBottom;
			}
			set
			{
				int status = WorkerImports.WrkrPutBottom(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		///<summary>Acquires data from a scan.</summary>
		///<remarks>Throws an exception if the scanner isn't in a ready state.</remarks>
		public void AcquireToHdibMemory()
		{
			int status;
			// Blocks until the native acquire returns. The notify callbacks (Scanning, Progress,
			// FeederEmpty, Scanned) are raised from within this call.
			status=WorkerImports.WrkrAcquire(ISISid);
			if (status!=0)
			{
                ErrorHandler.HandleIsisError(status, ISISid);
			}
		}

        ///<summary>Gets whether there are more pages from a scan after this image</summary>
        public bool MorePages
        {
            get {
                int status;
                bool retval;
                status = WorkerImports.WrkrGetMorePages(ISISid, out retval);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
                return retval;
            }
            
        }

		///<summary>Brings up a dialog that lists available scanners on the machine for the user.</summary>
		///<remarks>Will prompt the user to select from devices in list.</remarks>		
		public void SelectScanner()
		{
			// Shows a native device dialog, so it should be called from a UI thread.
			int status = WorkerImports.WrkrSelectScanner(ISISid);
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }
		}

		///<summary>The name of the scanner being used to acquire images.</summary>
		///<remarks>Throws an exception if the scanner isn't ready to be set.</remarks>
		public string ScannerName
		{
			get
			{
				int status;
				System.IntPtr ptrScanner;
				string sScanner="";
				
				status=WorkerImports.WrkrGetScannerName(ISISid, out ptrScanner);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				// Returns null if the native side hands back a zero pointer.
				sScanner=Marshal.PtrToStringAnsi(ptrScanner);
				return sScanner;
			}
			set
			{
				int status = WorkerImports.WrkrPutScannerName(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>Use the driver's default setting for color depth.</summary>
		/// <remarks>
		///In TWAIN_32 this will set ICAP_PIXELTYPE appropriately based on the BitDepth setting 
		///If this option is unchecked then you need to set the BitDepth.
		///</remarks>
		public bool PixelType
		{
			get 
			{
				int status;
				bool bPixelType;
				
				// True means the driver's default color depth is used; BitDepth and
				// BitDepthModified matter only when this is false.
				status=WorkerImports.WrkrGetPixelType(ISISid, out bPixelType);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bPixelType;
			}
			set 
			{
				int status = WorkerImports.WrkrPutPixelType(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>Tells the scanner to ignore XResolution and YResolution and to use the aspect ratio set in ResolutionYOverXRatio.</summary>
        ///<remarks> If true then YResolution*YOverXResRatio = XResolution otherwise YResolution is used </remarks>
		public bool ForceSquareResolution
		{
			get
			{
				int status;
				bool bForceSquareRes;
				
				status=WorkerImports.WrkrGetForceSquareRes(ISISid, out bForceSquareRes);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return bForceSquareRes;
			}
			set
			{
				int status = WorkerImports.WrkrPutForceSquareRes(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>Determines if a scanner should be able to adjust Brightness.</summary>
		public bool BrightnessEnabled
		{
			
			get
			{
				int status;
				bool bBrightness;
				
				status=WorkerImports.WrkrGetBrightMethod(ISISid, out bBrightness);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bBrightness;
			}
			set
			{
				int status = WorkerImports.WrkrPutBrightMethod(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>Determines if a scanner should be able to adjust Contrast</summary>
		public bool ContrastEnabled
		{
			get
			{
				int status;
				bool bContrast;
				
				status=WorkerImports.WrkrGetContrastMethod(ISISid, out bContrast);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bContrast;
			}
			set
			{
				int status = WorkerImports.WrkrPutContrastMethod(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>Indicates whether you need to update either BitDepth settings.</summary>
		///<remarks>Used only if PixelType = false.</remarks>
		public bool BitDepthModified
		{
			get
			{
				int status;
				bool bBitDepthModified;
				status=WorkerImports.WrkrGetBitDepthModified(ISISid, out bBitDepthModified);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return bBitDepthModified;
			}
			set
			{
				int status = WorkerImports.WrkrPutBitDepthModified(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>The bit depth of scans.</summary>
		///<remarks>Used only if PixelType = false.</remarks>
		public int BitDepth
		{
			get
			{
				int status;
				int iBitDepth;
				
				// Only takes effect when PixelType is false, as the remarks say; the value is
				// passed to native code without a check.
				status=WorkerImports.WrkrGetBitDepth(ISISid, out iBitDepth);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return iBitDepth;
			}
			set
			{
				int status = WorkerImports.WrkrPutBitDepth(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>Determines if Isis Xpress should perform deskew operations.</summary>
		public bool DeskewEnabled 
		{
			get
			{
				int status;
				bool bDeskew;
				
				status=WorkerImports.WrkrGetDeskew(ISISid, out bDeskew);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bDeskew;
			}
			set
			{
				int status = WorkerImports.WrkrPutDeskew(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

        ///<summary>A proprietary deskew setting</summary>
        public int DeskewLevel
        {
            get
            {
                int status;

                int ireturn;

                // The value is opaque here and is forwarded to native code without validation.
                status = WorkerImports.WrkrGetDeskewLevel(ISISid, out ireturn);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return ireturn;
            }
            set
            {
                int status = WorkerImports.WrkrPutDeskewLevel(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }
        
        ///<summary>Determines if Isis Xpress should perform despeckle operations.</summary>
		public bool DespeckleEnabled 
		{
			get
			{
				int status;
				bool bDespeckle;
				
				status=WorkerImports.WrkrGetDespeckle(ISISid, out bDespeckle);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bDespeckle;
			}
			set
			{
				int status = WorkerImports.WrkrPutDespeckle(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>A number in 8 bit values that determines gamma setting for image processing</summary>
		public int GammaIntensity
		{
			get
			{
				int status;
				int iGammaIntensity;
				
				// Forwarded as is; the documented range of 8-bit values is not checked on this
				// side.
				status=WorkerImports.WrkrGetGammaIntensity(ISISid, out iGammaIntensity);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return iGammaIntensity;
			}
			set
			{
				int status = WorkerImports.WrkrPutGammaIntensity(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>Enable vertical scanning of an image.</summary>
		///<remarks>This is only useful for orienting an image prior to acquiring.  If set to false the acquisition is vertical (Width is still horizontal).  If true then both height and width are horizontal.</remarks>
		public bool VerticalScanEnabled
		{
			get
			{
				int status;
				bool bVerticalScan;
				
				status=WorkerImports.WrkrGetVertScan(ISISid, out bVerticalScan);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return bVerticalScan;
			}
			set
			{
				int status = WorkerImports.WrkrPutVertScan(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

        /// <summary>Specifies the clearpage behavior in pre-multipage mode.</summary>
        /// <remarks>The value of this property generally makes the most sense
        /// when used in conjution with the 
        /// <see cref="ClearPageWaitForPaper"><c>ClearPageWaitForPaper</c></see> property.
        /// The 
        /// <see cref="ClearPageAdvancesPaper"><c>ClearPageAdvancesPaper</c></see>
        /// property also takes the precidence over this property.
        /// <para>If <c>MoveToNewPage</c> is set to false, and 
        /// <c>ClearPageAdvancesPaper</c> is true, the next <c>Acquire</c> will 
        /// write to the beginning of the same image, overwriting the current scan 
        /// data, but will still move to a new physical sheet of paper.</para>
        /// <para>If both <c>MoveToNewPage</c> and <c>ClearPageAdvancesPaper</c> are
        /// false the next <c>Acquire</c> will write to the beginning of the same
        /// image, overwriting the current scan data, on the current paper unless
        /// a <see cref="ClearPage"><c>ClearPage</c></see> is issued to move
        /// to a new physical piece of paper.</para>
        /// <para>If both settings are true the <c>ClearPageAdvancesPaper</c>
        /// setting will take precidence and <c>MoveToNewPage</c> would be ignored.</para>
        /// <para>The default value of <c>MoveToNewPage</c> is <c>true</c>.</para>
        /// <para>If <c>MoveToNewPage</c> is set to false, and 
        /// <c>ClearPageAdvancesPaper</c> is true, the next <c>Acquire</c> will 
        /// write to the beginning of the same image, overwriting the current scan 
        /// data, but will still move to a new physical sheet of paper.</para>
        /// <para>If both <c>MoveToNewPage</c> and <c>ClearPageAdvancesPaper</c> are
        /// false the next <c>Acquire</c> will write to the beginning of the same
        /// image, overwriting the current scan data, on the current paper unless
        /// a <c>ClearPage</c> is issued to move to a new physical piece of paper.</para>
        /// <para>If both settings are true the <c>ClearPageAdvancesPaper</c>
        /// setting will take precidence and <c>MoveToNewPage</c> would be ignored.</para>
        /// <para>The default value of <c>MoveToNewPage</c> is <c>true</c>.</para></remarks>
        public bool MoveToNewPage
        {
            get
            {
                int status;
                bool bMoveToNewPage;

                // Read together with ClearPageAdvancesPaper, which takes precedence when both are
                // true.
                status = WorkerImports.WrkrGetMoveToNewPage(ISISid, out bMoveToNewPage);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return bMoveToNewPage;
            }
            set
            {
                int status = WorkerImports.WrkrPutMoveToNewPage(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }
        
        ///<summary>Determines whether or not Isis Xpress should should use Us1Bit feature of the
        ///File Management Class Library.</summary>
        ///<remarks>Us1Bit will automatically detect whether the image is a drawing or photograph.<para>
        ///If the image is a drawing the  Removes 1 bit specklies and hole punches from images.</para>
        ///<para>If it is a photograph it will do pre-orientation and de - ruling.</para>
        ///<para>This feature will increase performance up to 2.0%.</para>
        ///</remarks>
        public bool Us1BitEnabled
        {
            get
            {
                int status;
                bool bUs1Bit;

                status = WorkerImports.WrkrGetUs1Bit(ISISid, out bUs1Bit);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return bUs1Bit;
            }
            set
            {
                int status = WorkerImports.WrkrPutUs1Bit(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

        ///<summary> Enables or disables the Double Feed Sensor of the scanner </summary>
        /// <remarks>
        /// <para>If this feature is enabled, make sure to set a proper threshold using 
        /// DoubleFeedThreshold property.</para>
        ///	<para>Default is disabled</para>
        /// </remarks>
        public bool EnableDoubleFeedDetect
        {
            get
            {
                int status;
                bool bDoubleFeedDetect;

                status = WorkerImports.WrkrGetEnableDoubleFeedDetect(ISISid, out bDoubleFeedDetect);

                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return bDoubleFeedDetect;
            }
            set
            {
                int status = WorkerImports.WrkrPutEnableDoubleFeedDetect(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

        ///<summary> Sets the Threshold of the Double Feed sensor</summary>
        /// <remarks><para>Determines when a Double Feed has occurred.</para>
        /// <para>For more information, please refer to your scanners user manual</para></remarks>
        public int DoubleFeedThreshold
        {
            get
            {
                int status;
                int iReturn;

                // The threshold only matters when EnableDoubleFeedDetect is true.
                status = WorkerImports.WrkrGetDoubleFeedThreshold(ISISid, out iReturn);

                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return iReturn;
            }
            set
            {
                int status = WorkerImports.WrkrPutDoubleFeedThreshold(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

        /// <summary>Determines if client wants to continue the scanning session when a double feed occurs.</summary>
        /// <remarks><para>If the property is set to TRUE, when the SmartScan2Sync() call receives a double feed notification, it will
        /// abort the scan.</para>
        /// <para>If the application doesn't want to abort the scanning session when it receive a double feed,
        /// then it can set this property to FALSE. This will cause the SmartScan2Sync() function to continue scanning any other page.</para>
        /// </remarks>
        public bool AbortOnDoubleFeed
        {
            get
            {
                int status;
                bool bAbortOnDoubleFeed;

                status = WorkerImports.WrkrGetAbortOnDoubleFeed(ISISid, out bAbortOnDoubleFeed);

                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return bAbortOnDoubleFeed;
            }
            set
            {
                int status = WorkerImports.WrkrPutAbortOnDoubleFeed(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

		/// <summary>Sets the CompressionTypeInfo to use when saving output images.</summary>
		/// <remarks>Some types will disable depending on the value stored in FileType and the capabilities of the scanner.</remarks>
		public CompressionTypeInfo CompressionType
		{
			get
			{
				int status;
				int iCompressionType;
				
				// The native side may reject a type that does not fit FileType or the scanner;
				// such a rejection arrives as a non-zero status.
				status=WorkerImports.WrkrGetCompressionType(ISISid, out iCompressionType);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				return (CompressionTypeInfo)iCompressionType;
			}
			set
			{
				int status = WorkerImports.WrkrPutCompressionType(ISISid, (int)value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>If the compression type selected for output is JPEG this will hold the specified value.</summary>
		public int JPEGCompressionQualityFactor
		{
			get
			{
				int status;
				int iJPEGFactor;
				
				// Only used when the compression type is JPEG; it is stored whatever the current
				// type is.
				status=WorkerImports.WrkrGetJPEGQualityFactor(ISISid, out iJPEGFactor);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}

				return iJPEGFactor;
			}
			set
			{
				int status = WorkerImports.WrkrPutJPEGQualityFactor(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

        /// <summary>Sets the maximum pages to read in the image file.</summary>
        public int MaximumpageToRead
        {
            get
            {
                int status;
                int iMaxPageToRead;

                status = WorkerImports.WrkrGetMaximumPageToRead(ISISid, out iMaxPageToRead);

                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return iMaxPageToRead;
            }
            set
            {
                int status = WorkerImports.WrkrPutMaximumPageToRead(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

        ///<summary>Increments the pages to scan once the control reaches 
        ///the number specified in the ClearPageCount property.</summary>
        ///<remarks>Each time an autobatch is specified the control will automatically
        ///increment the number of pages scanned when PageNumber is reached.  This
        ///can allow for things for example like incrementing the name of the image
        ///saved to disk by one upon reaches this specific page count.</remarks>
        public int PageNumber
        {
            get
            {
                int status;
                int iPageNumber;

                // Despite its name, this forwards to the native page number counter used for batch
                // numbering, and the setter replaces that counter.
                status = WorkerImports.WrkrGetPageNumber(ISISid, out iPageNumber);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return iPageNumber;
            }
            set
            {
                int status = WorkerImports.WrkrPutPageNumber(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }
    }
}
