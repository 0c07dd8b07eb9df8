#!/usr/bin/env python3
# Stand-in for the sign-in service at https://service.example/ (started by ./start): answers
# POST /WebAPI/AuthenticationNew with a new token where name and password match an account of
# the file "accounts" beside it (one "email password" a line), else with a message and no token.
import json, os, secrets, ssl, sys
from http.server import BaseHTTPRequestHandler, HTTPServer

ACCOUNTS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "accounts")


class SignIn(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        if self.path != "/WebAPI/AuthenticationNew":
            self.send_error(404)
            return
        try:
            request = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        except ValueError:
            request = {}
        with open(ACCOUNTS) as accounts:
            known = [line.rstrip("\n").split(" ", 1) for line in accounts if line.strip()]
        if [request.get("name"), request.get("password")] in known:
            answer = {"token": secrets.token_hex(16)}
        else:
            answer = {"message": "The user name or password is incorrect."}
        body = json.dumps(answer).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", 443), SignIn)
    tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    tls.load_cert_chain(sys.argv[1], sys.argv[2])
    server.socket = tls.wrap_socket(server.socket, server_side=True)
    server.serve_forever()
