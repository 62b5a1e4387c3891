#!/usr/bin/env bash
# Starts the program against the device stand-in: builds the LD_PRELOAD library that lets Mono
# open a pseudo-terminal, links the stand-in device at /tmp/ttyGPS (type that path in the port
# box and press Connect), and runs the program under Mono, under xvfb-run where there is no display.
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
dotnet build src -v q -nologo
python3 stubs/device.py /tmp/ttyGPS &
trap 'kill $!' EXIT
run="mono src/bin/Debug/net48/DeviceConfig.exe"
[ -n "$DISPLAY" ] || run="xvfb-run -a $run"
LD_PRELOAD=$PWD/stubs/ptyioctl.so $run "$@"
