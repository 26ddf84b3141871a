#!/bin/bash
# Serves this folder (the web app: AndroidWebSevice.asmx and the admin site) on 127.0.0.1 under Mono:
# nginx (HTTP) -> fastcgi-mono-server4 (ASP.NET 4.x), and starts the stand-in geocoder (stubs/Geocoder) that
# Web.config's GeocoderUrl points at. Debian packages: mono-complete mono-fastcgi-server4 nginx-light.
# usage: bash 003_EVTAVIA/run-site.sh [HTTP_PORT] [FCGI_PORT]      (build first: dotnet build 003_EVTAVIA/EVTAVIA.csproj)
# stop:  bash 003_EVTAVIA/stop-site.sh [HTTP_PORT]                 (pids and logs in .run/site-HTTP_PORT)
set -euo pipefail
SITE=$(cd "$(dirname "$0")" && pwd); PORT=${1:-8080}; FCGI=${2:-9000}
RUN=$(cd "$SITE/.." && pwd)/.run/site-$PORT; mkdir -p "$RUN/logs" "$RUN/tmp"
GEO_PORT=$(sed -n 's|.*key="GeocoderUrl" value="http://127.0.0.1:\([0-9]*\)/.*|\1|p' "$SITE/Web.config")
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
daemon off;
error_log $RUN/logs/error.log warn;
pid $RUN/nginx.run.pid;
events { worker_connections 256; }
http {
  access_log $RUN/logs/access.log;
  client_body_temp_path $RUN/tmp/body; fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy; uwsgi_temp_path $RUN/tmp/uwsgi; scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 50m;
  fastcgi_read_timeout 600s;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
if [ -n "$GEO_PORT" ] && ! curl -s -o /dev/null "http://127.0.0.1:$GEO_PORT/"; then
  python3 "$SITE/../stubs/Geocoder/geocoder.py" "$GEO_PORT" > "$RUN/logs/geocoder.log" 2>&1 &
  echo $! > "$RUN/geocoder.pid"
fi
# MONO_IOMAP=all: the code builds file paths with backslashes; the site folder is the working directory
(cd "$SITE" && MONO_IOMAP=all exec fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI \
  /printlog=True > "$RUN/logs/fastcgi.log" 2>&1) &
echo $! > "$RUN/fcgi.pid"
nginx -c "$RUN/nginx.conf" -p "$RUN/" > "$RUN/logs/nginx.out" 2>&1 &
echo $! > "$RUN/nginx.pid"
for i in $(seq 1 90); do   # wait until the site answers (any HTTP status but the proxy's 502)
  code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/AndroidWebSevice.asmx" || true)
  [ "$code" != "000" ] && [ "$code" != "502" ] && { echo "site up on http://127.0.0.1:$PORT/ (HTTP $code after ${i}s)"; exit 0; }
  sleep 1
done
echo "site did not come up; see $RUN/logs" >&2; exit 1
