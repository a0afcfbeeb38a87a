#!/usr/bin/env bash
# Starts the game-service stand-in on loopback, then the game, which reads typed commands (see README.md).
set -e
cd "$(dirname "$0")"
export GAME_SERVICE_URL="${GAME_SERVICE_URL:-http://localhost:8181/}"
dotnet build stubs/GameService -nologo -v q >/dev/null
dotnet build example -nologo -v q >/dev/null
dotnet stubs/GameService/bin/Debug/net10.0/GameService.dll "$GAME_SERVICE_URL" &
service=$!
trap 'kill $service 2>/dev/null' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/DriftForFun.Example.dll
