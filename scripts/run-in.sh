#!/bin/bash
# Runs a command as host NAME of the run's network (net.sh): in its network namespace, with its
# host name, the run's hosts file, and for a client PC its own data folder, service folder and
# monitors' state.   run-in.sh NAME COMMAND [ARGS...]
set -e
DIR="$(cd "$(dirname "$0")" && pwd)"
name=$1; shift
"$DIR/net.sh" up
data=/var/lib/monitormanagement/$name
mkdir -p $data/Client /usr/share/MonitorManagement/Client
export SERVICEHOST_DIR=$data/services MONITOR_STANDIN_STATE=$data/monitors.state MONO_IOMAP=all
# a locale as a desktop has one (PwrRdctForm reads the UI culture's name)
case "${LANG:-}" in ""|C|C.*|POSIX) export LANG=en_US.UTF-8;; esac
exec ip netns exec mm-$name unshare --uts --mount sh -c '
    mount --bind "$0/hosts" /etc/hosts
    [ "$1" = console ] || mount --bind "$2/Client" /usr/share/MonitorManagement/Client
    hostname "$1"; shift 2; exec "$@"' "$DIR" "$name" "$data" "$@"
