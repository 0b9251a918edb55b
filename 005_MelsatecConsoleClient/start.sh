#!/usr/bin/env bash
# Starts the console client on the local PostgreSQL (run as root): starts the server, makes the
# role, the database, the Kisi schema and the SCOPE_IDENTITY() stand-in when they are missing,
# then builds the client and runs it under Mono.
set -e
cd "$(dirname "$0")"
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
if [ -z "$(su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'melsatec'\"")" ]; then
    su postgres -c "psql -qc \"CREATE ROLE melsatec LOGIN PASSWORD 'melsatec'\"" 2>/dev/null || true
    su postgres -c "createdb -E UTF8 -T template0 -O melsatec melsatec"
    PGPASSWORD=melsatec psql -q -h 127.0.0.1 -U melsatec -d melsatec -v ON_ERROR_STOP=1 -f Kisi.sql -f ../stubs/scope_identity.sql
fi
dotnet msbuild -nologo -v:q -restore MelsatecConsoleClient.csproj
mono bin/Debug/net48/MelsatecConsoleClient.exe
