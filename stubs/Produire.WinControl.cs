// Stand-in for the Produire.WinControl runtime library: the window environment the memoclip launcher names.
using System.Reflection;
using System.Windows.Forms;

[assembly: AssemblyVersion("1.0.0.0")]

namespace Produire {
    public class WinFormAppEnvironment {
        // Shows the program's main window, with the script's text read-only, until it is closed.
        public void Run(string title, string text) {
            var form = new Form { Text = title };
            form.Controls.Add(new TextBox { Text = text, Multiline = true, ReadOnly = true, Dock = DockStyle.Fill });
            Application.Run(form);
        }
    }
}
