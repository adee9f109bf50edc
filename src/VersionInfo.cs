using System;

namespace Calbevex.DccLS_Uninstall
{
    /// <summary>
    /// Const values are copied into callers at compile time, so callers must be rebuilt to see
    /// changes.
    /// </summary>
    public static class VersionInfo
    {
        public const string Version = "1.2.0.0";
        public const string Copyright = "© 2014 CalbeVex Corporation. All rights reserved.";
        public const string ProductName = "Calbevex® Software Licensing System";
        public const string Company = "Calbevex Group";
    }
}
