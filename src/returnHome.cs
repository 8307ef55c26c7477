using System;
using XBSystems;

namespace XBSEOTools
{
    /// <summary>
    /// plante si sitemap n'est pas fait
    /// </summary>
    public class returnHome : SEOTools
    {
        private crawlWebSite _sitemap;
        private string _status;
        public returnHome(string lname, string laddress)
            : base(lname, laddress)
        {
            _sitemap = new crawlWebSite("Sitemap", address);
        }

        public override string exec()
        {
            MyFile file = null;
            string result = null;
            _status = "Vérification avec sitemap";
            // The path is built from the stored address, which must match the folder the crawler
            // writes to.
            file = new MyFile(path + address + "/sitemap.txt");
            if (!file.exist())
            {
                _sitemap = new crawlWebSite("Sitemap", address);
                _sitemap.exec();
            }
            _status = "Fin de la vérification";
            result = file.readAll();
            // IndexOf > 0 skips a match at position 0, which the text before the address in each
            // line prevents.
            // l'adresse finit par "/"
            if (result.IndexOf(address + "index.") > 0 || result.IndexOf(address + "default.") > 0)
            {
                return "Le retour à la page d'accueil doit se faire sur " + getAddress();
            }
            return "Retour à la page d'accueil : OK";
        }

        public override string getStatus()
        {
            return _status + " " + _sitemap.getStatus();
        }
    }
}
