using System.Reflection;
using Calbevex.DccLS_Uninstall;

[assembly: AssemblyVersion(VersionInfo.Version)]
[assembly: AssemblyFileVersion(VersionInfo.Version)]
[assembly: AssemblyCopyright(VersionInfo.Copyright)]
[assembly: AssemblyProduct(VersionInfo.ProductName)]
[assembly: AssemblyCompany(VersionInfo.Company)]
