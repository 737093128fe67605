#!/usr/bin/env bash
# Builds and starts the program. Starts the SQL Server stand-in (stubs/sqlserver.py) on port 1433
# with the database file data/TinhGiaThanhSP.db when nothing listens there yet, and stops it after.
set -e
cd "$(dirname "$0")"
dotnet build src/TinhGiaThanhSP.csproj -nologo -v q
if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
    mkdir -p data
    python3 stubs/sqlserver.py 1433 data/TinhGiaThanhSP.db & server=$!
    trap 'kill $server' EXIT
    for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.2; done
fi
mono src/bin/Debug/net48/TinhGiaThanhSP.exe
