// Stand-in for the utopiat.Host runtime library: empty, it only loads as a plug-in.
[assembly: System.Reflection.AssemblyVersion("0.1.0.0")]
