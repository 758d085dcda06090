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

namespace SysaVan
{
	/// <summary>
	/// Call proxies used by Crc64; each hangs unless key2 XOR key1 has its fixed value.
	/// </summary>
	internal static class AssemblyInfo
	{
		internal static byte[] Ⴍ(System.Security.Cryptography.HashAlgorithm algorithm, byte[] buffer, int key1, int key2) { while ((key2 ^ key1) != 37) { } return algorithm.ComputeHash(buffer); }
		internal static long Ⴄ(byte[] value, int startIndex, int key1, int key2) { while ((key2 ^ key1) != 55) { } return BitConverter.ToInt64(value, startIndex); }
	}
}
