using System;

namespace KonvBririZaToolbox.Generel
{
    /// <summary>
    /// Decodes the database password that the housing program stores in the registry for a DbId.
    /// The program's hidden strings are not decoded here: Decode throws NotSupportedException, and
    /// -connectionstring is the way to connect.
    /// </summary>
    public static class BririZa4Base64
    {
        public static string Decode(string value)
        {
            throw new NotSupportedException("Stored database passwords are not decoded; start with -connectionstring.");
        }
    }
}
