#!/bin/bash
# Builds every project of the solution and runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build Parts.slnx -v q -nologo
export MONO_IOMAP=all
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -parallel none
