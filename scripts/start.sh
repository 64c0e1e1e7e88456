#!/usr/bin/env bash
# The start command: installs what is missing, builds, creates the demo database (run/erp-demo.db) when it is
# missing, starts the store API stand-in and runs the service in the foreground under mono-service, which stands
# in for Windows' Service Control Manager (Ctrl-C runs OnStop). The log is run/EcommerceTray.log.
# With "depurar" it runs one sync in the console instead, with "pedidos" it imports the store's orders.
set -euo pipefail
source "$(dirname "$0")/setup.sh"
cd "$root/run"
if [ ! -f erp-demo.db ]; then
  cat "$root/src/Database/schema.sql" "$root/stubs/erp-demo.sql" | sqlite3 erp-demo.db
fi
exe="$root/src/bin/Debug/net48/EcommerceTray.exe"
if [ $# -gt 0 ]; then
  mono "$exe" "$1"
else
  mono-service --debug -l:"$root/run/EcommerceTray.lock" "$exe"
fi
