#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono against a new database in the
# SQL Server stand-in (port 14330, as tests/App.config says), with Xvfb when there is no display.
set -e
cd "$(dirname "$0")/.."
started=()
db=$(mktemp -u /tmp/TinhGiaThanhSP-test-XXXXXX.db)
trap 'kill "${started[@]}" 2>/dev/null; rm -f "$db"' EXIT
if [ -z "$DISPLAY" ]; then
    Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 & started+=($!)
    export DISPLAY=:97
fi
python3 stubs/sqlserver.py 14330 "$db" & started+=($!)
dotnet build tests/TinhGiaThanhSP.Tests.csproj -nologo -v q
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null && break; sleep 0.2; done
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/TinhGiaThanhSP.Tests.dll -noshadow
