#!/usr/bin/env bash
# Installs what CodeSchedule needs on Debian: Mono (to run the .NET Framework programs and tests), Xvfb and the database.
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-runtime mono-devel libmono-system-windows-forms4.0-cil libmono-system-data-linq4.0-cil \
    libmono-system-web4.0-cil xvfb xauth python3
# the database: MariaDB stands in for SQL Server
bash "$(dirname "$0")/stubs/mariadb.sh"
