// Stand-in for outside code: Drarivan.Common.Net.AboutBox (the SDK's about dialog).
// Plain replacement written from the caller in Drarivan.ISISXpressSdk/src/IsisXpress.cs.
using System.Reflection;
using System.Windows.Forms;

namespace Drarivan.Common.Net
{
	/// <summary>About dialog: names the calling component and its version.</summary>
	public class AboutBox : Form
	{
		public AboutBox()
		{
			AssemblyName name = Assembly.GetCallingAssembly().GetName();
			Text = "About " + name.Name;
			Controls.Add(new Label { Text = name.Name + " " + name.Version, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
		}
	}
}
