#!/usr/bin/env bash
# "bash build.sh" builds everything; "bash build.sh test" also runs the tests under Mono and Xvfb,
# with the web service stand-in started on 127.0.0.1 for them.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Teldetix.slnx -nologo -v q
if [ "${1:-}" = "test" ]; then
    packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
    export MONO_IOMAP=all
    export WEBSERVICE_URL=http://127.0.0.1:8731/
    export WEBSERVICE_STORAGE=$(mktemp -d)
    mono stubs/WebService/bin/Debug/net48/WebService.exe 8731 "$WEBSERVICE_STORAGE" &
    server=$!
    trap 'kill $server 2>/dev/null; rm -rf "$WEBSERVICE_STORAGE"' EXIT
    for _ in $(seq 50); do (echo > /dev/tcp/127.0.0.1/8731) 2>/dev/null && break; sleep 0.2; done
    xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll
fi
