#!/usr/bin/env bash
# Starts the development database that the form defaults to: a local PostgreSQL cluster on
# port 51510 with role and database "OS" and the schema of src/os/OS.sql. Run as root, after
# installing Debian's postgresql; running it again leaves what is there and starts it.
set -e
cd "$(dirname "$0")"
ver=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | grep -q "^$ver os " || pg_createcluster "$ver" os -p 51510 -- --auth=trust
pg_ctlcluster "$ver" os start 2>/dev/null || pg_ctlcluster "$ver" os status >/dev/null
sql() { runuser -u postgres -- psql -q -p 51510 -v ON_ERROR_STOP=1 "$@"; }
[ -n "$(sql -d postgres -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'OS'")" ] || sql -d postgres -c 'CREATE ROLE "OS" LOGIN'
[ -n "$(sql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'OS'")" ] || sql -d postgres -c 'CREATE DATABASE "OS" OWNER "OS"'
sql -U OS -d OS -f - < src/os/OS.sql
