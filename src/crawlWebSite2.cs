/*
 * Crawls a site with one supervisor thread and many page threads, then writes the sitemaps. exec
 * starts startThread, which starts a startCrawl thread for each listed link still marked -1; each
 * worker fetches its page through the shared curl session under lock(this), appends new internal
 * links, records its HTTP code and removes itself from _listThread. The supervisor ends when no
 * worker remains or the first 50 links are all scanned; exec then aborts leftover workers and
 * writes sitemap.txt and sitemap.xml.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using XBSystems;


namespace XBSEOTools
{
    /// <summary>
    /// Obsolete
    /// </summary>
    public partial class crawlWebSite2 : SEOTools
    {
        /// <summary>
        /// Parallel to _listLnkUrl: the same index is the same link, and -1 marks a link not yet
        /// scanned.
        /// </summary>
        private List<Int32> _listLnkCode;
        private List<string> _listLnkUrl;
        /// <summary>
        /// Running workers keyed by URL, so a link being fetched is not started twice.
        /// </summary>
        private Dictionary<string, Thread> _listThread;
        Thread t;
        int nbThread;
        /// <summary>
        /// Number of pages scanned, shown by getStatus.
        /// </summary>
        int _status;

        //Constructeur
        public crawlWebSite2(string lname, string laddress)
            : base(lname, laddress)
        {
            _listThread = new Dictionary<string, Thread>();
            _listLnkCode = new List<int>();
            _listLnkUrl = new List<string>();
            _listLnkCode.Add(-1);
            _listLnkUrl.Add(getAddress());
            nbThread = 0;
        }

        private void startThread()
        {
            Boolean encore = false;
            while (t.IsAlive)
            {
                // startCrawl change les listes et _listThread sous le même verrou
                lock (_listThread)
                {
                    for (int j = 0; j < _listLnkCode.Count; ++j)
                    {
                        // The check runs before each start, so up to 21 workers can run at once.
                        if (_listThread.Count > 20)
                        {
                            break;
                        }
                        if (_listLnkCode[j] == -1 && _listLnkUrl.Count > j && !_listThread.ContainsKey(_listLnkUrl[j]))
                        {
                            Thread nThread = new Thread(startCrawl);
                            _listThread.Add(_listLnkUrl[j], nThread);
                            _listThread[_listLnkUrl[j]].Start(j);
                        }
                    }
                    if (_listThread.Count == 0)
                    {
                        // Aborting t from inside its own loop ends the supervisor, and exec's wait
                        // on t.IsAlive returns.
                        t.Abort();
                    }
                    // Early stop: once 50 links are listed, the crawl ends if none of the first 50
                    // holds -1 or 0.
                    if (_listLnkCode.Count >= 50)
                    {
                        encore = false;
                        for (int k = 0; k < 50; ++k)
                        {
                            if (_listLnkCode[k] <= 0)
                            {
                                encore = true;
                            }
                        }
                        if (!encore)
                        {
                            t.Abort();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// scanner le lien j : son code, puis ses liens internes pas encore listés
        /// </summary>
        private void startCrawl(object lj)
        {
            int j = (int)lj;
            int code = 0;
            string page = null;
            string url = null;
            // les threads partagent la session curl
            lock (this)
            {
                setCurl(_listLnkUrl[j]);
                page = getCurl(out code);
            }
            lock (_listThread)
            {
                foreach (Match link in Regex.Matches(page, "href=\"([^\"#]+)", RegexOptions.IgnoreCase))
                {
                    url = completeURL(link.Groups[1].Value, _listLnkUrl[j]);
                    if (url.StartsWith(getAddress()) && !_listLnkUrl.Contains(url))
                    {
                        _listLnkCode.Add(-1);
                        _listLnkUrl.Add(url);
                    }
                }
                // Setting the code last keeps the link at -1 until its links are listed.
                _listLnkCode[j] = code;
                _status++;
                // Freeing the slot lets the supervisor start another link; with none left it
                // stops.
                _listThread.Remove(_listLnkUrl[j]);
            }
        }

        private string completeURL(string lurl, string lpage)
        {
            // "../", liens relatifs et https : résolus depuis la page qui porte le lien
            if (lurl.Contains("../"))
            {
                lurl = new Uri(new Uri(lpage), lurl).ToString();
            }
            if (!lurl.StartsWith("http://"))
            {
                if (lurl.StartsWith("/"))
                {
                    lurl = getAddress() + lurl.Substring(1);
                }
                else
                {
                    lurl = new Uri(new Uri(lpage), lurl).ToString();
                }
            }
            return lurl;
        }

        //Méthodes
        public override string exec()
        {
            t = new Thread(startThread);
            t.Start();
            while (t.IsAlive)
                Thread.Sleep(10);
            // les threads encore en cours retirent leur entrée sous ce verrou
            lock (_listThread)
            {
                foreach (KeyValuePair<String, Thread> entry in _listThread)
                {
                    if (entry.Value.IsAlive)
                        entry.Value.Abort();
                }
                _listThread.Clear();
            }
            MyFile fileLnkList = new MyFile(path + getAddress(-1) + "/sitemap.txt");
            MyFile file = new MyFile(path + getAddress(-1) + "/sitemap.xml");
            // un nouveau crawl remplace les sitemaps
            // The urlset root must open before any <url> entries and close after the last one.
            file.write(urlset, false);

            for (Int32 i = 0; i < _listLnkCode.Count; ++i)
            {
                // Each line is "url#code"; the first write, with false, replaces the previous
                // list.
                fileLnkList.write(_listLnkUrl[i] + "#" + _listLnkCode[i], i > 0);
                file.write("<url>\n<loc>" + _listLnkUrl[i] + "</loc>\n</url>", true);
            }
            file.write("</urlset>", true);
            return "Sitemap : OK";
        }

        override public string getStatus()
        {
            // For example "12/40": pages scanned over links listed.
            return _status + "/" + _listLnkCode.Count;
        }
    }
}
