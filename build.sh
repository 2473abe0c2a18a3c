#!/bin/bash
# Builds every project of the solution and runs the tests under Mono and Xvfb.
set -e -o pipefail
cd "$(dirname "$0")"
dotnet build Parts.slnx -v q -nologo
export MONO_IOMAP=all
log=$(mktemp)
status=0
# The tests get a home of their own: Mono's file dialogs start in the last folder kept in ~/.mono, which an
# earlier run may have deleted, and else in ~/Desktop.
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
home=$(mktemp -d)
mkdir "$home/Desktop"
HOME="$home" xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none 2>&1 | tee "$log" || status=$?
rm -rf "$home"
# The runner's summary as the plain closing line "N passed, N failed".
summary=$(grep -E "Tests *Total: [0-9]+" "$log" | tail -1)
rm -f "$log"
if [ -n "$summary" ]; then
  total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  echo "Tests: $((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
fi
exit $status
