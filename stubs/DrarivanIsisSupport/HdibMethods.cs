// Stand-in for outside code: Drarivan.HdibMethods (the SDK's shared HDIB transfer helper).
// Plain replacement written from the callers in Drarivan.ISISXpressSdk/src/Output.cs.
using System;
using System.Reflection;

namespace Drarivan.HdibMethods
{
	/// <summary>
	/// Moves a DIB from a source component (its private ToHdib(ExpectedPrivateToHdibMethods)) to a
	/// destination component (its FromHdib(IntPtr)).
	/// </summary>
	public static class HdibMethods
	{
		/// <summary>How the source hands out its DIB: given away, or as a copy the source keeps owning.</summary>
		public enum ExpectedPrivateToHdibMethods
		{
			TransferInternal = 0,
			CopyInternal = 1
		}

		public static void TransferTo(object source, object destination)
		{
			Move(source, destination, ExpectedPrivateToHdibMethods.TransferInternal);
		}

		public static void CopyTo(object source, object destination)
		{
			Move(source, destination, ExpectedPrivateToHdibMethods.CopyInternal);
		}

		private static void Move(object source, object destination, ExpectedPrivateToHdibMethods method)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo toHdib = source.GetType().GetMethod("ToHdib", flags, null, new[] { typeof(ExpectedPrivateToHdibMethods) }, null);
			MethodInfo fromHdib = destination.GetType().GetMethod("FromHdib", flags, null, new[] { typeof(IntPtr) }, null);
			if (toHdib == null || fromHdib == null)
				throw new ArgumentException("Source needs ToHdib(ExpectedPrivateToHdibMethods) and destination FromHdib(IntPtr).");
			try
			{
				fromHdib.Invoke(destination, new object[] { toHdib.Invoke(source, new object[] { method }) });
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}
	}
}
