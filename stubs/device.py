#!/usr/bin/env python3
"""Stand-in for the GPS tracking device, which is not rebuilt: a pseudo-terminal linked at the path
given, answering the AT commands the program sends. It keeps what AT+GTxxx=<fields> writes (one
record per id for GTGEO, GTCMD and GTUDF) and answers AT+GTxxx? from it.

Usage: device.py PATH [IMEI] [VERSION]"""
import os
import pty
import sys
import tty

# 1-based field that holds the record id on the pages that keep one record per id.
ID_FIELD = {"GTGEO": 1, "GTCMD": 2, "GTUDF": 2}


def answer(command, stored, imei, version):
    if command == "AT" or command.startswith("AT+ESLP="):
        return ["OK"]
    if command == "AT+CSUB":
        return ["+CSUB: %s,%s" % (version, imei), "OK"]
    if command == "AT+EGMR=0,7":
        return ['+EGMR: "%s"' % imei, "OK"]
    name = command[3:8]
    if not (command.startswith("AT+GT") and len(name) == 5 and command[8:9] in ("=", "?")):
        return ["ERROR"]
    if command[8] == "=":
        fields = command[9:].split(",")
        index = ID_FIELD.get(name, 0) - 1
        stored.setdefault(name, {})[fields[index] if 0 <= index < len(fields) else ""] = fields
        return ["OK"]
    if name == "GTGEO":
        fences = stored.get(name, {})
        fields = []
        for fence in range(5):
            fields += fences.get(str(fence), [str(fence), "0", "", "", "50", "30", "0"])[:7] + [""] * 7
        return ["+GTGEO: " + ",".join([version, imei] + fields), "OK"]
    if name not in stored:
        return ["+CME ERROR: 601"]
    return ["+%s: %s" % (name, ",".join([version, imei] + fields)) for fields in stored[name].values()] + ["OK"]


def main():
    path = sys.argv[1]
    imei = sys.argv[2] if len(sys.argv) > 2 else "862170010000001"
    version = sys.argv[3] if len(sys.argv) > 3 else "0A0100"
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    stored, pending = {}, b""
    while True:
        pending += os.read(master, 4096)
        while b"\r" in pending:
            line, pending = pending.split(b"\r", 1)
            command = line.decode("utf-8", "replace").strip()
            if command:
                reply = answer(command, stored, imei, version)
                os.write(master, "".join(text + "\r\n" for text in reply).encode())


if __name__ == "__main__":
    main()
