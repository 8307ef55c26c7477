#!/usr/bin/env python3
# Stand-in for the web, for the example and the tests: an HTTP proxy on 127.0.0.1 (http_proxy
# points at it) that answers each request itself, by its host, from the pages of stubs/sites/:
# - a site, stubs/sites/<host>/: its files and those of its subfolders ("/" is index.html), 404 for
#   a page that is not there, and 301 to the "www." twin for a bare domain whose twin is there;
# - the search engine, http://www.google.fr/search?q=KEYWORD: the pages whose text holds the
#   keyword, most occurrences first, as absolute links, and "Environ N résultats";
# - Site Explorer, http://siteexplorer.search.yahoo.com/...?p=URL: "Inlinks (N)", N the pages of
#   the other hosts that link to the host of URL.
# Usage: python3 stubs/server.py [PORT]; PORT 0 (the default) takes a free port. Prints the port.
import html, os, re, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

SITES = os.path.join(os.path.dirname(os.path.abspath(__file__)), "sites")


def files(host):
    """the pages of a site, as paths below its folder ("dossier/page.html")"""
    folder = os.path.join(SITES, host)
    return sorted(os.path.relpath(os.path.join(top, name), folder)
                  for top, _, names in os.walk(folder) for name in names)


def pages():
    """each page of the sites, as (absolute url, html)"""
    for host in sorted(os.listdir(SITES)):
        for name in files(host):
            with open(os.path.join(SITES, host, name), encoding="utf-8") as f:
                yield "http://%s/%s" % (host, name), f.read()


def search(keyword):
    hits = []
    for url, page in pages():
        count = re.sub(r"<[^>]*>", " ", page).lower().count(keyword.lower())
        if keyword and count:
            hits.append((-count, url))
    links = "".join('<li><a href="%s">%s</a></li>\n' % (url, url) for _, url in sorted(hits))
    return 200, "<p>Environ %d résultats</p>\n<ol>\n%s</ol>" % (len(hits), links), {}


def inlinks(url):
    host = urlsplit(url).hostname or ""
    count = sum(1 for page, text in pages() if urlsplit(page).hostname != host
                and re.search(r'href="http://%s[/"]' % re.escape(host), text, re.I))
    return 200, "<p>Inlinks (%d)</p>" % count, {}


def site(host, path):
    folder = os.path.join(SITES, host)
    if not os.path.isdir(folder) and os.path.isdir(os.path.join(SITES, "www." + host)):
        location = "http://www.%s%s" % (host, path)
        return 301, '<a href="%s">Moved Permanently</a>' % location, {"Location": location}
    name = unquote(path).lstrip("/") or "index.html"
    if name in files(host):
        with open(os.path.join(folder, name), encoding="utf-8") as f:
            return 200, f.read(), {}
    return 404, "<title>404 Not Found</title><p>%s</p>" % html.escape(path), {}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        host = (url.hostname or self.headers.get("Host", "").split(":")[0]).lower()
        query = parse_qs(url.query)
        if host == "www.google.fr" and url.path == "/search":
            code, body, headers = search(query.get("q", [""])[0])
        elif host == "siteexplorer.search.yahoo.com":
            code, body, headers = inlinks(query.get("p", [""])[0])
        else:
            code, body, headers = site(host, url.path or "/")
        data = body.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        for key, value in headers.items():
            self.send_header(key, value)
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
