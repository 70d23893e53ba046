#!/usr/bin/env bash
# Builds, starts the game server stand-in on a free loopback port, runs the host against it
# (typed commands on standard input), and stops the server when the host ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Slots.sln -v q -nologo >&2
dotnet build stubs/GameServer -v q -nologo >&2
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 100); do grep -q listening "$log" && break; sleep 0.1; done
export SLOTS_SERVER="http://127.0.0.1:$port"
export SLOTS_WWW_MAP="${SLOTS_WWW_MAP:-*/AssetBundles/=$SLOTS_SERVER/AssetBundles/}"
dotnet host/bin/Debug/net10.0/Host.dll
