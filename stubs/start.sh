#!/usr/bin/env bash
# Starts the program here against two device stand-ins (ConDeviceStub: a stand-in, not a device).
# The PC and the devices get network namespaces of their own, joined by a veth pair, so the
# program's search broadcasts stay inside them. Needs root for `ip netns`.
#   PC namespace norvavan-pc:       10.77.0.1/24
#   devices namespace norvavan-dev: CON2 stand-in on 10.77.0.2, CON5 stand-in on 10.77.0.3
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Norvavan.sln
pc=norvavan-pc
dev=norvavan-dev
for ns in "$pc" "$dev"; do
  ip netns del "$ns" 2>/dev/null || true
  ip netns add "$ns"
  ip -n "$ns" link set lo up
done
ip -n "$pc" link add nv-pc type veth peer name nv-dev netns "$dev"
ip -n "$pc" addr add 10.77.0.1/24 dev nv-pc
ip -n "$pc" link set nv-pc up
ip -n "$dev" addr add 10.77.0.2/24 dev nv-dev
ip -n "$dev" addr add 10.77.0.3/24 dev nv-dev
ip -n "$dev" link set nv-dev up

stub=stubs/ConDeviceStub/bin/Debug/net48/ConDeviceStub.exe
ip netns exec "$dev" mono "$stub" CON2 10.77.0.2 &
con2=$!
ip netns exec "$dev" mono "$stub" CON5 10.77.0.3 &
con5=$!
cleanup() {
  kill "$con2" "$con5" 2>/dev/null || true
  wait "$con2" "$con5" 2>/dev/null || true
  ip netns del "$pc" 2>/dev/null || true
  ip netns del "$dev" 2>/dev/null || true
}
trap cleanup EXIT

app=Norvavan/bin/Debug/net48/Norvavan.exe
if [ -n "${DISPLAY:-}" ]; then
  ip netns exec "$pc" mono "$app"
else
  ip netns exec "$pc" xvfb-run -a mono "$app"
fi
