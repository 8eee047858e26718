#!/usr/bin/env bash
# Developer shortcut: runs the tests against services that are already running
# (database on 127.0.0.1:3316 with the schema loaded; for the web tests, the site and stand-in).
# Usage: scripts/dev-test.sh [xunit filter, e.g. FullyQualifiedName~CustomerDataTests]
cd "$(dirname "$0")/.." || exit 2
export MONO_IOMAP=all
exec dotnet test GaltaRelTests/GaltaRel.Tests.csproj ${1:+--filter "$1"}
