#!/bin/bash
# Starts the client service (ZenreLia) of PC NAME (default pc1) as the service manager starts
# it, under the service manager's stand-in, with the monitors' stand-in. Lays out the PC's first
# files (shared with BelvoTix) on a clean install.   start-client.sh [NAME]
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
NAME=${1:-pc1}
D=/var/lib/monitormanagement/$NAME/Client
if [ ! -e $D/bk/Config.bk ]; then
    mkdir -p $D/bk $D/log
    for f in Config Schedule Operation; do
        cp "$ROOT/002_ZenreLia/data/$f.xml" $D/bk/$f.bk
        [ -e $D/$f.xml ] || cp "$ROOT/002_ZenreLia/data/$f.xml" $D/$f.xml
    done
    cp "$ROOT/002_ZenreLia/data/log/Log.xml" $D/bk/Log.bk
    [ -e $D/log/Log.xml ] || cp "$ROOT/002_ZenreLia/data/log/Log.xml" $D/log/Log.xml
fi
BIN="$ROOT/002_ZenreLia/bin/Release/net48"
exec "$ROOT/scripts/run-in.sh" "$NAME" mono "$ROOT/stubs/ServiceHost/bin/Release/net48/ServiceHost.exe" "$BIN/ZenreLia.exe"
