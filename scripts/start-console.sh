#!/bin/bash
# Starts the console (IxvoDor) as its user does: on an X display with a system tray, as host
# "console" of the run's network, in the tray. Lays out its first files on a clean install.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
D=/usr/share/MonitorManagement/Console
# one console at a time: Mono's named mutexes (MainForm's) are not shared between processes, so
# the start holds a lock file in their place, and a second start ends at once
exec 9>/run/lock/monitormanagement-console.lock
flock -n 9 || exit 0
if [ ! -e $D/Config.xml ] && [ ! -e $D/bk/Config.bk ]; then
    mkdir -p $D/bk
    cp "$ROOT/003_IxvoDor/data/Config.xml" $D/bk/Config.bk
    sqlite3 $D/bk/main.bk < "$ROOT/003_IxvoDor/data/schema.sql"
fi
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:1
    [ -e /tmp/.X11-unix/X1 ] || { Xvfb :1 -screen 0 1280x1024x24 >/dev/null 2>&1 9>&- & sleep 2; }
fi
pgrep -x trayer >/dev/null || { trayer --edge bottom --align center --widthtype request >/dev/null 2>&1 9>&- & sleep 1; }
exec "$ROOT/scripts/run-in.sh" console mono "$ROOT/003_IxvoDor/bin/Release/net48/IxvoDor.exe"
