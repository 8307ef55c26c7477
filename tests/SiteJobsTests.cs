using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace XBSEOTools.Tests
{
    [Collection("web")]
    public class SiteJobsTests
    {
        /// <summary>
        /// Each line is a URL, "#" and its HTTP code, in the order the crawl writes them.
        /// </summary>
        private const string Site = "http://www.example.com/";
        // les liens https et ceux des sous-dossiers ("sous/page4.html", "../page3.html") se résolvent bien
        private static readonly string[] Pages = {
            Site + "#200", Site + "index.html#200", Site + "page1.html#200", Site + "page2.html#200", Site + "absent.html#404",
            Site + "dossier/page3.html#200", Site + "dossier/sous/page4.html#200"
        };

        /// <summary>
        /// Deletes one site's folder and everything in it, and does nothing when it is missing.
        /// </summary>
        private static void removeSitemap(string lfolder)
        {
            if (Directory.Exists("ListWebSites/" + lfolder))
                Directory.Delete("ListWebSites/" + lfolder, true);
        }

        [Fact]
        public void crawlWebSiteListsEachInternalPageOnceWithItsCode()
        {
            removeSitemap(Site);
            new crawlWebSite("Sitemap", Site).exec();
            // un second crawl remplace le sitemap du premier
            crawlWebSite crawl = new crawlWebSite("Sitemap", Site);

            Assert.Equal("Sitemap : OK", crawl.exec());
            // Comparing whole arrays checks the order and that no page is listed twice.
            Assert.Equal(Pages, File.ReadAllLines("ListWebSites/" + Site + "/sitemap.txt"));
            XElement urlset = XDocument.Parse(File.ReadAllText("ListWebSites/" + Site + "/sitemap.xml")).Root;
            Assert.Equal("urlset", urlset.Name.LocalName);
            Assert.Equal(Pages.Length, urlset.Elements().Count());
            // The status is the count of listed pages, Pages.Length, here 7.
            Assert.Equal("7", crawl.getStatus());
        }

        [Fact]
        public void crawlWebSite2ScansItsLinksUntilTheFirst50AreDoneAndWritesItsUrlset()
        {
            removeSitemap("example.com");
            new crawlWebSite2("Sitemap", Site).exec();
            crawlWebSite2 crawl = new crawlWebSite2("Sitemap", Site);

            Assert.Equal("Sitemap : OK", crawl.exec());
            Assert.Equal(Pages, File.ReadAllLines("ListWebSites/example.com/sitemap.txt"));
            XElement urlset = XDocument.Parse(File.ReadAllText("ListWebSites/example.com/sitemap.xml")).Root;
            Assert.Equal("urlset", urlset.Name.LocalName);
            Assert.Equal(Pages.Length, urlset.Elements().Count());
            // Both counts in the status equal the seven listed pages.
            Assert.Equal("7/7", crawl.getStatus());

            // une chaîne de 55 pages : le crawl s'arrête dès que ses 50 premiers liens sont scannés
            removeSitemap("example.org");
            Assert.Equal("Sitemap : OK", new crawlWebSite2("Sitemap", "http://www.example.org/").exec());
            string[] chain = File.ReadAllLines("ListWebSites/example.org/sitemap.txt");
            // The list may hold one or two pages past the 50 scanned, and index 49, the fiftieth
            // line, must be 49.html with code 200.
            Assert.InRange(chain.Length, 51, 52);
            Assert.Equal("http://www.example.org/49.html#200", chain[49]);
        }

        [Fact]
        public void deadLinksCrawlsWhenNoSitemapAndListsThe404()
        {
            removeSitemap(Site);
            // Without a sitemap, deadLinks crawls first, then lists only the 404 pages, without
            // the "#404" suffix, each followed by "\n".
            Assert.Equal("Liste des liens morts :\n" + Site + "absent.html\n", new deadLinks("Liens morts", Site).exec());
        }

        [Fact]
        public void returnHomeNamesTheIndexLinkOnlyWhereThereIsOne()
        {
            Assert.Equal("Le retour à la page d'accueil doit se faire sur " + Site, new returnHome("Accueil", Site).exec());
            Assert.Equal("Retour à la page d'accueil : OK", new returnHome("Accueil", "http://example.net/").exec());
        }

        [Fact]
        public void checkKeywordFindsTheKeywordInTheTitleOrSaysItIsNot()
        {
            // "seo" matches "SEO" in "Outils SEO - Exemple", so case is ignored, and it starts
            // after the 7 characters of "Outils ", so the position counts from 1.
            Assert.Equal("Le mot clé \"seo\" est dans le title, au caractère 8 : Outils SEO - Exemple", new checkKeyword("seo", Site).exec());
            Assert.StartsWith("Le mot clé \"netlinking\" n'est pas dans le title", new checkKeyword("netlinking", Site).exec());
            // On the 404 page the title check fails and the HTTP code is given.
            Assert.StartsWith("Le mot clé \"SEO\" n'est pas dans le title : 404", new checkKeyword("SEO", Site + "absent.html").exec());
        }

        [Fact]
        public void checkRedirectSeesThe301ToWwwOrItsAbsence()
        {
            Assert.EndsWith("vers http://www.example.com/ : OK", new checkRedirect("Redirection", "www.example.com").exec());
            Assert.Equal("Pas de redirection permanente de http://example.net/ vers http://www.example.net/ (code 200)",
                new checkRedirect("Redirection", "www.example.net").exec());
        }
    }
}
