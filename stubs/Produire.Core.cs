// Stand-in for the Produire.Core script runtime: only the members the memoclip launcher calls; it runs no script language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

[assembly: AssemblyVersion("0.1.0.0")]

namespace Produire {
    public static class RuntimeHelper {
        // The real runtime's own set-up is not rebuilt.
        public static void InitApp() {
        }
    }

    public class ProduireFile {
        public string Text;

        public static ProduireFile Load(Assembly assembly, string ns, string name) {
            var stream = assembly.GetManifestResourceStream(ns + "." + name);
            if (stream == null) {
                return null;
            }
            using (var reader = new StreamReader(stream)) {
                return new ProduireFile { Text = reader.ReadToEnd() };
            }
        }
    }

    public class ScriptEngine {
        private static string notifierName;
        private static string environmentName;
        public string[] ApplicationArguments;

        public static void SetMessageNotifierName(string name) {
            notifierName = name;
        }

        public static void SetEngineEnvironmentName(string name) {
            environmentName = name;
        }

        // The dreamer and the app resources are parts of the real runtime that are not rebuilt.
        public void SetDreamer() {
        }

        public void LoadAppResource(string name) {
        }

        // Creates the named environment from the standard libraries and has it show the main window.
        public void Run(ProduireFile file, TypeModel.PluginManager pm) {
            var names = environmentName.Split(',');
            var library = pm.standard.Find(a => a.GetName().Name == names[1].Trim());
            var type = library.GetType(names[0], true);
            type.GetMethod("Run").Invoke(Activator.CreateInstance(type),
                new object[] { string.Join(" ", ApplicationArguments), file.Text });
        }
    }
}

namespace Produire.TypeModel {
    public class PluginManager {
        internal List<Assembly> standard = new List<Assembly>();

        // The stand-ins are unsigned (PublicKeyToken=null) while the launcher's keys carry the real
        // runtime's token, so the returned list compares names whatever the token.
        public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list) {
            return new Dictionary<string, Assembly>(list, new NameComparer());
        }

        public void LoadAsStandard(Assembly assembly, string fileName) {
            standard.Add(assembly);
        }

        private class NameComparer : IEqualityComparer<string> {
            private static string Key(string name) {
                var assemblyName = new AssemblyName(name);
                assemblyName.SetPublicKeyToken(null);
                return assemblyName.FullName;
            }

            public bool Equals(string x, string y) {
                return Key(x) == Key(y);
            }

            public int GetHashCode(string name) {
                return Key(name).GetHashCode();
            }
        }
    }
}
