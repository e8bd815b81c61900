#!/bin/bash
# Installs what is missing, builds, starts the service, loads the test data and runs the tests.
set -e
cd "$(dirname "$0")"
./start.sh
mysql < tests/dati.sql
dotnet test tests
