#!/bin/bash
# Builds and serves a copy of the example site on loopback ports of its own, runs the tests, then stops those servers.
cd "$(dirname "$0")/.."
site=$(mktemp -d)
cp -r example/. "$site"
./start.sh "$site" 8181 9191 > "$site/server.log" 2>&1 &
server=$!
trap 'kill $server; wait; rm -rf "$site"' EXIT
mcs -nologo -out:"$site/SiteTests.exe" -r:System.Net.Http tests/SiteTests.cs || exit 1
mono "$site/SiteTests.exe" http://127.0.0.1:8181/ || { tail -n 20 "$site/server.log"; exit 1; }
