#!/usr/bin/env bash
# Starts the game server stand-in (unless it is running already: it keeps its players in memory, so
# it stays up for the next start) and the game; the player's commands come from standard input:
#   printf 'wait 12\nclick SkipButton\nwait 30\nshow\nquit\n' | ./start.sh
source "$(dirname "$0")/setup.sh" || exit 1
server_up || start_server || exit 1
tail -n 0 -f "$SERVER_LOG" &
trap 'kill $!' EXIT
export GAME_DATA_PATH="${GAME_DATA_PATH:-$PWD/.prefs}"
mono example/bin/Debug/net48/Example.exe
