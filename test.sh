#!/usr/bin/env bash
# The one test command (run as root): installs Mono and MariaDB from Debian when missing, starts MariaDB on
# 127.0.0.1:3306 when it is not running, re-creates database storeman from db/, starts the stand-in web services,
# runs `dotnet test StoreMan.sln` (net48 tests under Mono), stops what it started and exits with the test result.
set -u
cd "$(dirname "$0")" || exit 1
export DEBIAN_FRONTEND=noninteractive
export MONO_IOMAP=all   # Mono: paths written with backslashes, as the program has them, stay as they are

tmp=$(mktemp -d)
db_owned= db_pid= stub_pid=
cleanup() {
    if [ -n "$stub_pid" ]; then kill "$stub_pid" 2>/dev/null; wait "$stub_pid" 2>/dev/null; fi
    if [ -n "$db_owned" ]; then
        mariadb-admin shutdown 2>/dev/null || { [ -n "$db_pid" ] && kill "$db_pid" 2>/dev/null; }
        [ -n "$db_pid" ] && wait "$db_pid" 2>/dev/null
    fi
    rm -rf "$tmp"
}
trap cleanup EXIT
db_up() { mariadb-admin --protocol=tcp -h127.0.0.1 -P3306 ping >/dev/null 2>&1; }

# --- Mono and MariaDB from Debian ---
db_up || db_owned=1
if ! dpkg -s mono-complete mariadb-server >/dev/null 2>&1; then
    echo "== apt-get install mono-complete mariadb-server"
    apt-get update -q && apt-get install -y -q mono-complete mariadb-server </dev/null || exit 1
fi

# --- MariaDB on 127.0.0.1:3306 (no systemd: started here, stopped on exit) ---
if ! db_up; then
    echo "== starting MariaDB"
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >"$tmp/install-db.log" 2>&1
    /usr/sbin/mariadbd --user=mysql --bind-address=127.0.0.1 --port=3306 >"$tmp/mariadb.log" 2>&1 </dev/null &
    db_pid=$!
    for _ in $(seq 120); do db_up && break; kill -0 "$db_pid" 2>/dev/null || break; sleep 0.5; done
    db_up || { echo "MariaDB did not start:"; cat "$tmp/mariadb.log"; exit 1; }
fi

# --- database storeman, user storeman/storeman, db/schema.sql then db/seed.sql ---
echo "== creating database storeman"
mariadb <<'SQL' || exit 1
DROP DATABASE IF EXISTS storeman;
CREATE DATABASE storeman CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'storeman'@'127.0.0.1' IDENTIFIED BY 'storeman';
CREATE USER IF NOT EXISTS 'storeman'@'localhost' IDENTIFIED BY 'storeman';
GRANT ALL PRIVILEGES ON storeman.* TO 'storeman'@'127.0.0.1';
GRANT ALL PRIVILEGES ON storeman.* TO 'storeman'@'localhost';
SQL
for f in db/schema.sql db/seed.sql; do
    mariadb --default-character-set=utf8mb4 storeman <"$f" || { echo "loading $f failed"; exit 1; }
done

# --- stand-in web services: stubs/StoreServices on 127.0.0.1:5080, started before the tests, stopped after ---
if [ -d stubs/StoreServices ]; then
    echo "== starting stubs/StoreServices"
    dotnet build stubs/StoreServices -o "$tmp/stub" -v q -nologo || exit 1
    proj=$(basename stubs/StoreServices/*.csproj .csproj)
    (cd stubs/StoreServices && exec dotnet "$tmp/stub/$proj.dll") >"$tmp/stub.log" 2>&1 </dev/null &
    stub_pid=$!
    for _ in $(seq 120); do
        (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null && break
        kill -0 "$stub_pid" 2>/dev/null || break; sleep 0.5
    done
    (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null || { echo "StoreServices did not start:"; cat "$tmp/stub.log"; exit 1; }
fi

# --- the tests ---
echo "== dotnet test StoreMan.sln"
dotnet test StoreMan.sln
rc=$?
[ -n "$stub_pid" ] && [ "$rc" -ne 0 ] && { echo "== StoreServices log"; cat "$tmp/stub.log"; }
exit $rc
