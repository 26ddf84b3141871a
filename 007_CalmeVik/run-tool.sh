#!/bin/bash
# Starts the tray tool (CalmeVik.exe) with mono under Xvfb.
# Builds 007_CalmeVik, lays out its run folder 007_CalmeVik/.run (the build output, SystemConfig, DB\IISDB.db and
# SystemConfig\AppDataModel.DB made from the .sql files), starts the push-service and the
# registration-server stand-ins on 127.0.0.1 (ports as in App.config), a tray host (trayer, if installed) and the tool.
# Usage: bash 007_CalmeVik/run-tool.sh [screenshot.png]   (display :${DISPLAY_NUM:-97}; the tool runs until it is quit)
set -e
SHOT=${1:+$(realpath -m "$1")}
cd "$(dirname "$0")"
dotnet build CalmeVik.csproj -nologo -v q -clp:ErrorsOnly
RUN=.run
mkdir -p "$RUN/DB"
cp -r bin/Debug/net48/. "$RUN/"
python3 - "$RUN" <<'PY'
import os, sqlite3, sys
run = sys.argv[1]
for sql, db in (("DB/IISDB.sql", "DB/IISDB.db"), ("SystemConfig/AppDataModel.sql", "SystemConfig/AppDataModel.DB")):
    if not os.path.exists(os.path.join(run, db)):
        con = sqlite3.connect(os.path.join(run, db))
        con.executescript(open(sql, encoding="utf-8").read())
        con.commit()
        con.close()
PY
D=:${DISPLAY_NUM:-97}
export DISPLAY=$D MONO_IOMAP=all
xdotool getdisplaygeometry >/dev/null 2>&1 || { Xvfb "$D" -screen 0 1280x800x24 -nolisten tcp & sleep 2; }
trap 'kill $(jobs -p) 2>/dev/null' EXIT
python3 ../stubs/PushService/push_service.py 8093 "$RUN/push_service.log" 2>/dev/null &
python3 ../stubs/LicenceServer/licence_server.py 8092 2>/dev/null &
if command -v trayer >/dev/null; then trayer --edge bottom --align right --widthtype pixel --width 120 --height 24 & fi
sleep 1
cd "$RUN"
mono --debug CalmeVik.exe &
TOOL=$!
if [ -n "$SHOT" ]; then sleep 10; import -window root "$SHOT"; fi
echo "CalmeVik.exe running (pid $TOOL) on display $D"
wait $TOOL
