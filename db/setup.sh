#!/usr/bin/env bash
# Starts the machine's PostgreSQL 15 and (re)creates the mideno role and database from schema.sql.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null || [ ! -d /usr/lib/postgresql/15 ]; then
    apt-get update -qq && apt-get install -y -qq postgresql-15 >/dev/null
fi
[ -d /etc/postgresql/15/main ] || pg_createcluster 15 main
pg_ctlcluster 15 main start &>/dev/null || pg_ctlcluster 15 main status >/dev/null
psql="runuser -u postgres -- env PGOPTIONS=--client-min-messages=warning psql -q -v ON_ERROR_STOP=1"
$psql -c "DROP DATABASE IF EXISTS mideno WITH (FORCE)" -c "DROP ROLE IF EXISTS mideno" \
      -c "CREATE ROLE mideno LOGIN PASSWORD 'mideno'" -c "CREATE DATABASE mideno OWNER mideno"
PGPASSWORD=mideno psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U mideno -d mideno -f schema.sql
