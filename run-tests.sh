#!/usr/bin/env bash
# Builds everything and runs all tests: starts MariaDB (schema loaded), the stand-in and the site on
# 127.0.0.1, runs the xunit tests under Mono, and stops what it started.
set -u
cd "$(dirname "$0")" || exit 2
source scripts/services.sh
trap stop_all EXIT
dotnet build GaltaRel.slnx -c Debug -nologo -v q || exit 1
dotnet build stubs/GaltaRel.Stubs/GaltaRel.Stubs.csproj -c Release -nologo -v q || exit 1
start_db || exit 1
start_stubs
start_web
dotnet test GaltaRelTests/GaltaRel.Tests.csproj --no-build -nologo 2>&1 | tee "$WORK/test.log"
rc=${PIPESTATUS[0]}
# Plain closing line: "N passed, N failed".
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$WORK/test.log" | tail -n 1
exit "$rc"
