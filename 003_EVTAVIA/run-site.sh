#!/bin/bash
# Serves this folder (the web app: AndroidWebSevice.asmx and the admin site) on 127.0.0.1 under Mono:
# nginx (HTTP) -> fastcgi-mono-server4 (ASP.NET 4.x), and starts the stand-ins (stubs/) of the geocoder,
# the licence server and the WeChat-assistant server on the ports Web.config names. Debian packages: mono-complete mono-fastcgi-server4 nginx-light.
# usage: bash 003_EVTAVIA/run-site.sh [HTTP_PORT] [FCGI_PORT]      (builds 003_EVTAVIA/EVTAVIA.csproj when bin/ lacks it)
# stop:  bash 003_EVTAVIA/stop-site.sh [HTTP_PORT]                 (pids and logs in .run/site-HTTP_PORT)
set -euo pipefail
SITE=$(cd "$(dirname "$0")" && pwd); PORT=${1:-8080}; FCGI=${2:-9000}
RUN=$(cd "$SITE/.." && pwd)/.run/site-$PORT; mkdir -p "$RUN/logs" "$RUN/tmp"
[ -f "$SITE/bin/EVTAVIA.dll" ] || dotnet build "$SITE/EVTAVIA.csproj" -nologo -clp:ErrorsOnly
port_of() { sed -n "s|.*key=\"$1\" value=\"[htp:/]*127.0.0.1:\([0-9]*\).*|\1|p" "$SITE/Web.config"; }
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
# the stand-ins of the outside servers, on the ports Web.config names
for stub in GeocoderUrl:Geocoder/geocoder.py RegServiceUrl:LicenceServer/licence_server.py WXSerUrl:WeChatAssistant/assistant_server.py; do
  p=$(port_of "${stub%%:*}"); name=$(basename "${stub#*:}" .py)
  if [ -n "$p" ] && ! curl -s -o /dev/null "http://127.0.0.1:$p/"; then
    python3 "$SITE/../stubs/${stub#*:}" "$p" > "$RUN/logs/$name.log" 2>&1 &
    echo $! > "$RUN/$name.pid"
  fi
done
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
