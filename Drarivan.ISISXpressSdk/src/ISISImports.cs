namespace Drarivan.ISISXpressSdk
{
	/// <summary>
	/// Name kept for the ISISImports aliases in IsisXpress.cs, Licensing.cs, Output.cs and Scanner.cs; the
	/// worker entry points themselves are declared in WorkerImports.
	/// </summary>
	internal static class ISISImports
	{
	}
}
