using System.IO;
using System.Text;
using BaseFramework.Exceptions;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace LorlaTo.Core.Installation
{
    /// <summary>
    /// Signs a certificate thumbprint with a PEM private key and verifies such a sign with the PEM
    /// public key (SHA-256 with RSA). Signs are bytes in string hex format.
    /// </summary>
    public static class RsaKeyHelper
    {
        private const string ALGORITHM = "SHA256withRSA";

        public static string Sign(string pemPrivate, string thumbprint)
        {
            if (pemPrivate == null) throw new ParameterException(nameof(pemPrivate), pemPrivate);
            if (thumbprint == null) throw new ParameterException(nameof(thumbprint), thumbprint);

            // A traditional "RSA PRIVATE KEY" reads as a key pair, a PKCS#8 "PRIVATE KEY" as the key.
            var key = ReadPem(pemPrivate);
            var signer = SignerUtilities.GetSigner(ALGORITHM);
            signer.Init(true, key is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)key);
            var data = Encoding.ASCII.GetBytes(thumbprint);
            signer.BlockUpdate(data, 0, data.Length);
            return Hex.ToHexString(signer.GenerateSignature());
        }

        /// <summary>
        /// False when the sign does not match; a malformed key or sign throws.
        /// </summary>
        public static bool Verify(string pemPublic, string thumbprint, string sign)
        {
            if (pemPublic == null) throw new ParameterException(nameof(pemPublic), pemPublic);
            if (thumbprint == null) throw new ParameterException(nameof(thumbprint), thumbprint);
            if (sign == null) throw new ParameterException(nameof(sign), sign);

            var signer = SignerUtilities.GetSigner(ALGORITHM);
            signer.Init(false, (AsymmetricKeyParameter)ReadPem(pemPublic));
            var data = Encoding.ASCII.GetBytes(thumbprint);
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(Hex.Decode(sign));
        }

        private static object ReadPem(string pem)
        {
            using (var reader = new StringReader(pem))
                return new PemReader(reader).ReadObject();
        }
    }
}
