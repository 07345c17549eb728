#!/usr/bin/env python3
# Stand-in for the keybook, the OpenPGP key server the program uploads public keys to. It speaks
# the HKP calls the program makes: POST /pks/add (form field keytext: an armored public key) keeps
# the key; GET /pks/lookup?op=get&search=<text> gives back the kept keys whose text holds <text>
# (404 without one). Keys live in memory only. Listens on 127.0.0.1 only; prints the port it got
# (give 0 or nothing for a free one).
import http.server
import sys
import urllib.parse

keys = []


class Keybook(http.server.BaseHTTPRequestHandler):
    def answer(self, status, body, content_type="text/plain"):
        data = body.encode()
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        length = int(self.headers.get("Content-Length", 0))
        form = urllib.parse.parse_qs(self.rfile.read(length).decode())
        key = form.get("keytext", [""])[0]
        if url.path != "/pks/add" or "BEGIN PGP PUBLIC KEY BLOCK" not in key:
            return self.answer(400, "no public key given")
        keys.append(key)
        self.answer(200, "key kept")

    def do_GET(self):
        url = urllib.parse.urlparse(self.path)
        query = urllib.parse.parse_qs(url.query)
        search = query.get("search", [""])[0]
        found = [k for k in keys if search and search in k]
        if url.path != "/pks/lookup" or query.get("op", [""])[0] != "get" or not found:
            return self.answer(404, "no key found")
        self.answer(200, "".join(found), "application/pgp-keys")

    def log_message(self, format, *args):
        pass


server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Keybook)
print(server.server_address[1], flush=True)
server.serve_forever()
