#!/usr/bin/env python3
# Stand-in for the WeChat-assistant server (http://<WXSerUrl>/WebService.asmx/<op>) that the admin site's
# WeChatAssistantController calls; Web.config's WXSerUrl (host:port) points at it.
# Listens on 127.0.0.1 (port: first argument, default 8094). It stores what it is sent (in memory) and answers from
# that store (plain-text answers):
#   ComparyBaseInfoVersion?jsonvalue=  company info, by Codenumber              -> true
#   UserPCZTyBaseInfo (POST jsonvalue=) account sets, by PCID and SysID         -> true
#   WxuserBaseInfo?jsonvalue=          WeChat user, by SysID                     -> true
#   DeleteUserWeiXin?jsonvalue=        removes the WeChat user                   -> true / false (not stored)
#   CheckWeiXinNo?wechatid=&pcid=      true unless the WeChat id is bound under another Codenumber
#   CheckSmallProMobile?mobile=&pcid=  true unless the mobile belongs to a mini-program user of another Codenumber
#   CheckSmallProPass?mobile=&pcid=&pass=  true unless a stored mini-program user with that mobile has another password
#   WxProUserBaseInfo?jsonvalue=       mini-program user, by SysID               -> true
#   WxProUserEditBaseInfo?jsonvalue=   1 saved, 2 old password wrong, 0 user not stored
#   DeleteSmallProUser?jsonvalue=      removes the mini-program user             -> true / false (not stored)
#   GET /store                         the whole store as JSON
import json
import sys
import threading
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import unquote, urlsplit

LOCK = threading.Lock()
STORE = {"companies": {}, "accountsets": {}, "wechatusers": {}, "miniusers": {}}


def params(text):
    out = {}
    for part in text.split("&") if text else []:
        key, _, value = part.partition("=")
        out[unquote(key)] = unquote(value)
    return out


def jsonvalue(p):
    return json.loads(p.get("jsonvalue") or "null")


def handle(op, p):
    users, minis = STORE["wechatusers"], STORE["miniusers"]
    if op == "ComparyBaseInfoVersion":
        company = jsonvalue(p)
        STORE["companies"][company.get("Codenumber", "")] = company
        return "true"
    if op == "UserPCZTyBaseInfo":
        for zt in jsonvalue(p) or []:
            STORE["accountsets"].setdefault(zt.get("PCID", ""), {})[zt.get("SysID", "")] = zt
        return "true"
    if op == "WxuserBaseInfo":
        user = jsonvalue(p)
        users[user.get("SysID", "")] = user
        return "true"
    if op == "DeleteUserWeiXin":
        return "true" if users.pop(jsonvalue(p).get("SysID", ""), None) is not None else "false"
    if op == "CheckWeiXinNo":
        taken = any(u.get("WeChatID") == p.get("wechatid") and u.get("Codenumber") != p.get("pcid") for u in users.values())
        return "该微信号已绑定其他公司" if taken else "true"
    if op == "CheckSmallProMobile":
        taken = any(u.get("Mobile") == p.get("mobile") and u.get("Codenumber") != p.get("pcid") for u in minis.values())
        return "false" if taken else "true"
    if op == "CheckSmallProPass":
        wrong = any(u.get("Mobile") == p.get("mobile") and u.get("PassWord") != p.get("pass") for u in minis.values())
        return "密码错误" if wrong else "true"
    if op == "WxProUserBaseInfo":
        user = jsonvalue(p)
        minis[user.get("SysID", "")] = user
        return "true"
    if op == "WxProUserEditBaseInfo":
        edit = jsonvalue(p)
        user = minis.get(edit.get("SysID", ""))
        if user is None:
            return "0"
        if edit.get("OldPassWord") and edit.get("OldPassWord") != user.get("PassWord"):
            return "2"
        for key, value in edit.items():
            if key not in ("OldPassWord", "PassWord") or (key == "PassWord" and value):
                user[key] = value
        return "1"
    if op == "DeleteSmallProUser":
        return "true" if minis.pop(jsonvalue(p).get("SysID", ""), None) is not None else "false"
    return None


class Handler(BaseHTTPRequestHandler):
    def send(self, code, text, ctype="text/plain; charset=utf-8"):
        data = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def run(self, body):
        url = urlsplit(self.path)
        if url.path == "/store":
            with LOCK:
                self.send(200, json.dumps(STORE, ensure_ascii=False), "application/json; charset=utf-8")
            return
        p = params(url.query)
        p.update(params(body))
        op = url.path.rstrip("/").rsplit("/", 1)[-1]
        try:
            with LOCK:
                result = handle(op, p)
        except (ValueError, AttributeError, TypeError) as e:
            self.send(400, "bad jsonvalue: %s" % e)
            return
        if result is None:
            self.send(404, "unknown operation " + op)
        else:
            self.send(200, result)

    def do_GET(self):
        self.run("")

    def do_POST(self):
        self.run(self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8", "replace"))

    def log_message(self, fmt, *args):
        sys.stderr.write("assistant-server: " + fmt % args + "\n")


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8094
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
