#!/bin/bash
# Builds the site, loads the database afresh and serves the page on http://127.0.0.1:8080 (run as root).
set -e
cd "$(dirname "$0")"
SRC="$PWD/src"
which fastcgi-mono-server4 mcs nginx pg_ctlcluster >/dev/null || {
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light postgresql
}
dotnet build src

pg_ctlcluster 15 main start 2>/dev/null || true
su postgres -c "psql -q" <<'SQL'
DROP DATABASE IF EXISTS mf WITH (FORCE);
DROP ROLE IF EXISTS mf;
CREATE ROLE mf LOGIN PASSWORD 'mf';
CREATE DATABASE mf OWNER mf;
SQL
PGPASSWORD=mf psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U mf mf -f db/schema.sql

while pkill -f fastcgi-mono-server4; do sleep 1; done
nohup fastcgi-mono-server4 /applications=/:"$SRC" /socket=tcp:127.0.0.1:9000 >/tmp/fastcgi-mono.log 2>&1 &
cat >/etc/nginx/conf.d/mf.conf <<CONF
server {
    listen 127.0.0.1:8080;
    root $SRC;
    location / {
        fastcgi_pass 127.0.0.1:9000;
        include /etc/nginx/fastcgi_params;
        fastcgi_param PATH_INFO "";
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
}
CONF
nginx -s reload 2>/dev/null || nginx

SITE=http://127.0.0.1:8080
curl -sf -o /dev/null --retry 120 --retry-delay 1 --retry-connrefused "$SITE/SignIn.axd"
echo "Client: $SITE/SignIn.axd?UserId=C001&GroupId=GRP1&XPlazaGroupId=XP1&Admin=N"
echo "Admin:  $SITE/SignIn.axd?UserId=ADMIN1&GroupId=GRP1&XPlazaGroupId=XP1&Admin=Y"
