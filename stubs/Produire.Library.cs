// Stand-in for the Produire.File and Produire.CoreLibrary runtime libraries: empty, they only load as plug-ins.
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]
