#!/bin/bash
# Starts the settings tool (BelvoTix) on PC NAME (default pc1), on the X display.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
export DISPLAY=${DISPLAY:-:1}
exec "$ROOT/scripts/run-in.sh" "${1:-pc1}" mono "$ROOT/001_BelvoTix/bin/Release/net48/BelvoTix.exe"
