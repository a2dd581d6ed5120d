#!/usr/bin/env python3
# Stand-in for the BrabeZa service's servers that the old WinForms client (001) talks to: the
# config (cluster list), activation, connection-requests (simultaneous use), speed-test result and
# external-IP API; the VPN servers behind the OpenVPN stand-in (stubs/openvpn) and behind the
# DotRas stand-in (L2TP/PPTP/SSTP); and the speed-test download file. It answers from the server
# list in serverlist.json and from the requests it gets. Activation codes are unknown until a
# test registers one through /admin/codes (that is the only way to get an activated state);
# unknown codes are refused, and the device and simultaneous-use checks refuse as the service
# does. Everything listens on loopback addresses only.
import argparse, gzip, hashlib, html, json, os, random, socket, socketserver, struct, sys, threading, time, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

HERE = os.path.dirname(os.path.abspath(__file__))
LOCK = threading.RLock()
STATE = {"codes": {}, "sessions": {}, "results": []}
ARGS = None


def log(*parts):
    print(time.strftime("%H:%M:%S"), *parts, flush=True)


def save_state():
    if ARGS.state:
        with open(ARGS.state, "w") as f:
            json.dump(STATE, f, indent=1)


def load_state():
    if ARGS.state and os.path.exists(ARGS.state):
        with open(ARGS.state) as f:
            STATE.update(json.load(f))


def server_list():
    with open(ARGS.servers) as f:
        text = f.read().replace("{api_port}", str(ARGS.port))
    return json.loads(text)


def png(rgb, w=24, h=16):
    raw = b"".join(b"\x00" + bytes(rgb) * w for _ in range(h))
    def chunk(t, d):
        return struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d) & 0xffffffff)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def credentials(code):
    """The VPN user name and password the service gives the subscription of a code."""
    digest = hashlib.sha256(("brabeza-standin:" + code).encode()).hexdigest()
    return "bz" + digest[:10], digest[10:26]


def find_subscription(user, password):
    with LOCK:
        for code, entry in STATE["codes"].items():
            if credentials(code) == (user, password):
                return code, entry
    return None, None


def e(text):
    return html.escape(str(text), quote=True)


def cluster_list_xml(code, device):
    """The reply of clusters/list for an activation code."""
    data = server_list()
    with LOCK:
        entry = STATE["codes"].get(code)
    out = ["<?xml version=\"1.0\" encoding=\"utf-8\"?>", "<cluster_list>"]
    site = data["website_url"]
    status = entry["status"] if entry else None
    user, password = credentials(code) if entry else ("", "")
    out.append("<subscription><username>%s</username><password>%s</password><status>%s</status>"
               "<buy_new_subscription_url>%s</buy_new_subscription_url><referral_dashboard_url>%s</referral_dashboard_url></subscription>"
               % (e(user), e(password), e("REVOKED" if status == "REVOKED" else "ACTIVE"), e(site + "buy"), e(site + "refer")))
    out.append("<file_id>%s</file_id>" % e(data["file_id"]))
    if entry is None:
        out.append("<website_url>%s</website_url><error>activation code not found</error><error_code>404</error_code></cluster_list>" % e(site))
        return "\n".join(out)
    if status == "FRAUD":
        out.append("<website_url>%s</website_url><error>permission denied</error><error_code>501</error_code></cluster_list>" % e(site))
        return "\n".join(out)
    if device and device not in entry["devices"]:
        out.append("<website_url>%s</website_url><error>device is not activated</error><error_code>403</error_code></cluster_list>" % e(site))
        return "\n".join(out)
    for c in data["clusters"]:
        out.append('<cluster name="%s" icon_id="%s" sort_order="%d">' % (e(c["name"]), e(c["icon_id"]), c["sort_order"]))
        for s in c["servers"]:
            attrs = 'protocol="%s" ip="%s"' % (s["protocol"], s["ip"])
            if "port" in s:
                attrs += ' port="%d"' % s["port"]
            attrs += ' dns_name="%s"' % e(s.get("dns_name", s["ip"]))
            if "psk" in s:
                attrs += ' ipsec_preshared_secret="%s"' % e(s["psk"])
            config = ""
            if s["protocol"] in ("udp", "tcp"):
                config = ("client\ndev tun\nproto %s\nremote %s %d\nresolv-retry infinite\nnobind\npersist-key\npersist-tun\n"
                          "cipher aes-256-cbc\ncomp-lzo\nverb 3\n<auth-user-pass>\n%s\n%s\n</auth-user-pass>\n"
                          % (s["protocol"], s["ip"], s["port"], user, password))
            out.append("<server %s>%s</server>" % (attrs, e(config)))
        out.append("</cluster>")
    out.append("<recommended_clusters>%s</recommended_clusters>" % "".join(
        '<cluster sort_order="%d">%s</cluster>' % (o, e(n)) for n, o in data["recommended"]))
    out.append("<best_location>%s</best_location>" % e(data["best_location"]))
    out.append("<messages>%s</messages>" % "".join(
        "<message><message_string>%s</message_string><button_string>%s</button_string><button_url>%s</button_url></message>"
        % (e(m["message_string"]), e(m["button_string"]), e(m["button_url"])) for m in data["messages"]))
    out.append("<conn_requests><connection_request_server_url>http://127.0.0.1:%d/conn/</connection_request_server_url>"
               "<heart_beat_period_seconds>%d</heart_beat_period_seconds></conn_requests>" % (ARGS.port, ARGS.heartbeat))
    for a in data["latest_app"]:
        out.append('<latest_app os="%s" version="%s">%s</latest_app>' % (e(a["os"]), e(a["version"]), e(a["url"])))
    out.append("<website_url>%s</website_url>" % e(site))
    out.extend("<smartdns>%s</smartdns>" % e(ip) for ip in data["smartdns"])
    out.append("<icons>%s</icons>" % "".join(
        '<icon id="%s">%s</icon>' % (e(k), __import__("base64").b64encode(png(v)).decode()) for k, v in data["icons"].items()))
    out.append("</cluster_list>")
    return "\n".join(out)


def activate(code, device):
    with LOCK:
        entry = STATE["codes"].get(code)
        if entry is None:
            return 404, "NOT_FOUND"
        if entry["status"] == "REVOKED":
            return 403, "REVOKED"
        if entry["status"] == "FRAUD":
            return 403, "NOT_AUTHORIZED"
        if device not in entry["devices"]:
            if len(entry["devices"]) >= entry["max_devices"]:
                return 403, "NOT_AUTHORIZED"
            entry["devices"].append(device)
            save_state()
        return 200, "ACTIVATED"


def conn_request(action, form):
    code, device = form.get("activation_code", ""), form.get("device_id", "")
    now = time.time()
    with LOCK:
        entry = STATE["codes"].get(code)
        if entry is None or entry["status"] != "ACTIVE" or device not in entry["devices"]:
            return 403, "FORBIDDEN"
        sessions = STATE["sessions"].setdefault(code, {})
        for d in [d for d, s in sessions.items() if now - s["seen"] > 3 * ARGS.heartbeat]:
            del sessions[d]
        if action == "connect":
            others = [d for d in sessions if d != device]
            if len(others) >= entry.get("max_connections", 1):
                return 403, "FORBIDDEN"
            sessions[device] = {"seen": now, "id": "%08x" % random.getrandbits(32)}
            return 200, "OK " + sessions[device]["id"]
        if action == "heartbeat":
            if device not in sessions:
                return 403, "FORBIDDEN"
            sessions[device]["seen"] = now
            return 200, "OK"
        if action == "disconnect":
            sessions.pop(device, None)
            return 200, "OK"
    return 404, "UNKNOWN"


class Api(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.0"

    def log_message(self, fmt, *a):
        log("http", self.client_address[0], fmt % a)

    def reply(self, status, body, ctype="text/plain; charset=utf-8", allow_gzip=False):
        data = body if isinstance(body, bytes) else body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        if allow_gzip and "gzip" in self.headers.get("Accept-Encoding", ""):
            data = gzip.compress(data)
            self.send_header("Content-Encoding", "gzip")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def form(self):
        length = int(self.headers.get("Content-Length", "0") or 0)
        raw = self.rfile.read(length).decode("utf-8") if length else ""
        query = urlparse(self.path).query
        return {k: v[0] for k, v in parse_qs(raw + ("&" + query if query else ""), keep_blank_values=True).items()}

    def do_GET(self):
        path = urlparse(self.path).path
        if path.endswith("/speed_tests/asdjklajsdj/300kb.bin"):
            return self.reply(200, os.urandom(300 * 1024), "application/octet-stream")
        if path == "/ip":
            return self.reply(200, self.client_address[0])
        if path.startswith("/site/"):
            return self.reply(200, "<html><body>BrabeZa stand-in site: %s</body></html>" % e(path), "text/html")
        if path == "/admin/state":
            with LOCK:
                return self.reply(200, json.dumps(STATE), "application/json")
        self.reply(404, "not found")

    def do_POST(self):
        path = urlparse(self.path).path
        form = self.form()
        if path == "/clusters/list":
            return self.reply(200, cluster_list_xml(form.get("activation_code", ""), form.get("device_id")), "text/xml; charset=utf-8", True)
        if path == "/activation":
            status, text = activate(form.get("activation_code", ""), form.get("device_id", ""))
            return self.reply(status, "<activation><status>%s</status></activation>" % text, "text/xml")
        if path.startswith("/conn/"):
            status, text = conn_request(path[len("/conn/"):], form)
            return self.reply(status, text)
        if path == "/speed_tests/results":
            with LOCK:
                STATE["results"].append({"code": form.get("activation_code"), "xml": form.get("test_results_xml")})
                save_state()
            return self.reply(200, "OK")
        if path == "/admin/codes":
            # Test-only: register or change an activation code (status ACTIVE, REVOKED or FRAUD).
            code = form["code"]
            with LOCK:
                entry = STATE["codes"].setdefault(code, {"devices": [], "status": "ACTIVE", "max_devices": 2, "max_connections": 1})
                entry["status"] = form.get("status", entry["status"])
                entry["max_devices"] = int(form.get("max_devices", entry["max_devices"]))
                entry["max_connections"] = int(form.get("max_connections", entry["max_connections"]))
                if form.get("device"):
                    entry["devices"].append(form["device"])
                if form.get("session_device"):
                    STATE["sessions"].setdefault(code, {})[form["session_device"]] = {"seen": time.time(), "id": "admin"}
                save_state()
            return self.reply(200, json.dumps(entry), "application/json")
        self.reply(404, "not found")


def vpn_check(line):
    """AUTH <user> <password> from the OpenVPN stand-in -> (ok, reply)."""
    parts = line.strip().split(" ")
    if len(parts) != 3 or parts[0] != "AUTH":
        return False, "AUTH_FAILED"
    code, entry = find_subscription(parts[1], parts[2])
    if entry is None or entry["status"] != "ACTIVE":
        return False, "AUTH_FAILED"
    n = random.randint(2, 250)
    return True, "PUSH_REPLY,route-gateway 10.8.0.1,topology subnet,ping 2,ping-restart 10,dhcp-option DNS 10.8.0.1,dhcp-option DNS 10.8.0.2,ifconfig 10.8.0.%d 255.255.255.0" % n


class VpnTcp(socketserver.StreamRequestHandler):
    def handle(self):
        ok, reply = vpn_check(self.rfile.readline().decode())
        log("vpn tcp", self.server.server_address, reply.split(",")[0])
        self.wfile.write((reply + "\n").encode())
        if not ok:
            return
        while True:
            line = self.rfile.readline()
            if not line:
                return
            if line.strip() == b"PING":
                self.wfile.write(b"PONG\n")


class VpnUdp(socketserver.BaseRequestHandler):
    def handle(self):
        data, sock = self.request
        text = data.decode(errors="replace").strip()
        if text == "PING":
            sock.sendto(b"PONG", self.client_address)
            return
        ok, reply = vpn_check(text)
        log("vpn udp", self.server.server_address, reply.split(",")[0])
        sock.sendto(reply.encode(), self.client_address)


PSKS = {}


class Ras(socketserver.StreamRequestHandler):
    """DIAL <strategy> <user> <password> <psk> from the DotRas stand-in."""
    def handle(self):
        from urllib.parse import unquote
        parts = self.rfile.readline().decode().strip().split(" ")
        ip = self.server.server_address[0]
        reply = "ERR 691 Access was denied because the username and/or password was invalid on the domain."
        if len(parts) == 5 and parts[0] == "DIAL":
            strategy, user, password, psk = parts[1], unquote(parts[2]), unquote(parts[3]), unquote(parts[4])
            code, entry = find_subscription(user, password)
            if entry is not None and entry["status"] == "ACTIVE":
                if strategy == "L2tpOnly" and PSKS.get(ip) != psk:
                    reply = "ERR 789 The L2TP connection attempt failed because the security layer encountered a processing error during initial negotiations with the remote computer."
                elif strategy not in ("L2tpOnly", "PptpOnly", "SstpOnly", "IkeV2Only"):
                    reply = "ERR 800 Unable to establish the VPN connection."
                else:
                    reply = "OK 10.9.0.%d" % random.randint(2, 250)
        log("ras", ip, parts[:2], reply.split(" ")[0])
        self.wfile.write((reply + "\n").encode())
        if reply.startswith("OK"):
            while self.rfile.read(1):
                pass


class Threading(socketserver.ThreadingMixIn):
    daemon_threads = True
    allow_reuse_address = True


def serve(cls, addr, handler, name):
    try:
        # SO_REUSEADDR would let a second UDP server share the port, so it is set for TCP only.
        srv = type(name, (Threading, cls), {"allow_reuse_address": cls is not socketserver.UDPServer})(addr, handler)
    except OSError as err:
        log("can't listen", name, addr, err)
        return
    threading.Thread(target=srv.serve_forever, daemon=True).start()
    log("listening", name, addr)


def main():
    global ARGS
    p = argparse.ArgumentParser(description=__doc__)
    p.add_argument("--port", type=int, default=int(os.environ.get("BRABEZA_API_PORT", "8440")))
    p.add_argument("--ras-port", type=int, default=int(os.environ.get("BRABEZA_RAS_PORT", "1723")))
    p.add_argument("--servers", default=os.path.join(HERE, "serverlist.json"))
    p.add_argument("--state", default=os.environ.get("BRABEZA_SERVERS_STATE", ""))
    p.add_argument("--heartbeat", type=int, default=60)
    p.add_argument("--no-speedtest-http", action="store_true", help="don't serve the download file on port 80 of the server addresses")
    ARGS = p.parse_args()
    load_state()
    data = server_list()
    addresses = sorted({s["ip"] for c in data["clusters"] for s in c["servers"]})
    for c in data["clusters"]:
        for s in c["servers"]:
            if "psk" in s:
                PSKS[s["ip"]] = s["psk"]
    api = ThreadingHTTPServer(("127.0.0.1", ARGS.port), Api)
    api.daemon_threads = True
    for ip in addresses:
        for port in sorted({s["port"] for c in data["clusters"] for s in c["servers"] if s["ip"] == ip and "port" in s}):
            serve(socketserver.TCPServer, (ip, port), VpnTcp, "VpnTcp")
            serve(socketserver.UDPServer, (ip, port), VpnUdp, "VpnUdp")
        serve(socketserver.TCPServer, (ip, ARGS.ras_port), Ras, "Ras")
        if not ARGS.no_speedtest_http:
            serve(ThreadingHTTPServer, (ip, 80), Api, "SpeedTestHttp")
    log("api listening on http://127.0.0.1:%d/" % ARGS.port)
    try:
        api.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
