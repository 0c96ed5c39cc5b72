/*
 * Checks UpdateManagement against a manifest saved in a temporary directory: CheckForUpdates
 * offers the highest target among packages for the same product and channel whose minimum version
 * the installed one meets, and GetSignForThumbprint produces a sign that verifies only for that
 * thumbprint. Each test gets its own directory, made in the constructor and deleted in Dispose.
 */
using System;
using System.IO;
using LorlaTo.Core.Installation;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;

namespace LorlaTo.Tests.Core
{
    public class UpdateManagementTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh GUID-named
        /// directory.
        /// </summary>
        private readonly string m_Directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public UpdateManagementTests() => Directory.CreateDirectory(m_Directory);

        public void Dispose() => Directory.Delete(m_Directory, true);

        /// <summary>
        /// Only product, channel and the two versions vary; the URIs and trailing values are the
        /// same for every package.
        /// </summary>
        private static Package Package(string product, uint channel, string min, string target) =>
            new Package(product, channel, new Version(min), new Version(target), new Uri("http://localhost/p"), new Uri("http://localhost/c"), "00", string.Empty);

        [Fact]
        public void OffersTheHighestPackageThatFitsProductChannelAndVersion()
        {
            var path = Path.Combine(m_Directory, "manifest.xml");
            Formatter.SaveManifest(path, new Manifest(new[]
            {
                Package("LorlaTo", 0, "1.0.0.0", "1.2.0.0"),
                Package("LorlaTo", 0, "1.0.0.0", "1.5.0.0"),
                Package("LorlaTo", 0, "1.4.0.0", "1.9.0.0"),  // needs a newer installed version
                Package("LorlaTo", 1, "1.0.0.0", "2.0.0.0"),  // another channel
                Package("Other", 0, "1.0.0.0", "3.0.0.0"),
            }));

            // Installed 1.1 on channel 0: 1.2 and 1.5 fit, 1.9 needs 1.4, channel 1 and "Other"
            // are skipped, so 1.5 is offered and not yet downloaded.
            using (var management = new UpdateManagement(new Uri(path), "LorlaTo", new Version(1, 1, 0, 0), 0, m_Directory, "-"))
            {
                var status = management.CheckForUpdates();
                Assert.True(status.IsPackageAvailable);
                Assert.False(status.IsPackageDownloaded);
                Assert.Equal(new Version(1, 5, 0, 0), status.AvailablePackage.TargetVersion);
            }

            // At 1.9 installed no fitting package has a higher target, so nothing is offered.
            using (var management = new UpdateManagement(new Uri(path), "LorlaTo", new Version(1, 9, 0, 0), 0, m_Directory, "-"))
                Assert.False(management.CheckForUpdates().IsPackageAvailable);
        }

        [Fact]
        public void PackageSignMatchesOnlyItsCertificateThumbprint()
        {
            // A fresh 1024-bit RSA pair, written out as PEM; only the private key goes to a file.
            var generator = new RsaKeyPairGenerator();
            generator.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new SecureRandom(), 1024));
            var keys = generator.GenerateKeyPair();
            string Pem(object key)
            {
                var writer = new StringWriter();
                new PemWriter(writer).WriteObject(key);
                return writer.ToString();
            }
            var privatePath = Path.Combine(m_Directory, "private.pem");
            File.WriteAllText(privatePath, Pem(keys.Private));

            // The public key PEM is the last constructor argument.
            using (var management = new UpdateManagement(new Uri("http://localhost/m.xml"), "LorlaTo", new Version(1, 0), 0, m_Directory, Pem(keys.Public)))
            {
                // Signed from lowercase "ab12", the sign verifies against "AB12" and fails for
                // "AB13".
                var sign = management.GetSignForThumbprint(privatePath, "ab12");
                Assert.True(RsaKeyHelper.Verify(Pem(keys.Public), "AB12", sign));
                Assert.False(RsaKeyHelper.Verify(Pem(keys.Public), "AB13", sign));
            }
        }
    }
}
