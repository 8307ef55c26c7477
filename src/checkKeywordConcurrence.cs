/*
 * Searches Google for the keyword through the shared curl handle and reports the result count
 * found in the French results page.
 */
using System;
using System.Text.RegularExpressions;

namespace XBSEOTools
{
    public partial class checkKeywordConcurrence : SEOTools
    {
        private string keyword;
        public checkKeywordConcurrence(string lkeyword, string laddress)
            : base("", laddress, -1)
        {
            keyword = lkeyword;
        }

        /// <summary>
        /// le nombre de résultats que Google compte pour le mot clé
        /// </summary>
        public override string exec()
        {
            int code = 0;
            Match count = null;
            setCurl("http://www.google.fr/search?q=" + Uri.EscapeDataString(keyword));
            count = Regex.Match(getCurl(out code), "Environ ([\\d\\s,.]+) résultats");
            if (!count.Success)
                return "Aucun résultat pour \"" + keyword + "\"";
            // The capture can hold spaces, commas or dots between digit groups; stripping every
            // non-digit turns "1 230 000" into "1230000".
            return "Concurrence pour \"" + keyword + "\" : " + Regex.Replace(count.Groups[1].Value, "\\D", "") + " résultats";
        }
        public override string getStatus()
        {
            return "";
        }
    }
}
