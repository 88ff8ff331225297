# Stand-in for the update server (baseUrl in src/BeldeBex.WinDownloader.cs), which can't be reached here.
# python3 update-server.py PORT FOLDER: serves http://dl.updates.example/new/X from FOLDER/new/X on 127.0.0.1,
# to a program that is pointed at it by http_proxy=http://127.0.0.1:PORT, so the request line holds the full URL.
import functools, http.server, sys, urllib.parse

class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)

http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), functools.partial(Handler, directory=sys.argv[2])).serve_forever()
