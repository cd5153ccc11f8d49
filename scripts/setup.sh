#!/usr/bin/env bash
# Installs what the program and its tests need, starts PostgreSQL and (re)creates database vthh
# from db/schema.sql. Safe to run twice.
set -euo pipefail
cd "$(dirname "$0")/.."
need=""
for p in mono-complete xvfb xauth postgresql; do
    dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$ver main" || pg_createcluster "$ver" main >/dev/null
pg_ctlcluster "$ver" main start 2>/dev/null || true
for i in $(seq 30); do pg_isready -q -h localhost && break; sleep 1; done
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""
su postgres -c "dropdb --if-exists vthh"
su postgres -c "createdb -E UTF8 -T template0 vthh"
su postgres -c "psql -q -v ON_ERROR_STOP=1 -d vthh" < db/schema.sql
