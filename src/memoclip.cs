/*
 * Starts a Windows Forms app that runs a script program through the Produire script engine, using
 * runtime libraries stored as byte arrays in this assembly's resources. The static constructor
 * loads five of them into the shared list dictionary and then lets Resolve serve any other
 * assembly on request. Main calls 起動, which prepares Windows Forms and calls RunCode. RunCode
 * detaches Resolve, registers the five libraries with a plugin manager, configures the engine and
 * runs the script.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;

namespace memoclip {
    public partial class メイン種類 {
        /// <summary>
        /// Maps assembly full names to loaded assemblies; a null value marks a name that was tried
        /// and could not be loaded.
        /// </summary>
        public static Dictionary<string, Assembly> list = new Dictionary<string,Assembly>();
        /// <summary>
        /// Each resource key is an assembly display name, and its value is that assembly's raw
        /// bytes.
        /// </summary>
        private static ResourceManager rm = new ResourceManager("memoclip.PApplication", typeof(メイン種類).Assembly);

        /// <summary>
        /// Runs before Main, so the libraries and the crash handler are in place before 起動 touches
        /// Produire types.
        /// </summary>
        static メイン種類() {
            AppDomain current = AppDomain.CurrentDomain;
            current.UnhandledException += new UnhandledExceptionEventHandler(HandleException);
            var assembly = Assembly.Load((byte[])rm.GetObject(
             "utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
            // RunCode later looks these up by the same literal names, so its lookups succeed only
            // if FullName matches those strings.
            list[assembly.FullName] = assembly;
            assembly = Assembly.Load((byte[])rm.GetObject(
             "Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
            list[assembly.FullName] = assembly;
            assembly = Assembly.Load((byte[])rm.GetObject(
             "Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
            list[assembly.FullName] = assembly;
            assembly = Assembly.Load((byte[])rm.GetObject(
             "Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
            list[assembly.FullName] = assembly;
            assembly = Assembly.Load((byte[])rm.GetObject(
             "Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
            list[assembly.FullName] = assembly;

            // Hooked only after the preloads, so loading those five never goes through Resolve.
            current.AssemblyResolve += new ResolveEventHandler(Resolve);
        }

        private static Assembly Resolve(object sender, ResolveEventArgs e) {
            var name = e.Name;
            // The null entry is written before loading, so a nested request for the same name
            // returns null instead of trying to load it again.
            if (!list.ContainsKey(name)) {
                list[name] = null;
                try {
                    // A missing resource makes GetObject return null and Assembly.Load throw; the
                    // empty catch leaves the null entry in place.
                    var assembly = Assembly.Load((byte[])rm.GetObject(name));
                    list[assembly.FullName] = assembly;
                }
                catch {
                }
            }
            // Reads the requested name, so a load recorded under a different FullName still
            // returns null here.
            return list[name];
        }

        // Registered before any runtime library is loaded, so it uses Windows Forms alone.
        private static void HandleException(object sender, UnhandledExceptionEventArgs e) {
            MessageBox.Show(e.ExceptionObject.ToString(), "memoclip", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void 起動(string[] args) {
          Application.EnableVisualStyles();
          // Must run before the first window is created, or Windows Forms throws
          // InvalidOperationException.
          Application.SetCompatibleTextRenderingDefault(false);
          Produire.RuntimeHelper.InitApp();
          var program = new メイン種類();
          program.RunCode(args);
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args) {
          起動(args);
        }

        internal void RunCode(string[] args) {
            list = Produire.TypeModel.PluginManager.GetResourceAssemblies(list);
            // Removal works with a new delegate because delegates to the same static method
            // compare equal.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);

            Produire.TypeModel.PluginManager pm = new Produire.TypeModel.PluginManager();
            pm.LoadAsStandard(list["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Host.dll");
            pm.LoadAsStandard(list["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Core.dll");
            pm.LoadAsStandard(list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
            pm.LoadAsStandard(list["Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.File.dll");
            pm.LoadAsStandard(list["Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.CoreLibrary.dll");

            Assembly entry = Assembly.GetEntryAssembly();
            // Set before the ScriptEngine is constructed.
            Produire.ScriptEngine.SetMessageNotifierName("Produire.CoreLibrary.WinFormMessageNotifier, Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11");
            Produire.ScriptEngine.SetEngineEnvironmentName("Produire.WinFormAppEnvironment, Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11");
            Produire.ScriptEngine se = new Produire.ScriptEngine();
            se.ApplicationArguments = args;
            se.SetDreamer();
            se.LoadAppResource("memoclip.PApplication");
            Produire.ProduireFile pf = Produire.ProduireFile.Load(entry, "memoclip", "memoclip.rdrx");
            // If the script resource is not found, the method returns without running anything.
            if (pf != null) {
                se.Run(pf, pm);
            }
        }
    }
}
