#!/usr/bin/env bash
# Starts the game server stand-in and the game (the host) with http_proxy pointing at the server;
# the game reads its commands from standard input (click PATH, type PATH TEXT, show [PATH], wait SECONDS, quit).
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVER_PORT="${GAME_SERVER_PORT:-8700}"
export GAME_DATA_PATH="${GAME_DATA_PATH:-$PWD/Assets}"
dotnet build Game.slnx -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$GAME_SERVER_PORT) 2>/dev/null && break; sleep 0.2; done
http_proxy="http://127.0.0.1:$GAME_SERVER_PORT" dotnet host/bin/Debug/net10.0/GameHost.dll
