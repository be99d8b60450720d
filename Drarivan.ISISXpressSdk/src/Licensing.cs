using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Imaging;
using WorkerImports = Drarivan.ISISXpressSdk.WorkerImports;
using ISISImports = Drarivan.ISISXpressSdk.ISISImports;

namespace Drarivan.ISISXpressSdk
{
    ///<summary>Contains all of the functions necessary to make use of the Isis Xpress license API.</summary>
    public class Licensing
    {
        /// <summary>
        /// A copy of the native handle owned by IsisXpress; it becomes invalid after that component
        /// is disposed.
        /// </summary>
        private IntPtr ISISid;
        ///<summary>Constructor</summary>
        ///<param name="instanceId">An identifier to the number of instances in the application</param>
        public Licensing(IntPtr instanceId)
        {
            ISISid = instanceId;
        }

        #region Evaluation Mode
        ///<summary>Set or get what happens when the evaluation time of the product expires</summary>
        /// <remarks>For Isis Xpress, EvaluationChoice.Timeout will be used as a default if no mode is set, while the EvaluationChoice.TrialDialog
        /// is the  <b>default</b> setting for this property. In TrialDialog mode, a messagebox explaining that the evaluation time has expired will 
        /// be shown to the user before the application shuts down. In Timeout mode, the application will simply shut down without any notification
        /// at all.</remarks>
        public EvaluationChoice EvaluationMode
        {
            get
            {
                // Any unrecognised native value falls back to TrialDialog. Only 0 and 1 are
                // mapped.
                EvaluationChoice retEvaluationChoice = EvaluationChoice.TrialDialog;
                int result = WorkerImports.WrkrGetEvalMode(ISISid);
                switch (result)
                {
                    case 0:
                        retEvaluationChoice = EvaluationChoice.TrialDialog;
                        break;
                    case 1:
                        retEvaluationChoice = EvaluationChoice.Timeout;
                        break;
                    default:
                        break;
                };
                return retEvaluationChoice;
            }
            set
            {
                // No status is returned or checked, so a failed set is silent. The same holds for
                // every setter in this class.
                WorkerImports.WrkrSetEvalMode(ISISid, value);
            }
        }
        #endregion

        #region Solution Key
        ///<summary>The solution name</summary>
        public void SetSolutionName(string solutionName)
        {
            WorkerImports.WrkrSetSolutionName(ISISid, solutionName);
        }

        ///<summary>The transaction id for creation of the SolutionKey. Will be set to a 16 byte code</summary>
        public void SetSolutionKey(long key1, long key2, long key3, long key4)
        {
            //convert longs into unsigned ints
            if (key1 < 0)
            {
                // Each key must fit in 32 bits. Negative values down to int.MinValue are allowed
                // and reinterpreted by the uint cast; for example, -1 becomes 4294967295. Positive
                // values may go up to uint.MaxValue (4294967295).
                if (key1 < -2147483648) throw new System.ArgumentOutOfRangeException("key1", "Please use a supplied solution key.");
            }
            else if ((ulong)key1 > (ulong)(uint.MaxValue)) throw new System.ArgumentOutOfRangeException("key1", "Please use a supplied solution key.");

            if (key2 < 0)
            {
                if (key2 < -2147483648) throw new System.ArgumentOutOfRangeException("key2", "Please use a supplied solution key.");
            }
            else if ((ulong)key2 > (ulong)(uint.MaxValue)) throw new System.ArgumentOutOfRangeException("key2", "Please use a supplied solution key.");

            if (key3 < 0)
            {
                if (key3 < -2147483648) throw new System.ArgumentOutOfRangeException("key3", "Please use a supplied solution key.");
            }
            else if ((ulong)key3 > (ulong)(uint.MaxValue)) throw new System.ArgumentOutOfRangeException("key3", "Please use a supplied solution key.");

            if (key4 < 0)
            {
                if (key4 < -2147483648) throw new System.ArgumentOutOfRangeException("key4", "Please use a supplied solution key.");
            }
            else if ((ulong)key4 > (ulong)(uint.MaxValue)) throw new System.ArgumentOutOfRangeException("key4", "Please use a supplied solution key.");

            // The cast keeps the low 32 bits, which the checks above make lossless, for both the
            // signed and the unsigned range.
            WorkerImports.WrkrSetSolutionKey(ISISid, (uint)key1, (uint)key2, (uint)key3, (uint)key4);
        }
        #endregion

        #region Oem License Key
        ///<summary>
        ///Set an OEM license key on the control so that the control can be deployed
        ///Under the proper OEM scenarios.  The key is supplied by the vendor.
        ///</summary>
        public void SetOEMLicenseKey(string oemKey)
        {
            WorkerImports.WrkrSetOEMLicenseKey(ISISid, oemKey);
        }
        #endregion
    }
}
