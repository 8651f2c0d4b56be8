#!/usr/bin/env bash
# Builds LE-Queue, BraviFen, the stand-ins and the tests into bin/, then runs the tests under Xvfb
# with a BelsaRel service stand-in of their own on 127.0.0.1:8766.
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
# its own service stand-in for the tests, keeping the letters sent in the temporary home;
# the demo user's balance starts anew from the stand-in's users file
cp stubs/BelsaRelService/users.xml bin/users.xml
export BELSAREL_LETTERS="$HOME/letters"
mono bin/BelsaRelService.exe http://127.0.0.1:8766/BelsaRel/ "$BELSAREL_LETTERS" > "$HOME/service.log" &
service=$!
trap 'kill $service' EXIT
for i in $(seq 100); do grep -q listening "$HOME/service.log" && break; sleep 0.2; done
# each program's tests in a process of their own (each has its UI thread answering the dialogs)
status=0
for tests in LEQueue BraviFen; do
    xvfb-run -a -s "-screen 0 1400x1000x24" mono "$runner" bin/$tests.Tests.dll -noshadow -noappdomain "$@" || status=1
done
exit $status
