#!/bin/bash
# The run's own network: one namespace per host named in scripts/hosts (the console and each
# client PC), joined by veth pairs to a bridge in a hub namespace. Each host's only interface
# carries its loopback-range address from scripts/hosts, so the programs see that address as
# their own (Mono answers a lookup of the own host name with the interfaces' addresses) and
# nothing reaches the machine's own interfaces.
#   net.sh up | down
set -e
HOSTS="$(dirname "$0")/hosts"
hosts() { awk '!/^#/ && $2 != "localhost" && NF >= 2 {print $2, $1}' "$HOSTS"; }
case "${1:-up}" in
up)
    ip netns list | grep -q '^mm-hub' && exit 0
    ip netns add mm-hub
    ip netns exec mm-hub ip link add br0 type bridge
    ip netns exec mm-hub ip link set br0 up
    hosts | while read -r name addr; do
        ns=mm-$name
        ip netns add $ns
        ip link add h-$name type veth peer name eth0 netns $ns
        ip link set h-$name netns mm-hub
        ip netns exec mm-hub ip link set h-$name master br0
        ip netns exec mm-hub ip link set h-$name up
        ip netns exec $ns sh -c "ip addr del 127.0.0.1/8 dev lo; ip addr add 127.0.0.1/32 dev lo; ip link set lo up
            sysctl -qw net.ipv4.conf.all.route_localnet=1 net.ipv4.conf.eth0.route_localnet=1
            ip addr add $addr/24 dev eth0; ip link set eth0 up; ip route add default dev eth0
            ip addr del 127.0.0.1/8 dev lo 2>/dev/null || ip route del table local 127.0.0.0/8 dev lo"
    done
    ;;
down)
    for ns in $(ip netns list | awk '/^mm-/ {print $1}'); do ip netns del $ns; done
    ;;
esac
