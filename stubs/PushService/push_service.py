#!/usr/bin/env python3
# Stand-in for the push service that the tray tool's push client sends to (appSetting PushServiceUrl of CalmeVik).
# Listens on 127.0.0.1 (port: first argument, default 8093) and takes POST /push with a JSON body
# {account, token, title, content, custom{...}}. A message with an account or token and a title is kept: it is
# appended as one JSON line to the log file (second argument, default push_service.log) and answered with
# {"ret_code": 0, "push_id": n}; a message that is not JSON or lacks those fields gets ret_code -1 and the reason.
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

LOG = sys.argv[2] if len(sys.argv) > 2 else "push_service.log"
count = 0


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        global count
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        try:
            msg = json.loads(raw.decode("utf-8"))
            if not isinstance(msg, dict):
                raise ValueError("body is not an object")
            if not (msg.get("account") or msg.get("token")):
                raise ValueError("no account or token")
            if not msg.get("title"):
                raise ValueError("no title")
        except ValueError as e:
            return self.reply(400, {"ret_code": -1, "err_msg": str(e)})
        count += 1
        with open(LOG, "a", encoding="utf-8") as f:
            f.write(json.dumps(dict(msg, push_id=count), ensure_ascii=False) + "\n")
        self.reply(200, {"ret_code": 0, "push_id": count})

    def reply(self, status, obj):
        data = json.dumps(obj).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8093
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
