#!/bin/bash
# Builds the three programs, the stand-ins and the tests, then runs every test assembly under
# Mono on an X display, each on a scratch copy of the programs' data folders. Prints the closing
# line "N passed, N failed" and exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")/.."
OUT=out/test-results
rm -rf "$OUT"; mkdir -p "$OUT"
if ! dotnet build All.slnx -c Release -nologo -v q; then
    echo "build failed"; echo "0 passed, 1 failed"; exit 1
fi
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB=$!
    export DISPLAY=:99; sleep 1
fi
export MONO_IOMAP=all
# a locale as a desktop has one (PwrRdctForm reads the UI culture's name)
case "${LANG:-}" in ""|C|C.*|POSIX) export LANG=en_US.UTF-8;; esac
mkdir -p /usr/share/MonitorManagement
status=0
for dll in tests/*/bin/Release/net48/*.Tests.dll; do
    name=$(basename "$dll" .dll)
    # each test assembly runs as one host of scripts/hosts (the console's tests as "console", the
    # others as "pc1") in a network namespace of its own, on a scratch copy of the data folders
    host=pc1; [ "$name" = IxvoDor.Tests ] && host=console
    addr=$(awk -v h=$host '$2 == h {print $1}' scripts/hosts)
    unshare --net --mount --uts sh -c "ip link set lo up && ip link add d0 type veth peer name d1 && ip addr add $addr/32 dev d0 && ip link set d0 up && ip link set d1 up && \
        mount -t tmpfs none /usr/share/MonitorManagement && mount --bind '$PWD/scripts/hosts' /etc/hosts && hostname $host && \
        MONITOR_STANDIN_STATE=/usr/share/MonitorManagement/monitors.state SERVICEHOST_DIR=/usr/share/MonitorManagement/services \
        mono '$RUNNER' '$dll' -noshadow -noappdomain -parallel none -xml '$OUT/$name.xml'" || status=1
done
[ -n "${XVFB:-}" ] && kill $XVFB
python3 - "$OUT" tests/*/bin/Release/net48/*.Tests.dll <<'PY'
import os, sys, xml.etree.ElementTree as ET
p = f = 0
for dll in sys.argv[2:]:
    x = os.path.join(sys.argv[1], os.path.basename(dll)[:-4] + '.xml')
    if not os.path.exists(x):
        print(os.path.basename(dll) + ': the runner wrote no results'); f += 1; continue
    for a in ET.parse(x).getroot().iter('assembly'):
        p += int(a.get('passed', 0)); f += int(a.get('failed', 0)) + int(a.get('errors', 0) or 0)
print(f'{p} passed, {f} failed')
sys.exit(1 if f or not p else 0)
PY
[ $? -eq 0 ] && [ $status -eq 0 ]
