#!/usr/bin/env bash
# Builds, starts a fresh game server stand-in, runs every test on Mono, and stops the server again.
source "$(dirname "$0")/setup.sh" || exit 1
stop_server
: >"$SERVER_LOG"
start_server || exit 1
trap stop_server EXIT
dotnet test tests/Tests.csproj --no-build -nologo "$@"
