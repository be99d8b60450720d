using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Simple.FileEditor.Client;

namespace FileEditorHost
{
    /// <summary>
    /// Does the COM host's part: creates FileClient as iFileClient (as CreateObject("FileEditorClient")
    /// would hand it out) and calls the member named on the command line, or with "view FILE"
    /// puts an AnnoViewer on a form. Array arguments are given as comma-separated lists.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: FileEditorHost MEMBER [ARG...] | view FILE");
                return 2;
            }
            try
            {
                if (args[0] == "view")
                    return View(args.Length > 1 ? args[1] : "");
                iFileClient fc = new FileClient();
                Console.WriteLine(Call(fc, args[0], args.Skip(1).ToArray()));
                return 0;
            }
            catch (LicenseException ex)
            {
                Console.WriteLine("Stopped at the licence line: " + ex.Message);
                return 1;
            }
        }

        private static int View(string file)
        {
            AnnoViewer av = new AnnoViewer { Dock = DockStyle.Fill };
            Form f = new Form { Text = file, Width = 900, Height = 700 };
            f.Controls.Add(av);
            f.Shown += (s, e) =>
            {
                av.Image = file;
                Console.WriteLine("Showing " + file + ", page " + av.PageNumber + " of " + av.PageCount);
            };
            Application.Run(f);
            return 0;
        }

        /// <summary>
        /// Calls the iFileClient member (a property is called as get_Name/set_Name) whose
        /// parameter count fits the arguments, filling in the optional ones.
        /// </summary>
        private static object Call(iFileClient fc, string name, string[] args)
        {
            MethodInfo m = typeof(iFileClient).GetMethods().FirstOrDefault(x => x.Name == name
                && args.Length <= x.GetParameters().Length && x.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
            if (m == null)
                throw new ArgumentException("iFileClient has no member " + name + " taking " + args.Length + " arguments.");
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
                if (i >= args.Length)
                    values[i] = ps[i].DefaultValue;
                else if (t == typeof(string[]))
                    values[i] = args[i].Split(',');
                else
                    values[i] = Convert.ChangeType(args[i], t);
            }
            object result = m.Invoke(fc, values);
            return result is string[] list ? string.Join(Environment.NewLine, list) : result;
        }
    }
}
