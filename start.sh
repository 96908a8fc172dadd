#!/usr/bin/env bash
# Starts WIME with the stand-ins of stubs/: on a new Xvfb display with a system tray unless
# DISPLAY is set, a virtual scanner on /dev/ttyUSB0 (bytes written to /tmp/scanner are scanned)
# unless that port exists, the desktop stand-in (what is typed is written to $WIME_USER32_LOG,
# /tmp/wime-typed.log by default), the scanner SDK stand-in and the serial event thread's
# stand-in, which runs WIME.exe and raises its port's DataReceived. Arguments go to WIME.exe.
set -euo pipefail
cd "$(dirname "$0")"
make -s -C stubs
dotnet build -v q -clp:ErrorsOnly src/WIME
trap 'kill $(jobs -p) 2>/dev/null' EXIT
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    Xvfb "$DISPLAY" -screen 0 1280x1024x24 &
    sleep 1
    trayer &
fi
if [ ! -e /dev/ttyUSB0 ]; then
    stubs/scanner.sh /dev/ttyUSB0 /tmp/scanner &
fi
export LD_PRELOAD="$PWD/stubs/out/libmodemlines.so" LD_LIBRARY_PATH="$PWD/stubs/out"
export WIME_USER32_LOG="${WIME_USER32_LOG:-/tmp/wime-typed.log}"
mono src/WIME/bin/Debug/net48/SerialEventThread.exe "$@"
