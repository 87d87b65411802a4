#!/bin/bash
# Installs what is missing, starts PostgreSQL, the mail server and the site, and serves it on http://localhost:8080/.
set -e
cd "$(dirname "$0")"
SITE=$PWD/src/ASP-cs
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light libgdiplus postgresql unixodbc odbc-postgresql python3-aiosmtpd tesseract-ocr"
dpkg -s $PACKAGES >/dev/null 2>&1 || { apt-get update -qq; DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $PACKAGES >/dev/null; }
pg_isready -qh localhost || { rm -f /run/postgresql/.s.PGSQL.5432*; pg_ctlcluster 15 main start; }
runuser -u postgres -- psql -qc "CREATE ROLE webadmin LOGIN PASSWORD 'webadmin'" 2>/dev/null || true
runuser -u postgres -- createdb -O webadmin webadmin 2>/dev/null || true
PGPASSWORD=webadmin PGOPTIONS='-c client_min_messages=warning' psql -qh localhost -U webadmin webadmin -f "$SITE/App_Data/Users.sql"
pgrep -f aiosmtpd >/dev/null || setsid -f /usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 >>/tmp/webadmin-mail.log 2>&1
pgrep -f fastcgi-mono-server4 >/dev/null || setsid -f fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 >/tmp/webadmin-site.log 2>&1
echo "events {} http { server { listen 8080; root $SITE; location / { include /etc/nginx/fastcgi.conf; fastcgi_pass 127.0.0.1:9000; } } }" >/tmp/webadmin-nginx.conf
pgrep -f webadmin-nginx.conf >/dev/null || nginx -c /tmp/webadmin-nginx.conf 2>>/tmp/webadmin-nginx.log
URL=http://localhost:8080/EndUser/frmResendActivation.aspx
for i in $(seq 60); do curl -sf -o /dev/null $URL && break; sleep 2; done
echo "The site is up: $URL (mail: /tmp/webadmin-mail.log)"
