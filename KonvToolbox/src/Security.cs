using System;

namespace KonvToolbox
{
    /// <summary>
    /// Decrypts a connection string given with -SecureConn. The program's own hidden strings are
    /// not decoded here: Decrypt throws NotSupportedException, and -connectionstring is the way to
    /// connect.
    /// </summary>
    public class Security
    {
        public Security(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
        }

        public string Decrypt(string cipherText)
        {
            throw new NotSupportedException("Encrypted connection strings are not supported; use -connectionstring.");
        }
    }
}
