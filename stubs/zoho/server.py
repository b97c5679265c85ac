# Stand-in for Zoho: the Accounts token endpoint (refresh_token grant) and the Zoho People API
# paths the Org Settings - Zoho API page tests. HTTPS on 127.0.0.1:443 (./run start maps
# accounts.zoho.com and people.zoho.com there and trusts its CA). Python 3 standard library.
#
#   python3 server.py STATE_DIR
# STATE_DIR holds server.crt / server.key (made by ./run) and tokens.json (the issued tokens).
# The clients (client id, secret, refresh tokens and the scope each grants) are in clients.json,
# the records the API paths answer in data.json, both beside this file.
import json
import os
import secrets
import ssl
import sys
import threading
import time
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
STATE = sys.argv[1]
TOKENS_FILE = os.path.join(STATE, "tokens.json")
LOCK = threading.Lock()

# People API path -> (scope it needs, key of data.json).
PATHS = {
    "/people/api/v3/attendance/entries": ("ZOHOPEOPLE.attendance.READ", "attendance_entries"),
    "/api/attendance/fetchLatestAttEntries": ("ZOHOPEOPLE.attendance.READ", "latest_entries"),
    "/api/forms": ("ZOHOPEOPLE.forms.READ", "forms"),
    "/api/attendance/wfh/request": ("ZOHOPEOPLE.attendance.READ", "wfh_requests"),
}


def load(path, default):
    try:
        with open(path) as f:
            return json.load(f)
    except FileNotFoundError:
        return default


def covers(granted, required):
    """A granted scope covers itself (any case); a module's .ALL covers its other operations."""
    req = required.lower()
    for scope in granted.split(","):
        g = scope.strip().lower()
        if g == req or (g.endswith(".all") and req.rsplit(".", 1)[0] == g[:-4]):
            return True
    return False


def in_window(record, query):
    """An entry dated inside from_date..to_date (dd-MMM-yyyy); no window keeps every entry."""
    try:
        start = datetime.strptime(query["from_date"][0], "%d-%b-%Y").date()
        end = datetime.strptime(query["to_date"][0], "%d-%b-%Y").date()
    except (KeyError, ValueError):
        return True
    day = datetime.strptime(record["date"], "%Y-%m-%d").date()
    return start <= day <= end


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json;charset=UTF-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def host(self):
        return (self.headers.get("Host") or "").split(":")[0].lower()

    def do_POST(self):
        url = urlsplit(self.path)
        if self.host() != "accounts.zoho.com" or url.path != "/oauth/v2/token":
            return self.answer(404, {"error": "not_found"})
        length = int(self.headers.get("Content-Length") or 0)
        form = parse_qs(url.query)
        form.update(parse_qs(self.rfile.read(length).decode()))
        value = lambda name: (form.get(name) or [""])[0]
        if value("grant_type") != "refresh_token":
            return self.answer(200, {"error": "unsupported_grant_type"})
        client = next((c for c in load(os.path.join(HERE, "clients.json"), {})["clients"]
                       if c["client_id"] == value("client_id")), None)
        if client is None or client["client_secret"] != value("client_secret"):
            return self.answer(200, {"error": "invalid_client"})
        scope = client["refresh_tokens"].get(value("refresh_token"))
        if scope is None:
            return self.answer(200, {"error": "invalid_code"})
        token = "1000." + secrets.token_hex(32)
        with LOCK:
            tokens = load(TOKENS_FILE, {})
            now = time.time()
            tokens = {t: v for t, v in tokens.items() if v["expires"] > now}
            tokens[token] = {"scope": scope, "client_id": client["client_id"], "expires": now + 3600}
            with open(TOKENS_FILE, "w") as f:
                json.dump(tokens, f)
        self.answer(200, {"access_token": token, "scope": scope, "api_domain": "https://www.zohoapis.com",
                          "token_type": "Bearer", "expires_in": 3600})

    def do_GET(self):
        url = urlsplit(self.path)
        if self.host() != "people.zoho.com" or url.path not in PATHS:
            return self.answer(404, {"response": {"status": 1, "errors": {"code": 7000, "message": "URL not found"}}})
        scope, key = PATHS[url.path]
        auth = self.headers.get("Authorization") or ""
        token = auth[len("Zoho-oauthtoken "):] if auth.startswith("Zoho-oauthtoken ") else ""
        with LOCK:
            issued = load(TOKENS_FILE, {}).get(token)
        if issued is None or issued["expires"] < time.time():
            return self.answer(401, {"response": {"status": 1, "errors": {"code": 7202, "message": "Invalid OAuth access token"}}})
        if not covers(issued["scope"], scope):
            return self.answer(401, {"response": {"status": 1, "errors": {"code": 7218, "message": "Invalid OAuthScope - " + scope + " is not granted"}}})
        records = load(os.path.join(HERE, "data.json"), {})[key]
        if key == "attendance_entries":
            records = [r for r in records if in_window(r, parse_qs(url.query))]
        self.answer(200, {"response": {"status": 0, "message": "Data fetched successfully", "result": records}})


context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(os.path.join(STATE, "server.crt"), os.path.join(STATE, "server.key"))
server = ThreadingHTTPServer(("127.0.0.1", 443), Handler)
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
