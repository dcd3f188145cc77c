#!/usr/bin/env bash
# Prepares the local PostgreSQL for the library: installs Debian's postgresql if absent, starts the
# cluster, sets the postgres password of the default CG_CONNECTION, creates the database cg and loads sql/ls.sql.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
read -r ver name _ < <(pg_lsclusters -h | head -n 1)
if ! pg_lsclusters -h | head -n 1 | grep -q online; then
  pg_ctlcluster "$ver" "$name" start
fi
as_pg() { if [ "$(id -un)" = postgres ]; then "$@"; else su postgres -c "$(printf '%q ' "$@")"; fi; }
as_pg psql -q -c "alter user postgres password 'postgres'"
if [ -z "$(as_pg psql -tAc "select 1 from pg_database where datname='cg'")" ]; then
  as_pg psql -q -c "create database cg"
fi
PGOPTIONS="-c client_min_messages=warning" PGPASSWORD=postgres psql -q -h localhost -U postgres -d cg -v ON_ERROR_STOP=1 -f sql/ls.sql
