#!/usr/bin/env bash
# Builds and starts the site with everything it needs on 127.0.0.1 (MariaDB with the schema and
# seed rows, the mail and reCAPTCHA stand-in, fastcgi-mono-server4 behind nginx); Ctrl-C stops all.
set -u
cd "$(dirname "$0")" || exit 2
source scripts/services.sh
trap stop_all EXIT
dotnet build GaltaRel.slnx -c Debug -nologo -v q || exit 1
dotnet build stubs/GaltaRel.Stubs/GaltaRel.Stubs.csproj -c Release -nologo -v q || exit 1
start_db || exit 1
start_stubs
start_web
echo "GaltaRel is running at http://127.0.0.1:$WEB_PORT/ (admin: http://127.0.0.1:$WEB_PORT/Admin/Account/LogOn)."
echo "Sent mails: http://127.0.0.1:$STUB_PORT/v3/smtp/emails (header api-key). Ctrl-C stops everything."
wait
