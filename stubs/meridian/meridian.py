#!/usr/bin/env python3
"""Stand-in for the Meridian bus and its two devices: the in-parlour controller (address 208) and
the out-of-parlour feeder (address 210). It makes a pseudo-terminal, links it as COM1 in the
folder given as its argument (or COWCULATOR_SERIAL_DIR), polls both devices in turn and answers
the PC as they do: it keeps the cow records and lead-feed settings it is sent, drops the cows it
is told to delete, and sends them back on a download; the feeder's attention list is made from
the cows it holds with feed left in bin A or B. Stop it with Ctrl-C.
"""
import fcntl, os, pty, select, struct, sys, termios, time, tty

POLL, ACK, NAK, RECORD, LEAD_FEED, START, ATTENTION = 9, 4, 3, 6, 8, 2, 14


def checksum(data):
    return sum(data) & 0x7F


def sealed(data):
    """data with its checksum and the 255 that ends a packet."""
    return data + bytes([checksum(data), 255])


class Device:
    def __init__(self, address, record_size):
        self.address, self.record_size = address, record_size
        self.cows = {}          # cow number -> the record bytes, as sent by the PC
        self.lead_feed = bytes(6)
        self.outgoing = []      # records queued for a download or an attention list
        self.last = None

    def packet(self, *body):
        return bytes([self.address, *body, 255])

    def record(self, cow, fields=b""):
        data = bytes([self.address, RECORD]) + b"%04d" % cow + fields
        data = data.ljust(self.record_size - 2, b"\0")
        return sealed(data)

    def answer(self, p):
        """What the device sends back for a packet p from the PC, or None."""
        command = p[1]
        if command == RECORD:
            if p[-2] != checksum(p[:-2]):
                return self.packet(NAK)
            self.cows[int(p[2:6])] = p
            return self.packet(ACK)
        if command == 7:  # delete a cow
            self.cows.pop(int(p[2:6]), None)
            return self.packet(ACK)
        if command == LEAD_FEED and p[2] == 6:
            if p[-2] != checksum(p[:-2]):
                return self.packet(NAK)
            self.lead_feed = p[3:9]
            return self.packet(ACK)
        if command == LEAD_FEED and p[2] == POLL:
            data = bytes([self.address, LEAD_FEED]) + self.lead_feed
            return sealed(data)
        if command == START:
            self.outgoing = self.attentions() if p[5:6] == b"1" and self.address == 210 else \
                [self.download(self.cows[c]) for c in sorted(self.cows)]
            self.last = None
            return None
        if command in (POLL, ATTENTION):  # the PC asks for the next record
            if command == ATTENTION:
                end = self.attention(0, 0, 0, 0)
            else:
                end = self.record(0)
            self.last = self.outgoing.pop(0) if self.outgoing else end
            return self.last
        if command == NAK and self.last is not None:  # the PC got a bad record: send it again
            self.outgoing.insert(0, self.last)
            self.last = None
        return None

    def download(self, record):
        """The feeder sends back what it measures too: visits (byte 8) and visit length (32-34)."""
        if self.address != 210:
            return record
        data = record[:8] + bytes([0]) + record[9:32] + b"000" + record[35:-2]
        return sealed(data)

    def attention(self, slot, error, cow, extra):
        minutes = time.localtime().tm_hour * 60 + time.localtime().tm_min
        data = bytes([self.address, ATTENTION]) + b"%03d%03d%04d%04d%03d" % (slot, error, cow, minutes, extra)
        return sealed(data)

    def attentions(self):
        """Error 1 / 5: feed left in bin A / B, in tenths (record bytes 15-17 and 18-20)."""
        found = []
        for cow in sorted(self.cows):
            record = self.cows[cow]
            for error, start in ((1, 15), (5, 18)):
                left = int(record[start:start + 3])
                if left > 0 and len(found) < 104:
                    found.append((error, cow, left))
        return [self.attention(i + 1, e, c, x) for i, (e, c, x) in enumerate(found)]


def main():
    folder = sys.argv[1] if len(sys.argv) > 1 else os.environ.get("COWCULATOR_SERIAL_DIR", ".")
    os.makedirs(folder, exist_ok=True)
    master, slave = pty.openpty()
    tty.setraw(slave)
    link = os.path.join(folder, "COM1")
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    print("Meridian bus on", link, flush=True)
    devices = {208: Device(208, 60), 210: Device(210, 57)}
    incoming = b""
    while True:
        for device in devices.values():
            # Nobody reads the bus while no program has it open: drop what piles up.
            waiting = struct.unpack("i", fcntl.ioctl(slave, termios.FIONREAD, b"\0\0\0\0"))[0]
            if waiting > 1024:
                termios.tcflush(slave, termios.TCIFLUSH)
            os.write(master, device.packet(POLL))
            deadline = time.time() + 0.3
            while time.time() < deadline:
                if not select.select([master], [], [], max(0, deadline - time.time()))[0]:
                    continue
                incoming += os.read(master, 4096)
                while 255 in incoming:
                    end = incoming.index(255) + 1
                    p, incoming = incoming[:end], incoming[end:]
                    if len(p) > 2 and p[0] in devices:
                        reply = devices[p[0]].answer(p)
                        if reply:
                            os.write(master, reply)
                        deadline = time.time() + 0.3


if __name__ == "__main__":
    main()
