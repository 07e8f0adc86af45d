#!/bin/bash
# Starts the settings tool (BelvoTix) on PC NAME (default pc1), on the X display.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
export DISPLAY=${DISPLAY:-:1}
# one BelvoTix per PC at a time (see start-console.sh)
exec 9>/run/lock/monitormanagement-belvotix-${1:-pc1}.lock
flock -n 9 || exit 0
exec "$ROOT/scripts/run-in.sh" "${1:-pc1}" mono "$ROOT/001_BelvoTix/bin/Release/net48/BelvoTix.exe"
