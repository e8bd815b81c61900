#!/bin/bash
# Installs what is missing, builds and starts the service at http://localhost:8080/Service1.asmx
# (MariaDB on 3306, fastcgi-mono-server4 on 127.0.0.1:9000 behind nginx).
set -e
cd "$(dirname "$0")"
ROOT="$PWD"
mancanti=""
for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server; do
  dpkg -s $p >/dev/null 2>&1 || mancanti="$mancanti $p"
done
if [ -n "$mancanti" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $mancanti
fi
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -e "CREATE USER IF NOT EXISTS 'db_user'@'localhost' IDENTIFIED BY 'CHANGE_ME'; GRANT ALL ON *.* TO 'db_user'@'localhost';"
mysql -e "USE npuntocassa" 2>/dev/null || mysql < db/npuntocassa.sql
dotnet build src -nologo -v q
# The server runs in run/ (ignored by git): the files that the service writes by name land there.
mkdir -p run
pkill -f fastcgi-mono-server4 || true
pkill -f "nginx: master process nginx -c .*/run/nginx.conf" || true
sleep 1
cat > run/nginx.conf <<CONF
pid $ROOT/run/nginx.pid;
error_log $ROOT/run/nginx_error.log;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:8080;
    root $ROOT/src;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
(cd run && exec setsid fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000) > run/fastcgi.log 2>&1 < /dev/null &
sleep 1
nginx -c "$ROOT/run/nginx.conf" > run/nginx.out 2>&1 < /dev/null
for i in $(seq 1 60); do
  curl -sf http://localhost:8080/Service1.asmx?WSDL >/dev/null && { echo "started: http://localhost:8080/Service1.asmx"; exit 0; }
  sleep 2
done
echo "the service did not answer"; exit 1
