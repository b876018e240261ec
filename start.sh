#!/bin/bash
# Starts the site: builds it, makes each database from its SQL when it is missing, runs the site
# under fastcgi-mono-server4 behind nginx on 127.0.0.1 and prints the page's address.
# SITE (a copy of the site root to run instead of src/, already built) and PORT may be set.
set -e
cd "$(dirname "$0")"
site=$(realpath "${SITE:-src}")
port=${PORT:-8080}
fastcgi_port=$((port + 1))
run=$(realpath -m ".run/$port")
[ -n "$SITE" ] || dotnet build src/SubjectDirectory.csproj -nologo -v q
[ -f "$site/App_Data/SubjectDirectory.db" ] || sqlite3 "$site/App_Data/SubjectDirectory.db" < "$site/App_Data/SubjectDirectory.sql"
[ -f "$site/App_Data/External.db" ] || sqlite3 "$site/App_Data/External.db" < stubs/External.sql
mkdir -p "$run/temp"
sed -e "s|@PORT@|$port|; s|@FASTCGI_PORT@|$fastcgi_port|; s|@ROOT@|$site|; s|@RUN@|$run|g" nginx.conf > "$run/nginx.conf"
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fastcgi_port > "$run/fastcgi.log" 2>&1 &
trap 'kill $! 2>/dev/null' EXIT
echo "http://127.0.0.1:$port/Web/DisplaySubjectDetail.aspx?SubjectId=1"
nginx -p "$run" -c "$run/nginx.conf"
