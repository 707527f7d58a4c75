#!/usr/bin/env bash
# Starts the stand-in of the external web services (stubs/WebServices: IItemService, IArticleService, ICIService) under Mono on
# 127.0.0.1:RENLAZA_WS_PORT (10080): http://127.0.0.1:10080/ItemService, /ArticleService, /CIService; what they are sent is kept
# as XML files under RENLAZA_WS_DIR (/tmp/renlaza-ws)/<service>/. Builds the stand-in when missing.
# Runs in the background; prints the server's process id; returns once the port accepts connections.
set -euo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
port="${RENLAZA_WS_PORT:-10080}"
dir="${RENLAZA_WS_DIR:-/tmp/renlaza-ws}"
exe="$root/stubs/WebServices/bin/Debug/net48/Renlaza.WebServices.exe"
[ -f "$exe" ] || dotnet build "$root/stubs/WebServices/WebServices.csproj" >/dev/null
mkdir -p "$dir"
RENLAZA_WS_PORT="$port" RENLAZA_WS_DIR="$dir" mono "$exe" >"$dir.log" 2>&1 &
pid=$!
for _ in $(seq 300); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then echo "$pid"; exit 0; fi
  kill -0 "$pid" 2>/dev/null || { cat "$dir.log" >&2; exit 1; }
  sleep 0.1
done
echo "Web services stand-in did not start on 127.0.0.1:$port" >&2
exit 1
