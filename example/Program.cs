using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

namespace Calbevex.DccLS_Uninstall.Example
{
    /// <summary>
    /// Does the host's part of a product removal: runs Uninstall on each installer that the
    /// assembly marks with [RunInstaller(true)], as setup does on Windows.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string assemblyPath = Path.GetFullPath(args[0]);
            foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
            {
                RunInstallerAttribute attribute = (RunInstallerAttribute)Attribute.GetCustomAttribute(
                    type, typeof(RunInstallerAttribute));
                if (attribute == null || !attribute.RunInstaller) continue;
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = new InstallContext(null, new string[0]);
                // Set after creating the context: Mono lower-cases command line values.
                installer.Context.Parameters["assemblypath"] = assemblyPath;
                installer.Uninstall(new Hashtable());
                Console.WriteLine("Ran Uninstall of {0}", type.FullName);
            }
        }
    }
}
