#!/bin/bash
# Builds the module and serves the example site on 127.0.0.1 (nginx-light in front of mono-fastcgi-server4) until stopped.
# Usage: ./start.sh [SITE_FOLDER] [HTTP_PORT] [FASTCGI_PORT]
set -e
cd "$(dirname "$0")"
site=$(realpath "${1:-example}") port=${2:-8080} fastcgi=${3:-9000}
module=src/MeterReading/module/Welririx.MeterManagement.Water
dotnet build -c Release -nologo -v q $module -o build
mkdir -p "$site/bin" "$site/Welririx.MeterManagement.Water"
cp build/*.dll "$site/bin/"
cp $module/*.ascx "$site/Welririx.MeterManagement.Water/"
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run;
	server {
		listen 127.0.0.1:$port;
		root $site;
		location / {
			index Default.aspx;
			include /etc/nginx/fastcgi_params;
			fastcgi_index Default.aspx;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$fastcgi;
		}
	}
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fastcgi &
nginx -p "$run" -c "$run/nginx.conf" &
echo "Serving http://127.0.0.1:$port/"
wait
