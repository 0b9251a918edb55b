#!/usr/bin/env bash
# Serves the site on http://127.0.0.1:PORT/ (PORT defaults to 8080, FastCGI takes PORT + 1): builds
# it, makes the membership database when it is missing, then runs fastcgi-mono-server4 behind
# nginx until it is stopped.
set -e
cd "$(dirname "$0")"
port=${1:-8080}
dotnet msbuild -nologo -v:q -restore CascadeDropDown.Web.csproj
mkdir -p src/App_Data
[ -f src/App_Data/aspnetdb.sqlite ] || sqlite3 src/App_Data/aspnetdb.sqlite < membership.sql
run=$(mktemp -d)
mkdir "$run/tmp"
sed -e "s|@PORT@|$port|; s|@FASTCGI@|$((port + 1))|; s|@ROOT@|$PWD/src|" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 --applications=/:src --socket=tcp:127.0.0.1:$((port + 1)) &
fastcgi=$!
nginx -p "$run" -c nginx.conf -g 'daemon off;' &
server=$!
trap 'kill $fastcgi $server 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit' INT TERM
echo "Serving http://127.0.0.1:$port/"
wait
