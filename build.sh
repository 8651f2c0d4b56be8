#!/usr/bin/env bash
# Builds LE-Queue, BraviFen, the stand-ins and the tests into bin/, then runs the tests under Xvfb.
# ./build.sh          build and test
# ./build.sh --build  build only
set -euo pipefail
cd "$(dirname "$0")"
dotnet build BelsaRel.slnx -nologo -v q -m:1
gcc -shared -fPIC -O2 -o bin/libKernel32Events.so stubs/Kernel32/kernel32.c
[ "${1:-}" = "--build" ] && exit 0

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# the tests keep their registry (Mono: ~/.mono/registry) in a home of their own
export HOME=$(mktemp -d)
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/LEQueue.Tests.dll -noshadow "$@"
