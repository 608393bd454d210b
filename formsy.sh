#!/usr/bin/env bash
# Formsy's commands, run as root on Debian:
#   ./formsy.sh test               install, build, start the example sites, run the tests (xunit,
#                                  then the browser tests in headless Chromium), stop them
#   ./formsy.sh start SITE [PORT]  install, build and start one example site on 127.0.0.1
#   ./formsy.sh stop SITE          stop it
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
SITES="FormsyExample.Web Test1 Formsy.Example"
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light libmono-sqlite4.0-cil sqlite3 libgdiplus python3-aiosmtpd curl chromium"

install() {
  local missing=""
  for p in $PACKAGES; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
  command -v npm >/dev/null || missing="$missing npm"
  if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
  fi
}

build() {
  dotnet build "$ROOT/Formsy.sln" -nologo -v q
}

default_port() {
  case $1 in FormsyExample.Web) echo 8008 ;; Test1) echo 8001 ;; Formsy.Example) echo 8006 ;; esac
}

start() {
  local site=$1 port=${2:-$(default_port "$1")}
  local dir="$ROOT/$site/src" run="$ROOT/.run/$site"
  stop "$site" >/dev/null
  mkdir -p "$dir/App_Data" "$run/tmp" "$run"/mail/{cur,new,tmp}
  [ -f "$dir/App_Data/Formsy.db" ] || sqlite3 "$dir/App_Data/Formsy.db" < "$ROOT/Formsy.Data/Schema.sql"
  local smtp_port=$(grep -o 'port="[0-9]*"' "$dir/Web.config" | grep -o '[0-9]\+' || true)
  if [ -n "$smtp_port" ]; then
    setsid /usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$smtp_port" -c aiosmtpd.handlers.Mailbox "$run/mail" \
      > "$run/smtp.log" 2>&1 & echo $! > "$run/smtp.pid"
    echo "$site: SMTP on 127.0.0.1:$smtp_port keeps each message in $run/mail/new"
  fi
  setsid fastcgi-mono-server4 "/applications=/:$dir" "/socket=tcp:127.0.0.1:$((port + 1000))" \
    > "$run/fastcgi.log" 2>&1 & echo $! > "$run/fastcgi.pid"
  cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
  access_log off;
  client_max_body_size 10m;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  server {
    listen 127.0.0.1:$port;
    root $dir;
    location / {
      fastcgi_pass 127.0.0.1:$((port + 1000));
      fastcgi_index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
  nginx -c "$run/nginx.conf" -p "$run"
  for i in $(seq 120); do curl -sf -o /dev/null "http://127.0.0.1:$port/Default.aspx" && break; sleep 1; done
  echo "$site: browse http://127.0.0.1:$port/Default.aspx; stop with ./formsy.sh stop $site"
}

stop() {
  local run="$ROOT/.run/$1"
  for pid in "$run"/*.pid; do
    [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null || true
    rm -f "$pid"
  done
  echo "$1 stopped"
}

case "${1:-}" in
  test)
    install; build
    for site in $SITES; do [ -f "$site/src/Web.config" ] && start "$site"; done
    status=0
    dotnet test "$ROOT/Formsy.sln" --no-build -nologo | tee "$ROOT/.run/xunit.log" || status=$?
    (cd tests/browser && npm install --no-package-lock --no-audit --no-fund && node --test) | tee "$ROOT/.run/browser.log" || status=$?
    count() { grep -o "$1" "$ROOT/.run/$2" | grep -o '[0-9]\+' | tail -1 || echo 0; }
    echo "tests: $(( $(count 'Passed: *[0-9]*' xunit.log) + $(count '^# pass [0-9]*' browser.log) )) passed, $(( $(count 'Failed: *[0-9]*' xunit.log) + $(count '^# fail [0-9]*' browser.log) )) failed"
    for site in $SITES; do stop "$site"; done
    exit $status ;;
  start) install; build; start "$2" "${3:-}" ;;
  stop) stop "$2" ;;
  *) sed -n '2,5p' "$0"; exit 2 ;;
esac
