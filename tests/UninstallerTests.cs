using System.Collections;
using Calbevex.Software.Cdnlib.Install;
using Xunit;

namespace Calbevex.DccLS_Uninstall.Tests
{
    public class UninstallerTests
    {
        [Fact]
        public void UninstallWithoutContextLeavesAsDccInstallException()
        {
            DccInstallException e = Assert.Throws<DccInstallException>(
                () => new Uninstaller1().Uninstall(new Hashtable()));
            // Mono's InstallException drops its inner exception, so the message carries the error.
            Assert.StartsWith("UnexpectedError: Object reference not set", e.Message);
        }
    }
}
