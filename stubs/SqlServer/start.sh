#!/usr/bin/env bash
# Stand-in for a SQL Server instance: starts a PostgreSQL cluster (data under /tmp) and the
# stand-in that speaks TDS on 127.0.0.1:$SQLSERVER_PORT and hands each statement to it.
# Works as root (PostgreSQL itself runs as the postgres user). Stop with: start.sh stop
set -euo pipefail
DIR="$(cd "$(dirname "$0")" && pwd)"
PORT="${SQLSERVER_PORT:-14330}"
USER_NAME="${SQLSERVER_USER:-sa}"
PASSWORD="${SQLSERVER_PASSWORD:-Erp#Local1}"
PGPORT="${PGPORT:-54329}"
PGDATA="${PGDATA:-/tmp/erp-sqlserver-pg}"
LOG="${SQLSERVER_LOG:-/tmp/erp-sqlserver.log}"
BIN="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)"

PIDFILE="/tmp/erp-sqlserver-$PORT.pid"

as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
stop_standin() { if [ -f "$PIDFILE" ]; then kill "$(cat "$PIDFILE")" 2>/dev/null || true; rm -f "$PIDFILE"; sleep 0.5; fi; }

if [ "${1:-}" = stop ]; then
  stop_standin
  as_pg "$BIN/pg_ctl" -D "$PGDATA" stop -m fast >/dev/null || true
  exit 0
fi
stop_standin

if [ ! -f "$PGDATA/PG_VERSION" ]; then
  mkdir -p "$PGDATA"; [ "$(id -u)" = 0 ] && chown postgres "$PGDATA"
  as_pg "$BIN/initdb" -D "$PGDATA" -U postgres --auth=trust -E UTF8 --locale=C.UTF-8 >/dev/null
fi
if ! as_pg "$BIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
  as_pg "$BIN/pg_ctl" -D "$PGDATA" -w -l "$PGDATA/server.log" \
    -o "-p $PGPORT -k /tmp -c listen_addresses=127.0.0.1 -c max_connections=200" start >/dev/null
fi

DLL="$DIR/bin/Debug/net10.0/SqlServer.dll"
dotnet build "$DIR/SqlServer.csproj" -v q -nologo >/dev/null
PATH="$BIN:$PATH" nohup dotnet "$DLL" --port "$PORT" --user "$USER_NAME" --password "$PASSWORD" \
  --pg "Host=127.0.0.1;Port=$PGPORT;Username=postgres" --database "${SQLSERVER_DATABASE:-MibeVio}" ${SQLSERVER_VERBOSE:+--verbose} >"$LOG" 2>&1 &
echo $! > "$PIDFILE"
for i in $(seq 1 100); do
  if grep -q listening "$LOG" 2>/dev/null; then
    echo "SQL Server stand-in on 127.0.0.1,$PORT"
    # The product's base schema goes into a new database, through the stand-in like any batch.
    SCHEMA="${SQLSERVER_SCHEMA:-$DIR/../../008_UpdateAutomatic/schema/Base.sql}"
    if [ -f "$SCHEMA" ] && command -v csharp >/dev/null; then
      CONN="Data Source=127.0.0.1,$PORT;Initial Catalog=${SQLSERVER_DATABASE:-MibeVio};User ID=$USER_NAME;Password=$PASSWORD" \
        FILE="$SCHEMA" CHECK=Configuracao csharp -r:System.Data "$DIR/apply.csx"
    fi
    exit 0
  fi
  kill -0 "$(cat "$PIDFILE")" 2>/dev/null || break
  sleep 0.2
done
echo "SQL Server stand-in did not start; see $LOG" >&2; cat "$LOG" >&2; exit 1
