// Stand-in for outside code: Microsoft.InteropFormTools.InteropToolbox (Interop Forms Toolkit).
// Plain replacement written from its only caller, Simple.FileEditor.Client/src/My.cs, which
// creates one and keeps it; nothing calls a member of it.
namespace Microsoft.InteropFormTools
{
	/// <summary>The toolkit's shared toolbox object; it holds nothing here.</summary>
	public class InteropToolbox
	{
	}
}
