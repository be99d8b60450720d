// Stand-in for outside code: Drarivan.Loader.Net (the worker loader that ships with the ISIS Xpress SDK).
// Plain replacement written from the callers in Drarivan.ISISXpressSdk/src/WorkerImports.cs.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Drarivan.Loader.Net
{
	/// <summary>
	/// Extracts a native worker library embedded as a resource to a per-GUID temp folder and loads it,
	/// so that DllImports naming its file resolve.
	/// </summary>
	public class WorkerLoader
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr LoadLibrary(string fileName);
		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr module);

		private string extractionPath;
		private IntPtr module;

		/// <summary>Extracts the resource named resourceName as dllName and loads it.</summary>
		public void WorkerLoaderInitialize(string dllName, string guid, string resourceName)
		{
			extractionPath = Path.Combine(Path.Combine(Path.GetTempPath(), guid), dllName);
			Stream resource = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!assembly.IsDynamic && (resource = assembly.GetManifestResourceStream(resourceName)) != null)
					break;
			}
			if (resource == null)
				throw new WorkerLoaderException("Embedded worker " + resourceName + " not found.");
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(extractionPath));
				using (resource)
				using (FileStream file = File.Create(extractionPath))
					resource.CopyTo(file);
			}
			catch (IOException ex)
			{
				throw new WorkerLoaderException("Could not extract " + dllName + ": " + ex.Message);
			}
			if (Environment.OSVersion.Platform == PlatformID.Win32NT && (module = LoadLibrary(extractionPath)) == IntPtr.Zero)
				throw new WorkerLoaderException("Could not load " + extractionPath + " (error " + Marshal.GetLastWin32Error() + ").");
		}

		/// <summary>Unloads the worker and removes the extracted file.</summary>
		public void WorkerLoaderTerminate()
		{
			if (module != IntPtr.Zero)
			{
				FreeLibrary(module);
				module = IntPtr.Zero;
			}
			try
			{
				if (extractionPath != null)
					File.Delete(extractionPath);
			}
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
		}

		/// <summary>Full path the worker is extracted to; null before WorkerLoaderInitialize.</summary>
		public string GetExtractionNameAndPath()
		{
			return extractionPath;
		}
	}

	/// <summary>Thrown when the worker cannot be extracted or loaded.</summary>
	public class WorkerLoaderException : Exception
	{
		public WorkerLoaderException(string message) : base(message) { }
	}
}
