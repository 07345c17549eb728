#!/usr/bin/env python3
# Stand-in for the GIF search service the GIF tab asks (GifSearchServer setting): it answers
# "v2/featured" (the trending list) and "v2/search?q=" (the GIFs whose tags hold every word of q)
# with the JSON the tab reads (results[].media_formats.gif / tinygif: url, dims), from a small
# list of its own, and serves those GIFs itself (one-pixel images) under media/.
# Listens on 127.0.0.1 only; prints the port it got (give 0 or nothing for a free one).
import http.server
import json
import sys
import urllib.parse

GIFS = [
    ("1", "cat waves hello", (480, 270)),
    ("2", "dog says hello", (400, 400)),
    ("3", "thank you flowers", (320, 240)),
    ("4", "happy birthday cake", (500, 281)),
]
PIXEL = bytes.fromhex("47494638396101000100800000000000ffffff21f90401000000002c00000000010001000002024401003b")


class Gifs(http.server.BaseHTTPRequestHandler):
    def send(self, status, body, content_type):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def result(self, gif):
        gif_id, tags, (width, height) = gif
        base = "http://%s:%d/media/" % self.server.server_address
        return {"id": gif_id, "content_description": tags, "media_formats": {
            "gif": {"url": base + gif_id + ".gif", "dims": [width, height]},
            "tinygif": {"url": base + gif_id + "-tiny.gif", "dims": [width // 2, height // 2]}}}

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        if url.path.endswith("/v2/featured"):
            found = GIFS
        elif url.path.endswith("/v2/search"):
            words = query.get("q", [""])[0].lower().split()
            found = [g for g in GIFS if all(w in g[1].split() for w in words)]
        elif url.path.startswith("/media/"):
            return self.send(200, PIXEL, "image/gif")
        else:
            return self.send(404, b'{"error":"not found"}', "application/json")
        body = json.dumps({"results": [self.result(g) for g in found], "next": ""}).encode()
        self.send(200, body, "application/json")

    def log_message(self, format, *args):
        pass


server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Gifs)
print(server.server_address[1], flush=True)
server.serve_forever()
