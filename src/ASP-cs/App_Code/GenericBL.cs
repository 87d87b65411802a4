/*
 * Provides a single-string response holder and a helper that strips every whitespace character,
 * including tabs and newlines.
 */
using System.Text.RegularExpressions;

namespace FT.GenericBL
{
    public class GenericResponse
    {
        public string ResponseString;
    }

    public class GenericMethods
    {
        public static string Compress(string strText)
        {
            return Regex.Replace(strText, @"\s", "");
        }
    }
}
