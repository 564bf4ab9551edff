#!/bin/bash
# Builds every project, then runs the tests under Mono with a virtual display.
# Xvfb picks a free display itself (-displayfd), so runs beside other X servers do not collide.
set -e
cd "$(dirname "$0")"
dotnet build TalviMex.slnx -nologo -v q
display=$(mktemp)
Xvfb -displayfd 3 -screen 0 1024x768x24 -nolisten tcp 3>"$display" 2>/dev/null &
xvfb=$!
trap 'kill $xvfb 2>/dev/null; rm -f "$display"' EXIT
while [ ! -s "$display" ]; do kill -0 $xvfb || exit 1; sleep 0.1; done
DISPLAY=:$(head -1 "$display") mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/TalviMex.Tests.dll -parallel none
