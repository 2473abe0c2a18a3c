#!/bin/bash
# Creates part 021's database and user on this machine (MariaDB must be running); safe to run again.
set -e
cd "$(dirname "$0")"
mysql -uroot <<SQL
CREATE DATABASE IF NOT EXISTS genealogy;
CREATE USER IF NOT EXISTS 'genealogy'@'localhost' IDENTIFIED BY 'genealogy';
GRANT ALL PRIVILEGES ON genealogy.* TO 'genealogy'@'localhost';
FLUSH PRIVILEGES;
SQL
mysql -uroot genealogy < schema.sql
