# Set-up shared by ./start.sh and ./test.sh (sourced, not run): installs Mono when it is missing,
# maps the game's fixed host names to this machine, builds, and starts the game server stand-in.
cd "$(dirname "${BASH_SOURCE[0]}")" || exit 1

HOSTS_LINE="127.0.0.1 game-server.example passengers.studio.example media.example www.bing.com www.timeapi.org"
SERVER_EXE=stubs/Server/bin/Debug/net48/Server.exe
export SERVER_LOG="$PWD/.server.log"

if ! command -v mono >/dev/null; then
  echo "Installing Mono (mono-devel)..."
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel >/dev/null || exit 1
fi

grep -qxF "$HOSTS_LINE" /etc/hosts || echo "$HOSTS_LINE" >> /etc/hosts

dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly || exit 1
dotnet build stubs/Server/Server.csproj -nologo -v q -clp:ErrorsOnly || exit 1

server_up() { (exec 3<>/dev/tcp/127.0.0.1/8081) 2>/dev/null; }

# Starts the server stand-in in the background, its output in $SERVER_LOG.
start_server() {
  nohup mono "$SERVER_EXE" </dev/null >>"$SERVER_LOG" 2>&1 &
  for _ in $(seq 1 100); do server_up && return 0; sleep 0.1; done
  echo "The server stand-in did not start; see $SERVER_LOG." >&2
  return 1
}

stop_server() { pkill -f net48/Server.exe 2>/dev/null && sleep 1; }
