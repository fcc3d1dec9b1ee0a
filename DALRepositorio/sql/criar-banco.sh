#!/usr/bin/env bash
# Starts PostgreSQL 15, creates the role and database that App.config's ConexaoBanco names and
# loads ixlanor.sql. Runs again without harm.
set -euo pipefail
cd "$(dirname "$0")"
pg_ctlcluster 15 main start &>/dev/null || pg_ctlcluster 15 main status >/dev/null
until pg_isready -q -h localhost; do sleep 1; done
banco() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }
[ "$(banco "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'raldenor'\"")" = 1 ] ||
    banco "-c \"CREATE ROLE raldenor LOGIN PASSWORD 'raldenor'\""
[ "$(banco "-c \"SELECT 1 FROM pg_database WHERE datname = 'raldenor'\"")" = 1 ] ||
    banco "-c \"CREATE DATABASE raldenor OWNER raldenor\""
PGPASSWORD=raldenor PGOPTIONS="-c client_min_messages=warning" psql -v ON_ERROR_STOP=1 -q -h localhost -U raldenor -d raldenor -f ixlanor.sql
