#!/usr/bin/env bash
# Starts FOAS: builds it if needed, makes the database from App_Data's SQL when it is missing,
# and serves the web root with fastcgi-mono-server4 behind nginx, both on 127.0.0.1 only.
#   ./start.sh                  serve FOAS on port $FOAS_PORT (default 8080) until stopped
#   ./start.sh makedb FILE      only make the database FILE from App_Data's SQL
# FOAS_WEBROOT serves another copy of the web root (the tests use their own).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
web=$(cd "${FOAS_WEBROOT:-$here/FOAS}" && pwd)
port=${FOAS_PORT:-8080}

makedb() { # $1 = database file
  local db=$1
  sqlite3 "$db" < "$web/App_Data/schema.sql"
  sqlite3 "$db" < "$web/App_Data/seed.sql"
  # Access stores Yes/No as -1/0 whatever true value is written, and refuses text that is no date in
  # a date column: triggers for each table keep it so.
  local triggers
  triggers=$(sqlite3 "$db" "SELECT 'CREATE TRIGGER \"' || m.name || '_yesno_' || e.ev || '\" AFTER ' || e.ev || ' ON \"' || m.name
    || '\" BEGIN UPDATE \"' || m.name || '\" SET ' || group_concat('\"' || p.name || '\" = CASE WHEN \"' || p.name
    || '\" IS NULL OR \"' || p.name || '\" IN (0, ''0'', ''False'', ''false'') THEN 0 ELSE -1 END', ', ')
    || ' WHERE rowid = NEW.rowid; END;'
    FROM sqlite_master m, pragma_table_info(m.name) p, (SELECT 'INSERT' AS ev UNION SELECT 'UPDATE') e
    WHERE m.type = 'table' AND upper(p.type) = 'BIT' GROUP BY m.name, e.ev;
    SELECT 'CREATE TRIGGER \"' || m.name || '_date_' || e.ev || '\" BEFORE ' || e.ev || ' ON \"' || m.name
    || '\" BEGIN SELECT RAISE(ABORT, ''Data type mismatch in criteria expression.'') WHERE '
    || group_concat('datetime(NEW.\"' || p.name || '\") IS NULL AND NEW.\"' || p.name || '\" IS NOT NULL', ' OR ') || '; END;'
    FROM sqlite_master m, pragma_table_info(m.name) p, (SELECT 'INSERT' AS ev UNION SELECT 'UPDATE') e
    WHERE m.type = 'table' AND upper(p.type) = 'DATETIME' GROUP BY m.name, e.ev;")
  sqlite3 "$db" "$triggers"
}

if [ "${1:-}" = makedb ]; then makedb "$2"; exit 0; fi

[ -f "$web/bin/FOAS.dll" ] || dotnet build "$here/FOAS.sln" -nologo -v q
source=$(sed -n 's/.*key="DataSource" value="\([^"]*\)".*/\1/p' "$web/web.config")
case "$source" in /*) db=$source ;; *) db=$web/$source ;; esac
[ -f "$db" ] || makedb "$db"

run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
cat > "$run/nginx.conf" <<CONF
daemon off;
$([ "$(id -u)" = 0 ] && echo "user root;")
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$port;
    root $web;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$run/fcgi.sock;
    }
  }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 --applications=/:"$web" --socket=unix:"$run/fcgi.sock" > "$run/fastcgi.log" 2>&1 &
nginx -c "$run/nginx.conf" &
echo "FOAS is at http://127.0.0.1:$port/Login.aspx"
wait
