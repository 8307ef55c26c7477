using System;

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
        public override string getStatus()
        {
            return _status;
        }
    }
}
