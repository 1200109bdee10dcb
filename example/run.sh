#!/usr/bin/env bash
# Builds, starts the config server stand-in on 127.0.0.1:8787, and runs the example against it.
#   example/run.sh [ADS_OFF_VERSION]    ads off for that version; none: ads on for every version
set -e
cd "$(dirname "$0")/.."
dotnet build FancyMob.slnx -v q --nologo > /dev/null
dotnet stubs/ConfigServer/bin/Debug/net10.0/ConfigServer.dll 8787 "${UNITY_APP_IDENTIFIER:-com.fancy.game}" "$@" &
trap 'kill $!' EXIT
sleep 1
UNITY_HOSTS="www.config-server.example=http://127.0.0.1:8787" dotnet example/bin/Debug/net10.0/Example.dll
