#!/usr/bin/env bash
# Starts and stops what the site needs on 127.0.0.1: MariaDB with the schema loaded, the stand-in
# for the mail and reCAPTCHA services (stubs/), fastcgi-mono-server4 and nginx.
# Sourced by run-tests.sh and start.sh; everything lives under $WORK.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
WORK=${WORK:-$ROOT/.work}
DB_PORT=${DB_PORT:-3316}
STUB_PORT=${STUB_PORT:-5917}
FCGI_PORT=${FCGI_PORT:-9017}
WEB_PORT=${WEB_PORT:-8017}
RECAPTCHA_SECRET=${RECAPTCHA_SECRET:-local-recaptcha-secret}
SITE=$ROOT/GaltaRel
export MONO_IOMAP=all
PIDS=()

start_db() {
  rm -rf "$WORK/db" && mkdir -p "$WORK/db"
  mariadb-install-db --no-defaults --user=root --datadir="$WORK/db/data" --auth-root-authentication-method=normal >"$WORK/db/install.log" 2>&1 || { cat "$WORK/db/install.log"; return 1; }
  mariadbd --no-defaults --user=root --datadir="$WORK/db/data" --socket="$WORK/db/sock" --port="$DB_PORT" \
    --bind-address=127.0.0.1 --pid-file="$WORK/db/pid" --log-error="$WORK/db/error.log" &
  PIDS+=($!)
  for i in $(seq 1 60); do mariadb --no-defaults -uroot --socket="$WORK/db/sock" -e 'select 1' >/dev/null 2>&1 && break; sleep 1; done
  mariadb --no-defaults -uroot --socket="$WORK/db/sock" -e "CREATE DATABASE galtarel CHARACTER SET utf8mb4;
    CREATE USER 'galtarel'@'127.0.0.1' IDENTIFIED BY 'galtarel'; GRANT ALL ON galtarel.* TO 'galtarel'@'127.0.0.1';" &&
  mariadb --no-defaults -uroot --socket="$WORK/db/sock" galtarel < "$ROOT/GaltaRel.DAL/GaltaRel.sql"
}

start_stubs() {
  dotnet "$ROOT/stubs/GaltaRel.Stubs/bin/Release/net10.0/GaltaRel.Stubs.dll" --urls "http://127.0.0.1:$STUB_PORT" \
    --RecaptchaSecret "$RECAPTCHA_SECRET" >"$WORK/stubs.log" 2>&1 &
  PIDS+=($!)
}

start_web() {
  mkdir -p "$WORK/nginx" "$SITE"/Content/{CustomerPhoto,CustomerDocuments,CustomerMOU,InvestorDocuments,InvestorMOU,SampleMOUFile}
  cat >"$WORK/nginx/nginx.conf" <<CONF
daemon off;
pid $WORK/nginx/nginx.pid;
error_log $WORK/nginx/error.log;
events {}
http {
  access_log $WORK/nginx/access.log;
  client_body_temp_path $WORK/nginx/body;
  fastcgi_temp_path $WORK/nginx/fastcgi;
  proxy_temp_path $WORK/nginx/proxy;
  uwsgi_temp_path $WORK/nginx/uwsgi;
  scgi_temp_path $WORK/nginx/scgi;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$WEB_PORT;
    root $SITE;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
  (cd "$SITE" && exec fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT >"$WORK/fastcgi.log" 2>&1) &
  PIDS+=($!)
  nginx -c "$WORK/nginx/nginx.conf" &
  PIDS+=($!)
  # The first request compiles the views.
  for i in $(seq 1 180); do curl -s -o /dev/null "http://127.0.0.1:$WEB_PORT/Admin/Account/LogOn" && break; sleep 1; done
}

stop_all() {
  for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null; done
  wait 2>/dev/null
  PIDS=()
}
