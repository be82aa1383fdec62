#!/usr/bin/env python3
"""Stand-in for the maker's registration (licence) server, which cannot be had here.

It answers every key with "refused", so no key ever registers the product.
Usage: python3 stubs/registration-server.py [port]   (default 8765, on localhost)
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Refuse(BaseHTTPRequestHandler):
    def do_GET(self):
        body = b"refused"
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
HTTPServer(("127.0.0.1", port), Refuse).serve_forever()
