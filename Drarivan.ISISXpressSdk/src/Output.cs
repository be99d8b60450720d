using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using WorkerImports = Drarivan.ISISXpressSdk.WorkerImports;
using ISISImports = Drarivan.ISISXpressSdk.ISISImports;

namespace Drarivan.ISISXpressSdk
{
	//class definitions	
	///<summary>Output class for the Isis Xpress control.</summary>
	///<remarks>
	///NOTE: You must call UnlockOutput before writing image files from within the OnScanEnd event.
	///You should not call UnlockOutput for Display images and files written after the OnScanEnd event, or any other images read
	///when the OnScanEnd event is not present.
	///</remarks>
	public class Output
	{
        #region DLL Imports
        [DllImport("gdi32.dll")]
        private static extern int DeleteObject(System.IntPtr hObject);
        #endregion
        #region Private Variable Declarations
        /// <summary>
        /// A copy of the handle from IsisXpress; it is not owned here and is never released.
        /// </summary>
        private IntPtr ISISid;
        #endregion
		///<summary>Constructor</summary>
        public Output(IntPtr instanceId)
		{
			ISISid=instanceId;
		}

		///<summary>The file name to be used when writing an output file</summary>
		public string Filename
		{
			get
			{
				int status;
				string sFileName="";
				IntPtr ptrFileName;
				
				status=WorkerImports.WrkrGetScanFileName(ISISid, out ptrFileName);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				// If the native pointer is zero, PtrToStringAnsi returns null, so callers can get
				// null rather than an empty string.
				sFileName=Marshal.PtrToStringAnsi(ptrFileName);
				return sFileName;
			}
			set
			{
				int status = WorkerImports.WrkrPutScanFileName(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}
		
		///<summary>The TIFF format type to be used when saving an output file</summary>
		public FileTypeInfo FileType
		{
			get
			{
				int status;
				int iFileType;
				
				status=WorkerImports.WrkrGetSaveFileType(ISISid, out iFileType);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				return (FileTypeInfo)iFileType;
			}
			set
			{
				int status = WorkerImports.WrkrPutSaveFileType(ISISid, (int)value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>The directory to save output files</summary>
		public string Directory
		{
			get
			{
				int status;
				string sDir="";
				IntPtr ptrDir;
				status=WorkerImports.WrkrGetScanFileDir(ISISid, out ptrDir);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				sDir=Marshal.PtrToStringAnsi(ptrDir);
				return sDir;
			}
			set
			{
				int status = WorkerImports.WrkrPutScanFileDir(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}
		
		///<summary>The root name to be used when writing output files</summary>
		public string Root
		{
			get
			{
				int status;
				string sRoot="";
				IntPtr ptrRoot;
				status=WorkerImports.WrkrGetScanFileRoot(ISISid, out ptrRoot);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				sRoot=Marshal.PtrToStringAnsi(ptrRoot);
				return sRoot;
			}
			set
			{
				int status = WorkerImports.WrkrPutScanFileRoot(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}
		
		///<summary>The schema to use when saving output files</summary>
		public string FileSchema
		{
			get
			{
				int status;
				string sSchema="";
				IntPtr ptrSchema;
				
				status=WorkerImports.WrkrGetScanFileSchema(ISISid, out ptrSchema);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				sSchema = Marshal.PtrToStringAnsi(ptrSchema);
				return sSchema;
			}
			set
			{
				int status = WorkerImports.WrkrPutScanFileSchema(ISISid, value);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}

		///<summary>Determines whether or not Isis Xpress will save files to disk.</summary>
		public bool CreateFiles
		{
			get
			{
				int status;
				bool bCreateFile = false;
				
				status=WorkerImports.WrkrGetCreateFile(ISISid, out bCreateFile);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bCreateFile;
			}
			set
			{
				int status = WorkerImports.WrkrPutCreateFile(ISISid, value);
				if (status !=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
			}
		}

		///<summary>
		///If this property is set to true then the filename schema stored in FileSchema will be used.  If false
		///the root scheme is used.  If neither is specified the filenames are created in the form "filename001.tif".
		///</summary>
		public bool UseSchema
		{
			get
			{
				int status;
				bool bUseSchema=false;
				
				status=WorkerImports.WrkrGetUseSchema(ISISid, out bUseSchema);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bUseSchema;
			}
			set
			{
				int status = WorkerImports.WrkrPutUseSchema(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}

		///<summary>
		///This property determines if output from the scanner should be treated as a single image or a multi-page image
		///</summary>
		public bool MultiplePages
		{
			get
			{
				int status;
				bool bMultPage=false;
				
				status=WorkerImports.WrkrGetScanMultiPage(ISISid, out bMultPage);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bMultPage;
			}
			set
			{
				int status = WorkerImports.WrkrPutScanMultiPage(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}
		
		///<summary>
		///This property determines if output from the scanner should be used to populate the display property (hDIB).
		///</summary>
		public bool CreateDib
		{
			get
			{
				int status;
				bool bCreateDib=false;
				
				status=WorkerImports.WrkrGetCreateDib(ISISid, out bCreateDib);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bCreateDib;
			}
			set
			{
				int status = WorkerImports.WrkrPutCreateDib(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}
		
		///<summary>
		///This property determines whether or not the image in the hDIB is flipped from top-left to
		///bottom-left orientation.  Most applications use bottom-left image orientation, so this
		///property is set to TRUE by default.  CCD scanners and some applications prefer images in
		///top-left orientation, so this property may be changed to FALSE in certain situations.
		///</summary>
		public bool DibFlip
		{
			get
			{
				int status;
				bool bDibFlip=false;
				
				status=WorkerImports.WrkrGetFlipDib(ISISid, out bDibFlip);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return bDibFlip;
			}
			set
			{
				int status = WorkerImports.WrkrPutFlipDib(ISISid, value);
				if (status!=0)
				{	
                    ErrorHandler.HandleIsisError(status, ISISid);
				}	
			}
		}

		///<summary>This property contains the width, in pixels, of the DIB image in the control.</summary>
		public int DibWidth
		{
			get	
			{
				int status;
				int iDibWidth = 0;
				
				status=WorkerImports.WrkrGetIWidth(ISISid, out iDibWidth);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return iDibWidth;
			}
		}
		
		///<summary>This property contains the height in pixels of the DIB image in the control.</summary>
		public int DibHeight
		{
			get
			{
				int status;
				int iDibHeight=0;
				
				status=WorkerImports.WrkrGetIHeight(ISISid, out iDibHeight);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				
				return iDibHeight;
			}
		}

        /// <summary>
        /// Returns a HDIB of the output from the Isis Xpress control.
        /// </summary>
        /// <returns>A HDIB of the output from the Isis Xpress control.</returns>
        public IntPtr ToHdib()
        {
            IntPtr _ReturnVal;
            int status = 0;

            // The public overload always uses TransferInternal; the private overload below lets
            // the transfer method be chosen.
            Drarivan.HdibMethods.HdibMethods.ExpectedPrivateToHdibMethods TransferType = Drarivan.HdibMethods.HdibMethods.ExpectedPrivateToHdibMethods.TransferInternal;

            // The returned HDIB is passed straight to the caller; this method neither frees it nor
            // sets how it is owned.
            status = WorkerImports.WrkrGethDib(ISISid, out _ReturnVal, (int)(TransferType));
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }

            return _ReturnVal;
        }

        /// <summary>
        /// Not called in this file.
        /// </summary>
        private IntPtr ToHdib(Drarivan.HdibMethods.HdibMethods.ExpectedPrivateToHdibMethods method)
        {
            IntPtr _ReturnVal;
            int status = WorkerImports.WrkrGethDib(ISISid, out _ReturnVal, (int)(method));
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }
            return _ReturnVal;
        }

        /// <summary>
        /// Delegates to the shared HdibMethods helper, passing this Output as the source.
        /// </summary>
        public void TransferTo(object Destination)
        {
            Drarivan.HdibMethods.HdibMethods.TransferTo(this, Destination);
        }

        public void CopyTo(object Destination)
        {
            Drarivan.HdibMethods.HdibMethods.CopyTo(this, Destination);
        }

		///<summary>Returns a HBITMAP of the output from the Isis Xpress control.</summary>
        ///<remarks> Calling method should use DeleteObject() to get rid of the HBitmap.</remarks>
		public IntPtr ToHBitmap()
		{
			IntPtr _ReturnVal;
			int	status=WorkerImports.WrkrGetHBitmap(ISISid, out _ReturnVal);
			if (status!=0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
			}

			return _ReturnVal;
		}

        ///<summary>Returns a bitmap of the output from the Isis Xpress control.</summary>
        ///<returns>Returns a Managed Bitmap class</returns>
        ///<remarks>In order to use this .NET method you must convert the ToHDib into a .NET bitmap.</remarks>
        public Bitmap ToBitmap()
        {
            int XResPelsPerMeter;
            int status = WorkerImports.WrkrGethDibXResolutionPels(ISISid, out XResPelsPerMeter);
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }

            int YResPelsPerMeter;
            status = WorkerImports.WrkrGethDibYResolutionPels(ISISid, out YResPelsPerMeter);
            if (status != 0)
            {
                ErrorHandler.HandleIsisError(status, ISISid);
            }

            // FromHbitmap copies the pixels, so the GDI handle is deleted on both the success and
            // the failure path to avoid a leak.
            IntPtr hBitmap = this.ToHBitmap();
            Bitmap GDIPlusBitmap = null;
            try
            {
                GDIPlusBitmap = Bitmap.FromHbitmap(hBitmap);
            }
            catch
            {
                DeleteObject(hBitmap);
                throw;
            }
            DeleteObject(hBitmap);

            if (GDIPlusBitmap != null)
            {
                // Converts pixels per metre to DPI: pels times 2.54 divided by 100. For example,
                // 11811 pels/m times 2.54 is 29999.94, divided by 100 is 299.9994, which rounds to
                // 300 DPI.
                GDIPlusBitmap.SetResolution((float)Math.Round((XResPelsPerMeter * 2.54) / 100), (float)Math.Round((YResPelsPerMeter * 2.54) / 100));
            }

            return GDIPlusBitmap;
        }

        ///<summary>Returns the bits per pixel of the output image</summary>
		public int DibBitsPerPixel
		{
			get
			{
				int iBitDepth;
				int status = WorkerImports.WrkrGethDibBitDepth(ISISid, out iBitDepth);
				if (status!=0)
				{
                    ErrorHandler.HandleIsisError(status, ISISid);
				}
				return iBitDepth;
			}
		}

        ///<summary>Gets/Sets whether the control will swap the methods used to create output files.  
        ///If this is set to true the control will use methods that are done in memory to create the output images opposed to 
        ///creating them on disk and then loading them into memory.  This can provide some significant performance speed ups
        ///with our database technology and value-add software, but the user must properly free the image in memory if he is using 
        ///this on the 16 bit platforms as the db and we will be unable to use GlobalAlloc to keep the data persistant after the control has closed 
        ///If you are running on NT and discretionary memory is getting lower it is suggested that you set
        ///this property to false as generating the image in memory will cause paging and decrease performance instead of helping it.</summary>
        public bool SaveFileToMemory
        {
            get
            {
                int status;
                bool bSaveFileInMemory;

                status = WorkerImports.WrkrGetCreateFileInMemory(ISISid, out bSaveFileInMemory);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }

                return bSaveFileInMemory;
            }
            set
            {
                int status = WorkerImports.WrkrPutCreateFileInMemory(ISISid, value);
                if (status != 0)
                {
                    ErrorHandler.HandleIsisError(status, ISISid);
                }
            }
        }

        ///<summary>Returns the data if SaveFileToMemory is set to true.  Null otherwise.</summary>
        public byte[] FileDataInMemory
        {
            get
            {
                // Each read first makes a native call to check this flag, then copies the whole
                // buffer, so each access allocates a new array.
                if (SaveFileToMemory == true)
                {
                    int status;
                    IntPtr pImageData;
                    int iSize;

                    status = WorkerImports.WrkrGetCreateFileInMemoryImage(ISISid, out pImageData, out iSize);
                    if (status != 0)
                    {
                        ErrorHandler.HandleIsisError(status, ISISid);
                    }
                    // iSize comes from the native side. A size of 0 gives an empty array, and a
                    // negative size makes the array allocation throw.
                    byte[] fileData = new byte[iSize];
                    Marshal.Copy(pImageData, fileData, 0, iSize);
                    return fileData;
                }
                else {
                    return null;
                }
            }
        }
	}
}
