#!/usr/bin/env bash
# Starts Open Controller Manager beside two stand-in SP-Core controllers and one other service
# (stubs/SpCoreController), all inside a private network namespace made here, so that mDNS never
# leaves this machine. Needs root and an X display ($DISPLAY; Xvfb where there is none).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
exe=$root/src/bin/Debug/net48/OpenControllerManager.exe
standin=$root/stubs/SpCoreController/bin/Debug/net10.0/SpCoreController.dll
[ -f "$exe" ] && [ -f "$standin" ] || dotnet build "$root/OpenControllerManager.slnx"

ns=ocm-start-$$
log=$(mktemp)
ip netns add "$ns"
trap 'kill $(jobs -p) 2>/dev/null; wait; ip netns delete "$ns"; rm -f "$log"' EXIT
ip netns exec "$ns" ip link set lo up
ip netns exec "$ns" ip link set lo multicast on
ip netns exec "$ns" ip route add 224.0.0.0/4 dev lo

standin() {
    ip netns exec "$ns" dotnet "$standin" --address "$1" --name "$2" --server-name "$3" --version "$4" \
        --username "$5" --password "$6" --txt "product.type=$7" --txt build.brand=PRISALIN \
        --txt build.product=SP-Core --txt "serialNumber=$8" --txt "config.id=$9" \
        --txt "spCoreDevMod=${10}" --txt "spCoreDevUse=${11}" >>"$log" &
}
standin 127.0.0.1 "Lobby Controller" lobby-core 6.1.4 admin lobby-pass z9.spcore \
    SN-100234 cfg-lobby IO_CONTROLLER_Z9_SPCORE IO_CONTROLLER_PRIMARY
standin 127.0.0.2 "Warehouse Controller" warehouse-core 6.2.0 operator store-pass z9.spcore \
    SN-200871 cfg-warehouse IO_CONTROLLER_Z9_SPCORE_NEXTGEN IO_CONTROLLER_SECONDARY
standin 127.0.0.3 "Office Printer" printer 1.0 admin printer-pass printer.office \
    SN-300001 cfg-printer "" ""
until [ "$(grep -c '^ready' "$log")" = 3 ]; do sleep 0.2; done

echo "Lobby Controller      https://127.0.0.1/  user admin     password lobby-pass"
echo "Warehouse Controller  https://127.0.0.2/  user operator  password store-pass"
ip netns exec "$ns" mono "$exe"
