#!/usr/bin/env bash
# Builds the program, the stand-ins in stubs/ and the tests into bin/, then runs the tests
# under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
bash stubs/native/build.sh bin
for p in src/MyVoiceConfTest.csproj stubs/DocumentationViewer/DocumentationViewer.csproj; do
    [ -f "$p" ] && dotnet build "$p" -nologo -v q -clp:ErrorsOnly
done
if [ -f tests/MyVoiceConfTest.Tests.csproj ]; then
    dotnet build tests/MyVoiceConfTest.Tests.csproj -nologo -v q -clp:ErrorsOnly
    runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/MyVoiceConfTest.Tests.dll -noshadow -parallel none | tee bin/tests.log
    # The runner's summary as a plain "N passed, N failed" line.
    sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/echo "$((\1-\2-\3-\4)) passed, $((\2+\3)) failed"/p' bin/tests.log | sh
fi
