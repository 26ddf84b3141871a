#!/usr/bin/env python3
# Stand-in for the licence/registration server (SOAP 1.1 web service MD5Decrypt.asmx) that the admin site's
# RegisterController (appSetting RegServiceUrl) and the tray tool's registration (RegisterServerIP) call.
# Listens on 127.0.0.1 (port: first argument, default 8092). GET ...?WSDL gives a WSDL whose targetNamespace is
# http://tempuri.org/; a SOAP POST of any method answers <MethodResult> inside a SOAP envelope. It ALWAYS REFUSES:
# registration, activation and device (un)binding get {"ReCode":"FAL",...} (the tray tool's methods, which read
# "CODE:text", get "FAL:..."); GetDeviceList gives an empty device
# list "[]"; GetDatetime (the reachability check) gives the server's time. No key or licence is ever issued.
import json
import re
import sys
from datetime import datetime
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
REFUSAL = {"ReCode": "FAL", "ReMessage": "注册服务器拒绝了此次请求：本服务器不发放授权", "ReValue": ""}
WSDL = ('<?xml version="1.0" encoding="utf-8"?><wsdl:definitions xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/" '
        'targetNamespace="%s"></wsdl:definitions>' % NS)


# the tray tool's methods answer "CODE:text" (FAL = not granted, ZCMD = granted, Stop = stopped)
TEXT_METHODS = ("GetActivateRegInfo", "RegMessSixTwoData", "GetOldCodeNumber")


def answer(method):
    if method in TEXT_METHODS:
        return "FAL:" + REFUSAL["ReMessage"]
    if method == "GetDeviceList":
        return "[]"
    if method == "GetDatetime":
        return datetime.now().strftime("%Y-%m-%d %H:%M:%S")
    return json.dumps(REFUSAL, ensure_ascii=False)


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body, ctype="text/xml; charset=utf-8"):
        data = body.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if "wsdl" in self.path.lower():
            self.send(200, WSDL)
        else:
            self.send(200, "licence server stand-in: every request is refused\n", "text/plain; charset=utf-8")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8", "replace")
        m = re.search(r"<(?:\w+:)?Body[^>]*>\s*<(?:\w+:)?(\w+)", body)
        if not m:
            self.send(400, "no SOAP method in the request\n", "text/plain; charset=utf-8")
            return
        method = m.group(1)
        self.send(200, '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
                       '<soap:Body><{0}Response xmlns="{1}"><{0}Result>{2}</{0}Result></{0}Response></soap:Body></soap:Envelope>'
                  .format(method, NS, escape(answer(method))))

    def log_message(self, fmt, *args):
        sys.stderr.write("licence-server: " + fmt % args + "\n")


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8092
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
