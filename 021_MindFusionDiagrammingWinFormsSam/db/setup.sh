#!/bin/bash
# Creates part 021's database (genealogy), the tests' database (genealogy_test) and their user on this
# machine; MariaDB must be running. Safe to run again.
set -e
cd "$(dirname "$0")"
for db in genealogy genealogy_test; do
  mysql -uroot <<SQL
CREATE DATABASE IF NOT EXISTS $db;
CREATE USER IF NOT EXISTS 'genealogy'@'localhost' IDENTIFIED BY 'genealogy';
GRANT ALL PRIVILEGES ON $db.* TO 'genealogy'@'localhost';
SQL
  mysql -uroot $db < schema.sql
done
