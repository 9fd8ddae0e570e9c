// Tests of the launcher's resolve handler and of its run without a script; prints a PASS or FAIL line a test.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using memoclip;

static class Tests {
    static void Check(string name, bool passed) {
        Console.WriteLine((passed ? "PASS " : "FAIL ") + name);
    }

    static void Main() {
        // Order matters: RunCode removes the resolve handler.
        var loaded = 0;
        foreach (var name in new[] { "utopiat.Host", "Produire.Core", "Produire.WinControl", "Produire.File", "Produire.CoreLibrary" }) {
            foreach (var assembly in メイン種類.list.Values) {
                if (assembly != null && assembly.GetName().Name == name) {
                    loaded++;
                }
            }
        }
        var thrown = false;
        try {
            Assembly.Load("No.Such.Library");
        }
        catch (FileNotFoundException) {
            thrown = true;
        }
        Check("resolve", loaded == 5 && thrown && メイン種類.list["No.Such.Library"] == null);

        メイン種類.Main(new string[0]);
        Check("no script", Application.OpenForms.Count == 0);
    }
}
