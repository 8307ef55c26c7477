using System;
using XBSystems;

namespace XBSEOTools
{
    /// <summary>
    /// plante à cause que l'on veut vérifier le statut des images et donc
    /// évite une boucle infini, on scanne le sitemap : contourne le problème
    /// </summary>
    public class deadLinks : SEOTools
    {
        private crawlWebSite _sitemap;
        private string _status;

        public deadLinks(string lname, string laddress)
            : base(lname, laddress)
        {
            // The nested crawler takes the same address, so its sitemap.txt is the file read
            // below.
            _sitemap = new crawlWebSite("Sitemap", address);
        }

        public override string exec()
        {
            MyFile file = null;
            string result = null;
            string[] tag = null;
            _status = "Vérification avec sitemap";
            file = new MyFile(path + address + "/sitemap.txt");
            // The crawler is only run when no sitemap exists, so an existing file is reused even
            // if it is stale.
            if (!file.exist())
                _sitemap.exec();
            _status = "Fin de la vérification";
            result = "Liste des liens morts :\n";
            while (file.read() != -1)
            {
                // Expects "url#code"; a line with no '#' makes tag[1] out of range.
                tag = file.getStr().Split('#');
                // Only the exact code 404 counts as dead.
                if (tag[1] == "404")
                {
                    result += tag[0]+"\n";
                }
            }
            return result;
        }

        public override string getStatus()
        {
            return _status + " " + _sitemap.getStatus();
        }
    }
}
