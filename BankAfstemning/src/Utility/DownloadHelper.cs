/*
 * Fetches a URL's body as a string by blocking on HttpClient.GetStringAsync, and returns an empty
 * string if the request throws.
 */
using System.Net.Http;

namespace BankAfstemning.Utility
{
    public static class DownloadHelper
    {
        public static string DownloadFileContent(string fileUrl)
        {
            var content = "";

            using (var client = new HttpClient())
            {
                try
                { 
                    content = client.GetStringAsync(fileUrl).Result;
                }
                catch
                { 
                }
            }
            return content;
        }
    }
}
