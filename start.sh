#!/usr/bin/env bash
# Starts the game server stand-in and the game; the player's commands come from standard input:
#   printf 'wait 12\nclick SkipButton\nwait 30\nshow\nquit\n' | ./start.sh
source "$(dirname "$0")/setup.sh" || exit 1
start_server </dev/null || exit 1
export GAME_DATA_PATH="${GAME_DATA_PATH:-$PWD/.prefs}"
mono example/bin/Debug/net48/Example.exe
