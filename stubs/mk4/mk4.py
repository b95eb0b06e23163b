#!/usr/bin/env python3
"""Stand-in for the Micro Marque 4 (MK4) controller on the LAN: it listens on 127.0.0.1 port 23
(or the port given as its argument) and speaks the MK4 line protocol. It keeps the cows it is sent
with SETCOW (one reply line each) and returns them with GETCOWS / GETCOW. Keys the PC never sends
get plain values: LactationNumber 0 and MilkRecordings with a lactation total of 0.
Stop it with Ctrl-C.
"""
import socketserver, sys

HEADER = "TELLETIA CowData File"
cows = {}  # cow number -> [(key, value), ...] as sent


class MK4(socketserver.StreamRequestHandler):
    def handle(self):
        for line in self.rfile:
            line = line.decode("ascii").strip()
            if line.startswith("SETCOW "):
                number, *items = line[7:].split("#")
                cows[int(number)] = [tuple(i.split("=", 1)) for i in items if "=" in i]
                reply = "OK"
            elif line == "GETCOWS":
                reply = "".join("%d#" % n for n in sorted(cows))
            elif line.startswith("GETCOW ") and int(line[7:]) in cows:
                items = [("LactationNumber", "0"), ("MilkRecordings", "LactationTotal:0")] + cows[int(line[7:])]
                reply = "#" + HEADER + "#" + "".join("%s=%s#" % i for i in items) + "END#"
            else:
                reply = "ERROR"
            self.wfile.write(reply.encode("ascii") + b"\r\n")


if __name__ == "__main__":
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 23), MK4)
    print("MK4 on 127.0.0.1 port", server.server_address[1], flush=True)
    server.serve_forever()
