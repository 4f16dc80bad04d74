#!/usr/bin/env python3
"""Stand-in for a MelleDor data logger (a device), for running and testing the program without one.

It makes a pseudo-terminal in raw mode, links its slave under the port's name (e.g. COM3) in the folder it
is started in, which is where the program opens "COM3" under Mono, and answers what the program sends from
its own state (logger id, firmware, clock, records). Every message ends with '#', without line endings:
  *VER?#         -> @VER,<model>,FIRMWARE<firmware>,S<logger id>#
  *TIME?#        -> @TIME,<its clock as yyMMddHHmm>#
  *TIME,<clock># -> sets its clock, then answers as *TIME?#
  *LOAD?#        -> @LOAD?,<number of records>#
  *EVENT,<i>#    -> @LOAD,<record i>#  (i from 0)
  *CLEAR#        -> keeps its records aside and holds none -> @CLEAR#
  *RESTORE,<n>#  -> takes its records back -> @RESTORE#
It writes '&', as a logger announces itself, at start with --announce and on SIGUSR1.
"""
import argparse
import csv
import datetime
import os
import pty
import select
import signal
import sys
import tty

CLOCK_FORMAT = "%y%m%d%H%M"


class Logger:
    def __init__(self, args):
        self.model = args.model
        self.firmware = args.firmware
        self.logger_id = args.id
        self.clock_offset = datetime.timedelta(minutes=args.clock_offset)
        self.records = read_records(args.csv) if args.csv else generated_records(args.records)
        self.cleared = []

    def clock(self):
        return (datetime.datetime.now() + self.clock_offset).strftime(CLOCK_FORMAT)

    def answer(self, command):
        name, _, parameter = command.partition(",")
        if name == "*VER?":
            return "@VER,%s,FIRMWARE%s,S%s#" % (self.model, self.firmware, self.logger_id)
        if name == "*TIME" and parameter:
            now = datetime.datetime.now().replace(second=0, microsecond=0)
            self.clock_offset = datetime.datetime.strptime(parameter, CLOCK_FORMAT) - now
            return "@TIME,%s#" % self.clock()
        if name == "*TIME?":
            return "@TIME,%s#" % self.clock()
        if name == "*LOAD?":
            return "@LOAD?,%d#" % len(self.records)
        if name == "*EVENT" and parameter.isdigit() and int(parameter) < len(self.records):
            return "@LOAD,%s#" % self.records[int(parameter)]
        if name == "*CLEAR":
            self.cleared, self.records = self.records + self.cleared, []
            return "@CLEAR#"
        if name == "*RESTORE":
            self.records, self.cleared = self.cleared + self.records, []
            return "@RESTORE#"
        return None


def generated_records(count):
    start = datetime.datetime.now().replace(second=0, microsecond=0) - datetime.timedelta(minutes=10 * count)
    return ["%s,%.1f,%d" % ((start + datetime.timedelta(minutes=10 * i)).strftime(CLOCK_FORMAT),
                            18.5 + (i % 7) * 0.5, 40 + (i % 11)) for i in range(count)]


def read_records(path):
    with open(path, newline="") as f:
        return [",".join(row) for row in csv.reader(f) if row]


def main():
    parser = argparse.ArgumentParser(description="Stand-in for a MelleDor data logger on a pseudo-terminal")
    parser.add_argument("--port", default="COM3", help="name of the link to the terminal, made in this folder")
    parser.add_argument("--id", default="10042", help="logger id (serial number)")
    parser.add_argument("--model", default="MD100")
    parser.add_argument("--firmware", default="2.07")
    parser.add_argument("--clock-offset", type=int, default=0, help="minutes its clock is off the PC's")
    parser.add_argument("--records", type=int, default=5, help="number of generated records")
    parser.add_argument("--csv", help="take the records from the lines of this CSV file")
    parser.add_argument("--announce", action="store_true", help="write '&' at start")
    parser.add_argument("--mute", action="store_true", help="answer nothing, as a logger that does not respond")
    args = parser.parse_args()

    logger = Logger(args)
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(os.ttyname(slave), args.port)

    def stop(signum, frame):
        if os.path.islink(args.port):
            os.remove(args.port)
        sys.exit(0)

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    signal.signal(signal.SIGUSR1, lambda signum, frame: os.write(master, b"&"))
    print("MelleDor logger %s on %s (%s), %d records" % (logger.logger_id, args.port, os.ttyname(slave),
                                                          len(logger.records)), file=sys.stderr, flush=True)
    if args.announce:
        os.write(master, b"&")

    received = b""
    while True:
        try:
            ready, _, _ = select.select([master], [], [])
        except InterruptedError:
            continue
        if not ready:
            continue
        received += os.read(master, 4096)
        while b"#" in received:
            command, received = received.split(b"#", 1)
            command = command.decode("ascii", "replace").strip()
            reply = None if args.mute else logger.answer(command)
            print("%s# -> %s" % (command, reply), file=sys.stderr, flush=True)
            if reply:
                os.write(master, reply.encode("ascii"))


if __name__ == "__main__":
    main()
