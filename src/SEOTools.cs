using System;
using System.IO;
using System.Text;
using System.Threading;
using XBSystems;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace XBSEOTools
{
    /// <summary>
    /// option curl
    /// </summary>
    internal enum CURLoption
    {
        /// <summary>
        /// Value passed to libcurl's curl_easy_setopt to set the request URL; it must match
        /// libcurl's own CURLOPT_URL number.
        /// </summary>
        CURLOPT_URL = 10002,
        CURLOPT_WRITEFUNCTION = 20011
    }

    /// <summary>
    /// info curl, aux numéros de libcurl
    /// </summary>
    internal enum CURLINFO
    {
        CURLINFO_REDIRECT_URL = 0x10001F,
        CURLINFO_RESPONSE_CODE = 0x200002
    }

    /// <summary>
    /// fonction d'écriture de curl : reçoit la page par morceaux
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate IntPtr CURLwrite(IntPtr ldata, IntPtr lsize, IntPtr lnmemb, IntPtr luserdata);

    /// <summary>
    /// Classe mère des outils SEO
    /// </summary>
    public abstract class SEOTools
    {
        /// <summary>
        /// Relative root of the output folders; each site writes its sitemap files under a
        /// subfolder named after its address.
        /// </summary>
        protected static string path = @"ListWebSites/";
        /// <summary>
        /// ouverture de la racine urlset des sitemaps xml
        /// </summary>
        protected const string urlset = "<urlset\nxmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"\n" +
            "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n" +
            "xsi:schemaLocation=\"http://www.sitemaps.org/schemas/sitemap/0.9\n" +
            "http://www.sitemaps.org/schemas/sitemap/0.9/sitemap.xsd\">";
        protected string name;
        protected string address;
        protected int prefixAddress;
        /// <summary>
        /// Native libcurl easy handle; only init sets it, and releases the previous one.
        /// </summary>
        protected unsafe void* session;

        /// <summary>
        /// libcurl exports use the C calling convention, so Cdecl must stay on every import.
        /// </summary>
        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void* curl_easy_init();

        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern unsafe int curl_easy_setopt(void* handle, CURLoption option, string parameter);

        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int curl_easy_setopt(void* handle, CURLoption option, CURLwrite parameter);

        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int curl_easy_perform(void* handle);

        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void curl_easy_cleanup(void* handle);

        // la valeur est un long C : 8 octets sous Linux 64 bits
        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int curl_easy_getinfo(void* handle, CURLINFO info, out long value);

        [DllImport("libcurl.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int curl_easy_getinfo(void* handle, CURLINFO info, out IntPtr value);

        //constructeurs
        public SEOTools(string lname, string laddress, int lprefix)
        {
            name = lname;
            address = laddress;
            prefixAddress = lprefix;
        }
        /// <summary>
        /// This overload leaves prefixAddress at 0.
        /// </summary>
        public SEOTools(string lname, string laddress)
        {
            name = lname;
            address = laddress;
        }
        //Méthodes
        public abstract string exec();
        public abstract string getStatus();
        
        /// <summary>
        /// Each call cleans up the previous handle, then creates a fresh one.
        /// </summary>
        private unsafe void init(string laddress)
        {
            if (session != null)
                curl_easy_cleanup(session);
            session = curl_easy_init();
            curl_easy_setopt(session, CURLoption.CURLOPT_URL, laddress);
        }

        //accesseurs
        public string getName()
        {
            return name;
        }
        public void setCurl(string laddress)
        {
            init(laddress);
        }
        public void setCurl()
        {
            init(getAddress());
        }
        /// <summary>
        /// exécuter la requête préparée par setCurl : la page et son code HTTP (0 sans réponse)
        /// </summary>
        protected unsafe string getCurl(out int lcode)
        {
            MemoryStream page = new MemoryStream();
            long code = 0;
            CURLwrite write = delegate (IntPtr ldata, IntPtr lsize, IntPtr lnmemb, IntPtr luserdata)
            {
                byte[] buffer = new byte[(int)lsize * (int)lnmemb];
                Marshal.Copy(ldata, buffer, 0, buffer.Length);
                page.Write(buffer, 0, buffer.Length);
                return (IntPtr)buffer.Length;
            };
            curl_easy_setopt(session, CURLoption.CURLOPT_WRITEFUNCTION, write);
            curl_easy_perform(session);
            GC.KeepAlive(write);
            curl_easy_getinfo(session, CURLINFO.CURLINFO_RESPONSE_CODE, out code);
            lcode = (int)code;
            return Encoding.UTF8.GetString(page.ToArray());
        }
        /// <summary>
        /// l'adresse vers laquelle redirige la dernière réponse, "" sans redirection
        /// </summary>
        protected unsafe string getRedirect()
        {
            IntPtr url = IntPtr.Zero;
            curl_easy_getinfo(session, CURLINFO.CURLINFO_REDIRECT_URL, out url);
            return url == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(url);
        }
        //modificateurs pour l'addresse
        public string getAddress(int lprefix)
        {
            string prefix = null;
            if (lprefix < 1)
            {
                address = address.Replace("www.", "");
                return address.Replace("http://", "");
            }
            else
            {
                prefix = "";
                if (lprefix >= 1)
                {
                    prefix = "http://";
                    if (lprefix == 2)
                        prefix += "www.";
                }
                return prefix + address + "/";
            }
        }
        public string getAddress()
        {
            return address;
        }
    }

    /// <summary>
    /// Crawler un site
    /// </summary>
    public partial class crawlWebSite : SEOTools
    {
        // pile des page internes
        private Queue _listUrlToScan;
        //le code des pages scannées
        private List<Int32> _listUrlCode;
        // les pages scannées
        private List<string> _listUrl;
        /// <summary>
        /// startCrawl et les threads de crawlPage partagent ces compteurs et les listes, sous le
        /// verrou de _listUrlToScan.
        /// </summary>
        private int _nbThreadsNotStarted;
        private int _nbThreadsLaunched;
        private int _nbThreadsFinished;

        public crawlWebSite(string lname, string laddress)
            : base(lname, laddress)
        {
            _listUrlToScan = new Queue();
            _listUrlCode = new List<int>();
            _listUrl = new List<string>();
            _listUrlToScan.Enqueue(getAddress());
            // une page est listée dès qu'elle est empilée, avec le code 0 jusqu'à son scan
            _listUrl.Add(getAddress());
            _listUrlCode.Add(0);
            _nbThreadsNotStarted = 0;
            // Starts at 1, so the loop in startCrawl runs even before any page has been queued or
            // scanned.
            _nbThreadsLaunched = 1;
            _nbThreadsFinished = 0;
        }

        /// <summary>
        /// compléter l'url incomplètes
        /// </summary>
        /// <param name="lurl"></param>
        /// <returns></returns>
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
                    // The leading slash is removed because the address is expected to end with
                    // "/".
                    lurl = getAddress() + lurl.Substring(1);
                }
                else
                {
                    lurl = new Uri(new Uri(lpage), lurl).ToString();
                }
            }
            return lurl;
        }

        /// <summary>
        /// démarrer le crawl du site
        /// </summary>
        private void startCrawl()
        {
            List<Thread> listThread = new List<Thread>();
            // Runs while a counted thread remains or URLs are waiting in the queue.
            while (_nbThreadsLaunched > 0 || _listUrlToScan.Count > 0)
            {
                lock (_listUrlToScan)
                {
                    // Caps concurrent crawl threads at about 20; waits while the queue is empty
                    // and pages are still being fetched.
                    if (_nbThreadsLaunched <= 20 && _listUrlToScan.Count > 0)
                    {
                        listThread.Add(new Thread(crawlPage));
                        listThread[_nbThreadsNotStarted].Start(_listUrlToScan.Dequeue());
                        if (_nbThreadsNotStarted > 0)
                            _nbThreadsLaunched++;
                        _nbThreadsNotStarted++;
                    }
                }
            }
        }

        /// <summary>
        /// scanner une page : son code, puis ses liens internes pas encore listés
        /// </summary>
        private void crawlPage(object lurl)
        {
            string page = null;
            string url = null;
            int code = 0;
            // les threads partagent la session curl
            lock (this)
            {
                setCurl((string)lurl);
                page = getCurl(out code);
            }
            lock (_listUrlToScan)
            {
                _listUrlCode[_listUrl.IndexOf((string)lurl)] = code;
                foreach (Match link in Regex.Matches(page, "href=\"([^\"#]+)", RegexOptions.IgnoreCase))
                {
                    url = completeURL(link.Groups[1].Value, (string)lurl);
                    if (url.StartsWith(getAddress()) && !_listUrl.Contains(url))
                    {
                        _listUrl.Add(url);
                        _listUrlCode.Add(0);
                        _listUrlToScan.Enqueue(url);
                    }
                }
                _nbThreadsLaunched--;
                _nbThreadsFinished++;
            }
        }

        /// <summary>
        /// enregistrement des pages dans le sitemap
        /// </summary>
        private void createSitemap()
        {
            //fichiers sitemaps
            MyFile fileLnkList = null;
            MyFile file = null;

            // Each line is "url#code"; deadLinks and returnHome parse this format by splitting on
            // '#'.
            fileLnkList = new MyFile(path + address + "/sitemap.txt");
            file = new MyFile(path + address + "/sitemap.xml");
            // un nouveau crawl remplace les sitemaps ; urlset ouvre et ferme les <url>
            file.write(urlset, false);
            // Loops over the code list and indexes the URL list, so both lists must stay the same
            // length.
            for (Int32 i = 0; i < _listUrlCode.Count; ++i)
            {
                fileLnkList.write(_listUrl[i] + "#" + _listUrlCode[i], i > 0);
                file.write("<url>\n<loc>" + _listUrl[i] + "</loc>\n</url>", true);
            }
            file.write("</urlset>", true);
        }

        //Méthodes
        /// <summary>
        /// lancement du crawl et création du sitemap
        /// </summary>
        /// <returns></returns>
        public override string exec()
        {
            // The crawl must finish before the sitemap is written from its lists.
            startCrawl();
            createSitemap();
            return "Sitemap : OK";
        }

        /// <summary>
        /// statut du crawl
        /// </summary>
        /// <returns></returns>
        public override string getStatus()
        {
            // Reports only the count of finished threads as text.
            return _nbThreadsFinished + "";
        }
    }

    /// <summary>
    /// verif balise title
    /// </summary>
    public partial class checkKeyword : SEOTools
    {
        //mot clé à trouver
        private String _keyword;
        //son champ
        private int _position;
        //methodes
        public checkKeyword(string lkeyword, string laddress)
            : base("", laddress, -1)
        {
            _keyword = lkeyword;
        }

        /// <summary>
        /// lire la page du site et chercher le mot clé dans sa balise title
        /// </summary>
        public override string exec()
        {
            int code = 0;
            Match title = null;
            setCurl();
            title = Regex.Match(getCurl(out code), "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!title.Success)
                return "Pas de balise title sur " + getAddress() + " (code " + code + ")";
            _position = title.Groups[1].Value.IndexOf(_keyword, StringComparison.OrdinalIgnoreCase);
            if (_position < 0)
                return "Le mot clé \"" + _keyword + "\" n'est pas dans le title : " + title.Groups[1].Value;
            return "Le mot clé \"" + _keyword + "\" est dans le title, au caractère " + (_position + 1) + " : " + title.Groups[1].Value;
        }

        public override string getStatus()
        {
            return "";
        }
    }
}
