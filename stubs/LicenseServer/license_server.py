#!/usr/bin/env python3
# Stand-in for the licence server: it refuses every request, so the program grants itself no
# licence and runs under the one it falls back to, with all of that licence's restrictions.
# Listens on 127.0.0.1 only; prints the port it got (give 0 or nothing for a free one).
import http.server
import sys


class Refuse(http.server.BaseHTTPRequestHandler):
    def refuse(self):
        body = b'{"error":"no licence is granted to this machine"}'
        self.send_response(403)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    do_GET = do_POST = refuse

    def log_message(self, format, *args):
        pass


server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Refuse)
print(server.server_address[1], flush=True)
server.serve_forever()
