#!/usr/bin/env bash
# Stand-in for SQL Server: installs Debian's MariaDB when missing, starts it on localhost, creates the
# codeschedule database and its user, and loads the schema. Running it twice is harmless.
set -e
here=$(cd "$(dirname "$0")/.." && pwd)
if ! command -v mariadbd >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update
    apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    (mariadbd-safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
    for i in $(seq 1 30); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb <<SQL
create database if not exists codeschedule;
create user if not exists 'codeschedule'@'localhost' identified by 'codeschedule';
create user if not exists 'codeschedule'@'127.0.0.1' identified by 'codeschedule';
grant all on codeschedule.* to 'codeschedule'@'localhost';
grant all on codeschedule.* to 'codeschedule'@'127.0.0.1';
SQL
mariadb codeschedule < "$here/BrireTor/sql/CodeSchedule.sql"
