/*
 * Encrypts and decrypts strings with AES and carries the ciphertext as Base64. Both methods turn a
 * password into the key and IV through Rfc2898DeriveBytes with a fixed salt. Text is converted as
 * UTF-16, so Decrypt only recovers strings that Encrypt produced with the same password. Because
 * the salt and the IV depend only on the password, equal inputs give equal ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AutoUpdater
{
    public static class Cryptographer
    {
        /// <summary>
        /// Encrypts a string using AES and a password key.
        /// </summary>
        /// <param name="text">The text to encrypt.</param>
        /// <param name="key">The key that should be used when encrypting.</param>
        /// <returns>The encrypted text.</returns>
        public static string Encrypt(string text, string key)
        {
            // A null key or text is logged and yields null rather than throwing, so callers must
            // check the result.
            if (key == null)
            {
                Logger.Error(Messages.NullReference(nameof(key)));
                return null;
            }

            if (text == null)
            {
                Logger.Error(Messages.NullReference(nameof(text)));
                return null;
            }
            
            byte[] textBytes = Encoding.Unicode.GetBytes(text);

            using (Aes encryptor = Aes.Create())
            {
                // Encrypt and Decrypt must use the same salt and the same derivation steps, or
                // Decrypt derives a different key.
                var encryptionKey = new Rfc2898DeriveBytes(key, new byte[]
                {
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                });
                
                // Key and IV come from one derived byte stream: the first 32 bytes become an
                // AES-256 key and the next 16 become the IV. Swapping these two calls here or in
                // Decrypt changes both values.
                encryptor.Key = encryptionKey.GetBytes(32);
                encryptor.IV = encryptionKey.GetBytes(16);

                using (MemoryStream streamer = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(streamer,
                        encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(textBytes, 0, textBytes.Length);
                        // Closing writes the final padded block into the memory stream, which must
                        // happen before its bytes are read.
                        cryptoStream.Close();
                    }

                    text = Convert.ToBase64String(streamer.ToArray());
                }
            }

            return text;
        }

        /// <summary>
        /// Decrypts a string that was encrypted with the specified key.
        /// </summary>
        /// <param name="text">The text to decrypt.</param>
        /// <param name="key">The key that should be used when decrypting.</param>
        /// <returns>The decrypted text.</returns>
        public static string Decrypt(string text, string key)
        {
            if (key == null)
            {
                Logger.Error(Messages.NullReference(nameof(key)));
                return null;
            }

            if (text == null)
            {
                Logger.Error(Messages.NullReference(nameof(text)));
                return null;
            }
            
            // Base64 text never contains spaces, so any space is turned back into '+' before
            // decoding; other invalid Base64 makes FromBase64String throw.
            text = text.Replace(" ", "+");
            byte[] textBytes = Convert.FromBase64String(text);
            
            using (Aes encryptor = Aes.Create())
            {
                var encryptionKey = new Rfc2898DeriveBytes(key, new byte[]
                {
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                });
                
                encryptor.Key = encryptionKey.GetBytes(32);
                encryptor.IV = encryptionKey.GetBytes(16);

                using (MemoryStream streamer = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(streamer,
                        encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(textBytes, 0, textBytes.Length);
                        cryptoStream.Close();
                    }

                    // This must use the same UTF-16 encoding as Encrypt, or the recovered bytes
                    // decode to the wrong characters.
                    text = Encoding.Unicode.GetString(streamer.ToArray());
                }
            }

            return text;
        }
    }
}
