#!/usr/bin/env bash
# Starts the item-master screen: installs what is missing, starts PostgreSQL, sets up the role, the
# database PARTDB and its schema, builds, and serves src/ with fastcgi-mono-server4 behind nginx on
# 127.0.0.1. "bash start.sh test" sets up the database PARTTEST instead and runs the tests.
set -e
cd "$(dirname "$0")"
export PGHOST=127.0.0.1 PGPORT=${PGPORT:-5432} PGUSER=${PGUSER:-partuser} PGPASSWORD=${PGPASSWORD:-partpass}
export PGOPTIONS="-c client_min_messages=warning" MONO_ENV_OPTIONS=--debug
PACKAGES="mono-complete mono-fastcgi-server4 nginx-light postgresql"
dpkg -s $PACKAGES >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES; }
pg_lsclusters -h | grep -q online || pg_ctlcluster "$(pg_lsclusters -h | awk 'NR==1{print $1}')" main start
admin() { runuser -u postgres -- psql -h /var/run/postgresql -p "$PGPORT" -U postgres -tAq -c "$1"; }
[ -n "$(admin "SELECT 1 FROM pg_roles WHERE rolname = '$PGUSER'")" ] || admin "CREATE ROLE $PGUSER LOGIN PASSWORD '$PGPASSWORD'"
DB=PARTDB; [ "$1" = test ] && DB=PARTTEST
[ -n "$(admin "SELECT 1 FROM pg_database WHERE datname = '$DB'")" ] || admin "CREATE DATABASE \"$DB\" OWNER $PGUSER"
psql -d "$DB" -q -v ON_ERROR_STOP=1 -f stubs/schema.sql -f src/schema.sql
if [ "$1" = test ]; then exec dotnet test UID02513A.slnx; fi

dotnet build src/UID02513A.csproj -nologo -v q
mkdir -p run
[ -f run/nginx.pid ] && nginx -p "$PWD" -c nginx.conf -s stop 2>/dev/null || true
[ -f run/fastcgi.pid ] && kill "$(cat run/fastcgi.pid)" 2>/dev/null || true
sleep 1
nohup fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 /applications=/:"$PWD/src" > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
nginx -p "$PWD" -c nginx.conf
echo "http://127.0.0.1:8080/UID02513A.aspx?DbName=PARTDB&ZZLOGON_ID=ADMIN"
