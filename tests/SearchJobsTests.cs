/*
 * Checks the text that exec() returns for the three search jobs, through the shared "web" stub
 * server, both for a keyword with results and for one without.
 */
using Xunit;

namespace XBSEOTools.Tests
{
    /// <summary>
    /// Joining the "web" collection shares one StubWeb with the site tests, and xunit never runs
    /// classes of one collection in parallel.
    /// </summary>
    [Collection("web")]
    public class SearchJobsTests
    {
        private const string Site = "http://www.example.com/";

        [Fact]
        public void checkPositionGivesTheRankOfTheSiteOrSaysItIsNotThere()
        {
            // The site is ranked 2 for one keyword; for the other, the message counts the results
            // looked through, here 1.
            Assert.Equal("Position de example.com/ pour \"netlinking\" : 2", new checkPosition(Site, "netlinking").exec());
            Assert.Equal("example.com/ n'est pas dans les 1 résultats pour \"annuaire\"", new checkPosition(Site, "annuaire").exec());
        }

        [Fact]
        public void checkKeywordConcurrenceCountsTheResultsOfTheKeyword()
        {
            // The keyword comes before the address here, unlike checkPosition.
            Assert.Equal("Concurrence pour \"netlinking\" : 4 résultats", new checkKeywordConcurrence("netlinking", Site).exec());
            Assert.Equal("Concurrence pour \"introuvable\" : 0 résultats", new checkKeywordConcurrence("introuvable", Site).exec());
        }

        [Fact]
        public void checkPopularityCountsTheInboundLinks()
        {
            Assert.Equal("Liens entrants : 1", new checkPopularity("Popularité", Site).exec());
        }
    }
}
