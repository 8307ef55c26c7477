using System.IO;
using Xunit;

namespace XBSEOTools.Tests
{
    [Collection("web")]
    public class SiteJobsTests
    {
        private const string Site = "http://www.example.com/";

        private static void removeSitemap(string lfolder)
        {
            if (Directory.Exists("ListWebSites/" + lfolder))
                Directory.Delete("ListWebSites/" + lfolder, true);
        }

        [Fact]
        public void crawlWebSiteListsEachInternalPageOnceWithItsCode()
        {
            removeSitemap(Site);
            crawlWebSite crawl = new crawlWebSite("Sitemap", Site);

            Assert.Equal("Sitemap : OK", crawl.exec());
            Assert.Equal(new[] {
                Site + "#200", Site + "index.html#200", Site + "page1.html#200", Site + "page2.html#200", Site + "absent.html#404"
            }, File.ReadAllLines("ListWebSites/" + Site + "/sitemap.txt"));
            Assert.Contains("<loc>" + Site + "page2.html</loc>", File.ReadAllText("ListWebSites/" + Site + "/sitemap.xml"));
            Assert.Equal("5", crawl.getStatus());
        }

        [Fact]
        public void crawlWebSite2ScansEveryLinkAndWritesItsUrlset()
        {
            removeSitemap("example.com");
            crawlWebSite2 crawl = new crawlWebSite2("Sitemap", Site);

            Assert.Equal("Sitemap : OK", crawl.exec());
            Assert.Equal(new[] {
                Site + "#200", Site + "index.html#200", Site + "page1.html#200", Site + "page2.html#200", Site + "absent.html#404"
            }, File.ReadAllLines("ListWebSites/example.com/sitemap.txt"));
            string xml = File.ReadAllText("ListWebSites/example.com/sitemap.xml");
            Assert.StartsWith("<urlset", xml);
            Assert.EndsWith("</urlset>\n", xml);
            Assert.Equal("5/5", crawl.getStatus());
        }

        [Fact]
        public void deadLinksCrawlsWhenNoSitemapAndListsThe404()
        {
            removeSitemap(Site);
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
            Assert.Equal("Le mot clé \"seo\" est dans le title, au caractère 8 : Outils SEO - Exemple", new checkKeyword("seo", Site).exec());
            Assert.StartsWith("Le mot clé \"netlinking\" n'est pas dans le title", new checkKeyword("netlinking", Site).exec());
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
