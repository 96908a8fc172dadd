#!/usr/bin/env bash
# Stand-in for the barcode scanner and its serial line: a pseudo-terminal pair made with socat.
# The port side, $1 (default /dev/ttyUSB0), is a name that SerialPort.GetPortNames() lists; it
# opens under Mono with libmodemlines.so preloaded. Bytes written to the scanner side, $2
# (default /tmp/scanner), arrive on the port as if scanned, and what WIME writes to the port can
# be read there. Removing the port's link unplugs the scanner.
exec socat pty,raw,echo=0,link="${1:-/dev/ttyUSB0}" pty,raw,echo=0,link="${2:-/tmp/scanner}"
