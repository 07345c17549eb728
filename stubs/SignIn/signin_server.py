#!/usr/bin/env python3
# Stand-in for an OAuth sign-in service (the providers' authorization endpoints): nobody signs in,
# the sign-in ends at once on the redirect URI, as a provider's does after the user has agreed.
# GET /authorize?response_type=code&client_id=..&redirect_uri=..&state=.. sends the browser
# (302) to redirect_uri with a new code and the state; a request the OAuth spec refuses
# (no client_id, a response_type other than code) is sent there with its error instead.
# Listens on 127.0.0.1 only; prints the port it got (give 0 or nothing for a free one).
import http.server
import secrets
import sys
import urllib.parse


class SignIn(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = dict(urllib.parse.parse_qsl(url.query))
        redirect = query.get("redirect_uri")
        if url.path != "/authorize" or not redirect:
            self.send_error(404 if url.path != "/authorize" else 400)
            return
        if not query.get("client_id"):
            answer = {"error": "invalid_request", "error_description": "client_id is missing"}
        elif query.get("response_type") != "code":
            answer = {"error": "unsupported_response_type"}
        else:
            answer = {"code": secrets.token_urlsafe(16)}
        if "state" in query:
            answer["state"] = query["state"]
        self.send_response(302)
        self.send_header("Location", redirect + ("&" if "?" in redirect else "?") + urllib.parse.urlencode(answer))
        self.send_header("Content-Length", "0")
        self.end_headers()

    def log_message(self, format, *args):
        pass


server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), SignIn)
print(server.server_address[1], flush=True)
server.serve_forever()
