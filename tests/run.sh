#!/usr/bin/env bash
# Builds the app, the stubs and the tests, then runs the tests under Mono inside a private
# network namespace made here (loopback only, multicast on), so that mDNS never leaves this
# machine. Needs root. Exits non-zero when the build or any test fails.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/OpenControllerManager.slnx"
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
export SPCORE_STANDIN=$root/stubs/SpCoreController/bin/Debug/net10.0/SpCoreController.dll

ns=ocm-test-$$
ip netns add "$ns"
# Stand-ins left by a failed test are ended with the namespace.
trap 'ip netns pids "$ns" | xargs -r kill -9; ip netns delete "$ns"' EXIT
ip netns exec "$ns" ip link set lo up
ip netns exec "$ns" ip link set lo multicast on
ip netns exec "$ns" ip route add 224.0.0.0/4 dev lo
ip netns exec "$ns" mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    "$root/tests/bin/Debug/net48/OpenControllerManager.Tests.dll"
