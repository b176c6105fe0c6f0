#!/usr/bin/env bash
# Builds the solution, then runs every test under Xvfb inside a network namespace of its own
# (loopback only), since the discovery test broadcasts. Needs root for `ip netns`.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Norvavan.sln
ns="norvavan-test-$$"
ip netns add "$ns"
trap 'ip netns del "$ns"' EXIT
ip netns exec "$ns" ip link set lo up
ip netns exec "$ns" xvfb-run -a dotnet test tests/Norvavan.Tests.csproj --no-build
