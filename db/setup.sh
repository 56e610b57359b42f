#!/usr/bin/env bash
# Makes the program's PostgreSQL database ready on this machine: installs PostgreSQL 15 where it is
# missing, starts it, creates the user and the database, and loads db/schema.sql into a new database.
# With --reset the database is dropped and made anew first (CI and the tests start from empty).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
DB_NAME=${DB_NAME:-v22}
DB_USER=${DB_USER:-v22}
DB_PASSWORD=${DB_PASSWORD:-v22}

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
cluster=$(pg_lsclusters -h | head -n 1)
if [ -z "$cluster" ]; then
  pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -n 1)" main >/dev/null
  cluster=$(pg_lsclusters -h | head -n 1)
fi
pg_ctlcluster $(echo "$cluster" | cut -d' ' -f1,2) start >/dev/null 2>&1 || true
for _ in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done

psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
if [ "${1:-}" = "--reset" ]; then
  psql_admin "-c 'DROP DATABASE IF EXISTS \"$DB_NAME\" WITH (FORCE)'"
fi
if [ -z "$(psql_admin "-c \"SELECT 1 FROM pg_roles WHERE rolname = '$DB_USER'\"")" ]; then
  psql_admin "-c \"CREATE ROLE \\\"$DB_USER\\\" LOGIN PASSWORD '$DB_PASSWORD'\""
fi
if [ -z "$(psql_admin "-c \"SELECT 1 FROM pg_database WHERE datname = '$DB_NAME'\"")" ]; then
  psql_admin "-c 'CREATE DATABASE \"$DB_NAME\" OWNER \"$DB_USER\"'"
  PGPASSWORD=$DB_PASSWORD psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U "$DB_USER" -d "$DB_NAME" -f "$here/schema.sql"
fi
