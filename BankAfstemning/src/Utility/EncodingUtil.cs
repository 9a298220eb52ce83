/*
 * Makes code-page encodings available. If the requested code page is not among
 * Encoding.GetEncodings(), CodePagesEncodingProvider is registered before Encoding.GetEncoding is
 * asked for it.
 */
using System.Linq;
using System.Text;

namespace BankAfstemning.Utility
{
    public static class EncodingUtil
    {
        public static void EnsureEncoding(int codePage)
        {
            var encodingInfo = Encoding.GetEncodings().ToList().Find(info => info.CodePage == codePage);
            if (encodingInfo == null)
            {
                // Registration is process-wide, so later lookups of any provider-supplied code
                // page also succeed.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            }
        }

        public static Encoding GetEncoding(int codePage)
        {
            EnsureEncoding(codePage);
            // Returns the encoding for the code page that was passed in.
            return Encoding.GetEncoding(codePage);
        }
    }
}
