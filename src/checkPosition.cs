using System;
using System.Text.RegularExpressions;

namespace XBSEOTools
{
    /// <summary>
    /// classe pour le checkPosition
    /// </summary>
    public partial class checkPosition : SEOTools
    {
        //status de CheckPosition
        private string _status;
        //mot clé d'un site
        private string _keyword; 
        //position du site pour un mot clé
        private int _position;

        /// <summary>
        /// The address comes first here, unlike checkKeyword, where the keyword comes first.
        /// </summary>
        public checkPosition(string laddress, string lkeyword) : base("", laddress, -1)
        {
            _keyword = lkeyword;
        }

        /// <summary>
        /// chercher le mot clé sur Google et donner le rang du site parmi les résultats
        /// </summary>
        public override string exec()
        {
            int code = 0;
            MatchCollection results = null;
            //l'adresse sans www. ni http://
            string site = getAddress(prefixAddress);
            _status = "Recherche sur Google";
            setCurl("http://www.google.fr/search?q=" + Uri.EscapeDataString(_keyword));
            results = Regex.Matches(getCurl(out code), "href=\"http://(www\\.)?([^\"]+)\"", RegexOptions.IgnoreCase);
            _status = "Fin de la recherche";
            for (_position = 1; _position <= results.Count; ++_position)
            {
                if (results[_position - 1].Groups[2].Value.StartsWith(site))
                    return "Position de " + site + " pour \"" + _keyword + "\" : " + _position;
            }
            return site + " n'est pas dans les " + results.Count + " résultats pour \"" + _keyword + "\"";
        }

        public override string getStatus()
        {
            return _status;
        }
    }
}
