// Stand-in for the maker's licence-key library KeyFileValidator, which is not to be had here.
// It holds only the members that 004, 005 and 007 call. EnCryptString computes no licence key:
// it returns a value that no stored key can equal, so every key check refuses.
using System;
using System.Text;

namespace KeyFileValidator
{
    public static class KeyValidator
    {
        /// <summary>
        /// The callers compare the result with a key read from the database or a licence file.
        /// A NUL character and a new Guid make a value that no stored key can hold.
        /// </summary>
        public static string EnCryptString(params string[] parts)
        {
            return "\0" + Guid.NewGuid().ToString("N");
        }
    }

    public static class Initializer
    {
        /// <summary>
        /// Makes the code-page encodings (such as 1252 for the archive texts) available.
        /// </summary>
        public static void RegisterEncoding()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
