using System;
using System.Runtime.InteropServices;

namespace Drarivan.ISISXpressSdk
{
	/// <summary>
	/// Turns a non-zero status from the worker into an IsisDriverException carrying the worker's error text.
	/// </summary>
	internal static class ErrorHandler
	{
		/// <summary>
		/// Status raised by the wrapper itself (not by the worker) when ListIndex is read.
		/// </summary>
		internal const int ListIndexNotReadable = 10005;

		/// <summary>
		/// Throws for every non-zero status; returns only for 0.
		/// </summary>
		/// <param name="status">Status returned by a Wrkr call, or a wrapper code of 10000 and above.</param>
		/// <param name="ISISid">Handle of the native worker instance the status came from.</param>
		internal static void HandleIsisError(int status, IntPtr ISISid)
		{
			if (status == 0)
			{
				return;
			}

			string message = null;
			if (status == ListIndexNotReadable)
			{
				message = "The list index of a setting cannot be read.";
			}
			else if (ISISid != IntPtr.Zero)
			{
				IntPtr ptrMessage;
				if (WorkerImports.WrkrGetScanErrorString(ISISid, out ptrMessage) == 0)
				{
					message = Marshal.PtrToStringAnsi(ptrMessage);
				}
			}
			if (String.IsNullOrEmpty(message))
			{
				message = "ISIS Xpress error.";
			}
			throw new IsisDriverException(String.Format("{0} (status {1})", message, status));
		}
	}

	/// <summary>
	/// Thrown when the ISIS worker or its driver reports a failure.
	/// </summary>
	public class IsisDriverException : Exception
	{
		/// <summary>
		/// Creates the exception with the given message.
		/// </summary>
		public IsisDriverException(string message) : base(message)
		{
		}
	}
}
