#!/bin/bash
# Stops what run-site.sh started for HTTP_PORT (default 8080), by the pids it wrote in .run/site-HTTP_PORT.
# usage: bash 003_EVTAVIA/stop-site.sh [HTTP_PORT]
set -uo pipefail
SITE=$(cd "$(dirname "$0")" && pwd); PORT=${1:-8080}
RUN=$(cd "$SITE/.." && pwd)/.run/site-$PORT
[ -f "$RUN/nginx.pid" ] && kill -QUIT "$(cat "$RUN/nginx.pid")" 2>/dev/null
[ -f "$RUN/fcgi.pid" ] && kill "$(cat "$RUN/fcgi.pid")" 2>/dev/null
for f in geocoder licence_server assistant_server; do [ -f "$RUN/$f.pid" ] && kill "$(cat "$RUN/$f.pid")" 2>/dev/null; done
rm -f "$RUN"/*.pid
echo "site on port $PORT stopped"
