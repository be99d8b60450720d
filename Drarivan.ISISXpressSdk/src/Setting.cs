using System;
using System.Runtime.InteropServices;
namespace Drarivan.ISISXpressSdk
{
    /// <summary>
    /// Reads and writes the advanced setting chosen by ScanSetting on the device of the shared
    /// worker instance. Every member except ScanSetting works on that current choice, so
    /// ScanSetting must be set first.
    /// </summary>
    public class Setting
    {
        IntPtr ISISid;
        public Setting(IntPtr instanceId)
        {
            ISISid = instanceId;
        }

        /// <summary>
        /// Get/Set the scanner setting.
        /// </summary>
        public ScanSettingInfo ScanSetting
        {
            get
            {
                int errorCode;
                int pVal;
                errorCode = WorkerImports.WrkrGetScanSetting(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                // The raw integer is cast without a range check, so a value the enum does not name
                // comes back as an unnamed ScanSettingInfo.
                return (ScanSettingInfo)pVal;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutScanSetting(ISISid, (int)value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the current value of the advanced scanner setting specified by ScanSetting.
        /// </summary>
        public int Advanced
        {
            get
            {
                int errorCode;
                int pVal;
                errorCode = WorkerImports.WrkrGetAdvanced(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return pVal;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutAdvanced(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets the data type of the specified ScanSettingInfo.
        /// </summary>
        public DataTypeInfo DataType
        {
            get
            {
                int errorCode;
                int pDataType;
                // Reports which of the typed accessors (string, long, rational, list or range) fit
                // the current setting.
                errorCode = WorkerImports.WrkrGetScanChoiceType(ISISid, out pDataType);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return (DataTypeInfo)pDataType;
            }
        }

        /// <summary>
        /// Gets true if the ScanSettingInfo is supported by the device, false otherwise.
        /// </summary>
        public bool Supported
        {
            get
            {
                int errorCode;
                bool pVal;
                errorCode = WorkerImports.WrkrGetSettingSupported(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return pVal;
            }
        }

        /// <summary>
        /// Gets or sets the setting value of a string setting.
        /// </summary>
        public string StringValue
        {
            get
            {
                int errorCode;
                string rvalue = "";
                IntPtr ptrRvalue;
                errorCode = WorkerImports.WrkrGetScanSettingAscii(ISISid, out ptrRvalue);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                rvalue = Marshal.PtrToStringAnsi(ptrRvalue);
                return rvalue;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutScanSettingAscii(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets or sets the setting value of a long setting.
        /// </summary>
        public int LongValue
        {
            get
            {
                int errorCode;
                int pVal;
                errorCode = WorkerImports.WrkrGetScanSettingLong(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return pVal;
            }
            set
            {
                int errorCode = WorkerImports.WrkrPutScanSettingLong(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets or sets the setting value of a rational setting.
        /// </summary>
        public RationalType RationalValue
        {
            get
            {
                int errorCode;
                int lclNum;
                int lclDen;
                // The (0, 0) start value is replaced by the worker's results; it stays only as a
                // starting point before the call.
                RationalType rvalue = new RationalType(0, 0);
                errorCode = WorkerImports.WrkrGetRational(ISISid, out lclNum, out lclDen);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                rvalue.Numerator = lclNum;
                rvalue.Denominator = lclDen;
                return rvalue;
            }
            set
            {
                // The casts to int mean a RationalType whose parts do not fit in an int cannot be
                // passed through unchanged.
                int errorCode = WorkerImports.WrkrPutRational(ISISid, (int)value.Numerator, (int)value.Denominator);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets the step value of the current range.
        /// </summary>
        /// <returns>Step value of the current range.</returns>
        public RationalType RationalStep()
        {
            int errorCode;
            int pNum;
            int pDen;
            RationalType rvalue = new RationalType(0, 0);
            errorCode = WorkerImports.WrkrGetRationalStep(ISISid, out pNum, out pDen);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            rvalue.Numerator = pNum;
            rvalue.Denominator = pDen;
            return rvalue;
        }

        /// <summary>
        /// Gets the long default value of the specified ScanSettingInfo.
        /// </summary>
        /// <param name="index">
        /// Index of a value in the list. Must be 0 for ScanSettingInfo DataType values: this_DataTypes_Range and this_DataTypes_Enumeration.
        /// </param>
        /// <returns>Default value of the specified ScanSettingInfo.</returns>
        public int LongDefault(int index)
        {
            int errorCode;
            int returnDefault = 0;
            // The index comes after the out parameter here, unlike in the public signature.
            errorCode = WorkerImports.WrkrGetScanSettingLongDefault(ISISid, out returnDefault, index);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            return returnDefault;
        }

        /// <summary>
        /// Gets the long default value of the specified ScanSettingInfo.
        /// </summary>
        /// <returns>Default value of the specified ScanSettingInfo.</returns>
        public int LongDefault()
        {
            // Index 0 is the value the documentation requires for range and enumeration settings.
            return LongDefault(0);
        }

        /// <summary>
        /// Gets the string default value of a ScanSettingInfo. To use, set ListIndex = 0.
        /// </summary>
        /// <returns>Default value of the specified ScanSettingInfo.</returns>
        public string StringDefault()
        {
            int errorCode;
            string returnDefault = "";
            IntPtr ptrReturnDefault;
            // This call takes no index; the summary asks for ListIndex to be set to 0 beforehand.
            errorCode = WorkerImports.WrkrGetScanSettingAsciiDefault(ISISid, out ptrReturnDefault);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            returnDefault = Marshal.PtrToStringAnsi(ptrReturnDefault);
            return returnDefault;
        }

        /// <summary>
        /// Gets the rational default value of the specified ScanSettingInfo.
        /// </summary>
        /// <param name="index">
        /// Index of a value in the list; must be zero for this_Range, this_StepCount
        /// </param>
        /// <returns>Default valule of the specified ScanSettingInfo.</returns>
        public RationalType RationalDefault(int index)
        {
            int errorCode;
            int pNum;
            int pDen;
            RationalType rvalue = new RationalType(0, 0);
            errorCode = WorkerImports.WrkrGetRationalDefault(ISISid, out pNum, out pDen, index);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            rvalue.Numerator = pNum;
            rvalue.Denominator = pDen;
            return rvalue;
        }

        /// <summary>
        /// Gets the rational default value of the specified ScanSettingInfo.
        /// </summary>
        /// <returns>Default valule of the specified ScanSettingInfo.</returns>
        public RationalType RationalDefault()
        {
            // Index 0, as the parameter documentation requires for range and step-count settings.
            return RationalDefault(0);
        }

        /// <summary>
        /// Gets the minimum long value of the current range.
        /// </summary>
        public int RangeMinimumLong
        {
            get
            {
                int errorCode;
                int pVal;
                // Holds only when DataType reports a range; for other types the result depends on
                // the worker.
                errorCode = WorkerImports.WrkrGetScanChoiceMin(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return pVal;
            }
        }

        /// <summary>
        /// Gets the maximum long value of the current range.
        /// </summary>
        public int RangeMaximumLong
        {
            get
            {
                int errorCode;
                int pVal;
                errorCode = WorkerImports.WrkrGetScanChoiceMax(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return pVal;
            }
        }

        /// <summary>
        /// Gets the minimum rational value of the current range.
        /// </summary>
        /// <returns>Minimum rational value of the current range.</returns>
        public RationalType RangeMinimumRational()
        {
            int errorCode;
            int pNum;
            int pDen;
            RationalType rvalue = new RationalType(0, 0);
            errorCode = WorkerImports.WrkrGetRangeMinimumRational(ISISid, out pNum, out pDen);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            rvalue.Numerator = pNum;
            rvalue.Denominator = pDen;
            return rvalue;
        }

        /// <summary>
        /// Gets the maximum rational value of the current range.
        /// </summary>
        /// <returns>Maximum rational value of the current range.</returns>
        public RationalType RangeMaximumRational()
        {
            int errorCode;
            int pNum;
            int pDen;
            RationalType rvalue = new RationalType(0, 0);
            errorCode = WorkerImports.WrkrGetRangeMaximumRational(ISISid, out pNum, out pDen);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            rvalue.Numerator = pNum;
            rvalue.Denominator = pDen;
            return rvalue;
        }

        /// <summary>
        /// Gets the current list count.
        /// </summary>
        public int ListCount
        {
            get
            {
                int errorCode;
                int pVal;
                // Valid list indices run from 0 to ListCount - 1 when the setting is a list or
                // enumeration.
                errorCode = WorkerImports.WrkrGetScanNumChoices(ISISid, out pVal);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
                return pVal;
            }
        }

        /// <summary>
        /// Gets or sets the setting's current list index.
        /// </summary>
        public int ListIndex
        {
            get
            {
                // Since you can't get the list index from ISIS, always throw an error
                ErrorHandler.HandleIsisError(ErrorHandler.ListIndexNotReadable, ISISid);
                // Compiler wants a return value in C#, but one of the .handle errors is logically supposed to
                // happen here (because you're in a property)
                return -1;
            }
            set
            {
                // The index is stored in the worker, not in this object, so later ListString,
                // ListLong and ListRational calls without an index read the entry selected here.
                int errorCode = WorkerImports.WrkrSetListIndex(ISISid, value);
                if (errorCode != 0)
                {
                    ErrorHandler.HandleIsisError(errorCode, ISISid);
                }
            }
        }

        /// <summary>
        /// Gets the string value of an enumeration setting or list.
        /// </summary>
        /// <returns>String value of the setting.</returns>
        public string ListString()
        {
            int errorCode;
            string rvalue = "";
            IntPtr ptrRvalue;
            errorCode = WorkerImports.WrkrGetScanChoiceAscii(ISISid, out ptrRvalue);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            rvalue = Marshal.PtrToStringAnsi(ptrRvalue);
            return rvalue;
        }

        /// <summary>
        /// Gets the string value of an enumeration setting or list.
        /// </summary>
        /// <param name="index">List index.</param>
        /// <returns>String value of the setting.</returns>
        public string ListString(int index)
        {
            // Changes the worker's current list index as a side effect, and that index stays in
            // effect after this call returns.
            ListIndex = index;
            return ListString();
        }

        /// <summary>
        /// Gets the long value of an enumerated setting or list.
        /// </summary>
        /// <returns>Long value of the setting.</returns>
        public int ListLong()
        {
            int errorCode;
            int rvalue;
            errorCode = WorkerImports.WrkrGetScanChoiceLong(ISISid, out rvalue);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            return rvalue;
        }

        /// <summary>
        /// Gets the long value of an enumerated setting or list.
        /// </summary>
        /// <param name="index">List index.</param>
        /// <returns>Long value of the setting.</returns>
        public int ListLong(int index)
        {
            // Same side effect as ListString(int): the worker's list index stays set to the given
            // index.
            ListIndex = index;
            return ListLong();
        }

        /// <summary>
        /// Gets the rational value of an enumerated setting or list.
        /// </summary>
        /// <returns>Rational value of setting.</returns>
        public RationalType ListRational()
        {
            int errorCode;
            int pNum;
            int pDen;
            RationalType rvalue = new RationalType(0, 0);
            errorCode = WorkerImports.WrkrGetScanChoiceRational(ISISid, out pNum, out pDen);
            if (errorCode != 0)
            {
                ErrorHandler.HandleIsisError(errorCode, ISISid);
            }
            rvalue.Numerator = pNum;
            rvalue.Denominator = pDen;
            return rvalue;
        }

        /// <summary>
        /// Gets the rational value of an enumerated setting or list.
        /// </summary>
        /// <param name="index">List index.</param>
        /// <returns>Rational value of the setting.</returns>
        public RationalType ListRational(int index)
        {
            // Same side effect as ListString(int): the worker's list index stays set to the given
            // index.
            ListIndex = index; 
            return ListRational();
        }

    }
}
