using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: CLSCompliant(true)]
[assembly: Guid("b921e5e9-5c87-4fd1-acdf-56a06bcc34ca")]
[assembly: AssemblyProduct("Utilities")]

[assembly: AssemblyDescription("")]
[assembly: AssemblyTitle("Utilities")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCopyright("Copyright © Example Labs 2006-2018")]

[assembly: AssemblyFileVersion("0.0.0.0")]
[assembly: AssemblyVersion("2.1.1.1")]
