#!/usr/bin/env bash
# Builds, starts the game server stand-in, runs every test on Mono, and stops the server again.
source "$(dirname "$0")/setup.sh" || exit 1
export SERVER_LOG="$PWD/.server.log"
start_server </dev/null >"$SERVER_LOG" 2>&1 || exit 1
dotnet test tests/Tests.csproj --no-build -nologo "$@"
