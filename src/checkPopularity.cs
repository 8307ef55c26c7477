using System;
using System.Text.RegularExpressions;

namespace XBSEOTools
{
    /// <summary>
    /// outils pour la popularité du site
    /// </summary>
    public partial class checkPopularity : SEOTools
    {
        private string _status;
        public checkPopularity(string lname, string laddress)
            : base(lname, laddress)
        {
            //recuperation du cache sur yahoo
            laddress = laddress.Replace("http://", "");
            // The address is replaced by a search query URL, so getAddress() returns that URL and
            // not the site.
            address = "http://siteexplorer.search.yahoo.com/fr/search?p=http%3A%2F%2F" + laddress + "&bwm=i&bwmo=&bwmf=s";
            //ne s'analyse pas avec les mêmes fonctions
            prefixAddress = -1;
        }
        /// <summary>
        /// le nombre de liens entrants que donne Site Explorer
        /// </summary>
        public override string exec()
        {
            int code = 0;
            Match inlinks = null;
            _status = "Lecture de Site Explorer";
            setCurl();
            inlinks = Regex.Match(getCurl(out code), "Inlinks \\(([\\d,]+)\\)");
            _status = "Fin de la lecture";
            if (!inlinks.Success)
                return "Pas de nombre de liens entrants (code " + code + ")";
            return "Liens entrants : " + inlinks.Groups[1].Value.Replace(",", "");
        }
        public override string getStatus()
        {
            return _status;
        }
    }
}
