#!/usr/bin/env bash
# bash site.sh start|stop|test: builds and serves the site on http://127.0.0.1:8080 (nginx, fastcgi-mono-server4, PostgreSQL).
set -euo pipefail
cd "$(dirname "$0")"
SITE=$PWD/src RUN=/tmp/userpreferences-site PORT=${PORT:-8080}
export MONO_IOMAP=all

install() {
    command -v fastcgi-mono-server4 >/dev/null && command -v nginx >/dev/null && command -v pg_ctlcluster >/dev/null \
        && /usr/bin/python3 -c "import pytest, requests" 2>/dev/null && return
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light postgresql python3-pytest python3-requests
}

stop() {
    for p in "$RUN"/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null; rm -f "$p"; done
    return 0
}

start() {
    stop
    mkdir -p "$RUN"
    dotnet build -nologo -v q UserPreferences.csproj
    service postgresql start
    su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname = 'userpref'\"" | grep -q 1 \
        || su postgres -c "psql -qc \"CREATE ROLE userpref LOGIN PASSWORD 'userpref'\""
    su postgres -c "dropdb --if-exists userpreferences && createdb -O userpref userpreferences"
    PGPASSWORD=userpref psql -qX -v ON_ERROR_STOP=1 -h 127.0.0.1 -U userpref -d userpreferences -f src/UserPreferences.sql
    rm -f "$SITE/App_Data/ErrorLog.txt"
    fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 >"$RUN/mono.log" 2>&1 &
    echo $! >"$RUN/mono.pid"
    cat >"$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
    nginx -c "$RUN/nginx.conf"
    for _ in $(seq 120); do
        [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/SignIn.axd?UserId=U1")" = 302 ] && return
        sleep 1
    done
    echo "the site did not answer" >&2; exit 1
}

case "${1:-}" in
    start) install; start; echo "Serving http://127.0.0.1:$PORT/SignIn.axd?UserId=U1" ;;
    stop) stop ;;
    test) install; start; trap 'stop; service postgresql stop' EXIT; /usr/bin/python3 -m pytest -q tests ;;
    *) echo "usage: bash site.sh start|stop|test" >&2; exit 2 ;;
esac
