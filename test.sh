#!/usr/bin/env bash
# Builds Trend and runs its tests against MariaDB, which stands in for MySQL here: installs the
# server if it is missing, starts it, lets root log in over TCP with no password, loads
# src/Database/trendDB.sql afresh, then runs dotnet test.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get install -y mariadb-server || { apt-get update && apt-get install -y mariadb-server; }
fi
service mariadb start
mariadb -uroot -e "ALTER USER root@localhost IDENTIFIED BY '';"
mariadb -uroot --default-character-set=utf8mb4 < src/Database/trendDB.sql

dotnet test
