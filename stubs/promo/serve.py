# Stand-in for the promo server (an outside server, not here): serves this folder to a client that uses it as its HTTP proxy
# (http_proxy), so a request for http://promo.example/<path> answers with the file <path> here. Usage: python3 serve.py [port]
import functools, http.server, os, sys, urllib.parse

class Handler(http.server.SimpleHTTPRequestHandler):
    # A proxy request names the whole address; only its path picks the file.
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
