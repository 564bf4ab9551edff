#!/bin/bash
# Builds every project, then runs the tests under Mono with a virtual display.
set -e
cd "$(dirname "$0")"
dotnet build TalviMex.slnx -nologo -v q
xvfb-run -a -s "-screen 0 1024x768x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/TalviMex.Tests.dll -parallel none
