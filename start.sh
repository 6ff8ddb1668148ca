#!/usr/bin/env bash
# Builds the site and starts it: MariaDB (database vegdbo), fastcgi-mono-server4 with the web
# root VMT/src, and nginx in front on 127.0.0.1:PORT. The run folder RUN_DIR keeps the
# database, its socket, the logs and the pid files; the schema is loaded when its database is new.
#   ./start.sh          start (PORT defaults to 8080, RUN_DIR to ./run)
#   ./start.sh stop     stop what the run folder started
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
run=$(mkdir -p "${RUN_DIR:-$top/run}" && cd "${RUN_DIR:-$top/run}" && pwd)
port=${PORT:-8080}
fcgi_port=$((port + 1))

stop() {
    for name in nginx fastcgi mariadb; do
        if [ -f "$run/$name.pid" ]; then
            kill "$(cat "$run/$name.pid")" 2>/dev/null || true
            rm -f "$run/$name.pid"
        fi
    done
}

if [ "${1:-}" = stop ]; then
    stop
    exit 0
fi
stop

dotnet build "$top/VMT/VMT.csproj" -nologo -v q

new=
if [ ! -d "$run/db" ]; then
    mariadb-install-db --user=root --datadir="$run/db" --auth-root-authentication-method=normal > "$run/mariadb-install.log" 2>&1
    new=1
fi
mariadbd --user=root --datadir="$run/db" --socket="$run/mysqld.sock" --skip-networking \
    --pid-file="$run/mariadb.pid" --log-error="$run/mariadb.log" &
for _ in $(seq 1 60); do
    mariadb --socket="$run/mysqld.sock" -u root -e "SELECT 1" > /dev/null 2>&1 && break
    sleep 0.5
done
if [ -n "$new" ]; then
    mariadb --socket="$run/mysqld.sock" -u root < "$top/VMT/vegdbo.sql"
fi

# The connection string names the socket "mysqld.sock" relative to the host's working directory.
(cd "$run" && MONO_IOMAP=all exec fastcgi-mono-server4 /applications=/:"$top/VMT/src/" \
    /socket=tcp:127.0.0.1:$fcgi_port > "$run/fastcgi.log" 2>&1) &
echo $! > "$run/fastcgi.pid"

mkdir -p "$run/nginx"
cat > "$run/nginx/nginx.conf" <<EOF
pid $run/nginx.pid;
error_log $run/nginx/error.log;
events {}
http {
    access_log $run/nginx/access.log;
    client_body_temp_path $run/nginx;
    fastcgi_temp_path $run/nginx;
    proxy_temp_path $run/nginx;
    uwsgi_temp_path $run/nginx;
    scgi_temp_path $run/nginx;
    server {
        listen 127.0.0.1:$port;
        root $top/VMT/src;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:$fcgi_port;
        }
    }
}
EOF
nginx -c "$run/nginx/nginx.conf"
echo "http://127.0.0.1:$port/"
