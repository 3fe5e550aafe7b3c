#!/usr/bin/env bash
# "bash build.sh" builds everything; "bash build.sh test" also runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Teldetix.slnx -nologo -v q
if [ "${1:-}" = "test" ]; then
    packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
    export MONO_IOMAP=all
    xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll
fi
