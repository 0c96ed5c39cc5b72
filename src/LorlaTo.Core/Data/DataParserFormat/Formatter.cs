/*
 * Writes a Database to a file or stream as an XML document and reads it back, optionally through
 * AES. When encryption is on, Export writes the randomly generated IV in clear at the very start
 * of the stream and then the ciphertext through a CryptoStream. TryImport mirrors this: it reads
 * that IV prefix back and decrypts the rest with the same static key. The XML carries a UTF-8
 * declaration and a single root built by Database.Encode, and decoding hands that root to
 * Database.TryDecode. The crypted flag must match on both sides, because an encrypted stream
 * begins with IV bytes rather than XML.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace LorlaTo.Core.Data.DataParserFormat
{
    public static class Formatter
    {
        #region Fields

        /// <summary>
        /// Very first key for encryption-decription purpose, temporary very primitive. Make it harder to see it contenets.
        /// </summary>
        private static readonly byte[] s_SymmetricEncryptionKey = new byte[]
        {
            00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00
        };

        #endregion


        #region Encoding

        /// <summary>
        /// Encodes a database, which filled with values, nondependent on type, to the given file.
        /// </summary>
        public static void Export(string filepath, Database database, bool crypted = true)
        {
            // FileMode.Create overwrites an existing file, truncating it first.
            using (var stream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
            {
                Export(stream, database, crypted);
            }
        }

        /// <summary>
        /// Encodes a database, which filled with values, nondependent on type.
        /// </summary>
        public static void Export(Stream stream, Database database, bool crypted = true)
        {
            // A read-only stream is refused before any byte is written.
            if (!stream.CanWrite) { throw new ArgumentException(); }

            if (crypted)
            {
                // Disposing the CryptoStream writes the final padded block, so the encrypted
                // output is complete only after this block ends; with this constructor the dispose
                // also closes the caller's stream.
                using (var bridge = Encrypt(stream))
                {
                    Encode(bridge, database);
                }
            }
            else Encode(stream, database);
        }

        /// <summary>
        /// Creates a new <seealso cref="CryptoStream"/> which encrypts all the data which will be sent to the referenced stream instance.
        /// </summary>
        private static CryptoStream Encrypt(Stream stream)
        {
            // Aes.Create generates a random IV, and setting the Key leaves that IV unchanged. The
            // IV is written unencrypted ahead of the data because Decrypt reads it back from
            // there. The encryptor is created from the current Key and IV before the Aes object is
            // disposed.
            using (var aesManaged = Aes.Create())
            {
                aesManaged.Key = s_SymmetricEncryptionKey;
                var buffer = aesManaged.IV;
                stream.Write(buffer, 0, buffer.Length);
                return new CryptoStream(stream, aesManaged.CreateEncryptor(), CryptoStreamMode.Write);
            }
        }

        /// <summary>
        /// Encodes a database, which filled with values, nondependent on type to the given stream, so it's not limited to file streams any larger.
        /// </summary>
        private static void Encode(Stream stream, Database database)
        {
            // The declaration is appended before the root so that it comes first in the saved
            // document, as XML requires.
            var document = new XmlDocument();

            var declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
            document.AppendChild(declaration);

            var root = database.Encode(document);
            document.AppendChild(root);

            document.Save(stream);
        }

        #endregion


        #region Decoding

        /// <summary>
        /// Decodes a database, which fills with values, nondependent on type, from the given file.
        /// </summary>
        public static Boolean TryImport(string filepath, out Database database, bool crypted = true)
        {
            // FileMode.Open throws when the file does not exist, so a missing file is reported by
            // exception rather than by a false result.
            using (var stream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                return TryImport(stream, out database, crypted);
            }
        }

        /// <summary>
        /// Decodes a database, which fills with values, nondependent on type, from the given stream.
        /// </summary>
        public static Boolean TryImport(Stream stream, out Database database, bool crypted = true)
        {
            // A write-only stream is refused before any byte is read.
            if (!stream.CanRead) { throw new ArgumentException(); }

            if (crypted)
            {
                using (var bridge = Decrypt(stream))
                {
                    return TryDecode(bridge, out database);
                }
            }
            else return TryDecode(stream, out database);
        }

        /// <summary>
        /// Creates a new <seealso cref="CryptoStream"/> which decrypts all the data which will be read from the referenced stream instance.
        /// </summary>
        /// <param name="stream">The stream which will be attached to the crypto stream.</param>
        /// <returns>The crypto stream, attached to a valid key and the given stream.</returns>
        private static CryptoStream Decrypt(Stream stream)
        {
            using (var aesManaged = Aes.Create())
            {
                // The Aes instance here only supplies the IV length, one AES block of 16 bytes,
                // and the decryptor factory.
                var buffer = new Byte[aesManaged.IV.Length];
                var offset = 0;
                var length = buffer.Length;

                // Read may return fewer bytes than asked for, so the loop keeps reading until the
                // IV is full; for example, reads of 10 and then 6 bytes fill it. At end of stream
                // it stops early and leaves the remaining IV bytes zero.
                while (0 < length)
                {
                    var bytesRead = stream.Read(buffer, offset, length);

                    if (bytesRead == 0) { break; }

                    offset += bytesRead;
                    length -= bytesRead;
                }

                // The decryptor uses the static key and the IV just read, so only the bytes after
                // the prefix are treated as ciphertext.
                return new CryptoStream(stream, aesManaged.CreateDecryptor(s_SymmetricEncryptionKey, buffer), CryptoStreamMode.Read);
            }
        }

        /// <summary>
        /// Decodes a database from a XML stream.
        /// </summary>
        /// <param name="stream">XML stream from which the decoding is done.</param>
        /// <param name="database">The decoded database.</param>
        /// <returns>The operation succeded.</returns>
        private static Boolean TryDecode(Stream stream, out Database database)
        {
            var document = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the XML are not fetched.
            document.XmlResolver = null;
            // Malformed content, such as bytes decrypted with a wrong key or read with the wrong
            // crypted flag, makes Load throw instead of the method returning false.
            document.Load(stream);

            // A document with no root, or one that Database.TryDecode rejects, yields a null
            // database and a false result.
            if (document.DocumentElement == null || !Database.TryDecode(document.DocumentElement, out database))
            {
                database = null;
            }

            return database != null;
        }

        #endregion
    }
}
