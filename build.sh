#!/usr/bin/env bash
# Builds every project of Client.sln into bin/ and runs the xunit tests under Mono and Xvfb.
# Prints one closing line "N passed, N failed, N skipped" and fails when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
export LANG=C.UTF-8
dotnet build Client.sln -nologo -v:q -clp:ErrorsOnly
# Stand-in for the user32 calls the client makes while painting (stubs/user32), found by Mono beside the programs.
gcc -shared -fPIC -O2 -o bin/libuser32.so stubs/user32/user32.c
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# The tests run on their own copy of bin/, so that what they write (logs, settings, dump metadata, the engine
# stand-in's files) stays out of the programs' folder.
rm -rf testbin && cp -r bin testbin
rm -f results.xml
status=0
# Mono now and then hangs or aborts unloading the tests' AppDomain after the last test, before the results are
# written: such a run is stopped and run again.
for attempt in 1 2 3; do
  status=0
  rm -f results.xml
  timeout 300 xvfb-run -a mono "$runner" testbin/Tests.dll -xml results.xml -parallel none -noshadow || status=$?
  [ $status -ne 124 ] && [ -f results.xml ] && break
  pkill -9 -f "xunit.console.exe testbin/Tests.dll" || true
  echo "The test run hung or aborted before writing its results; running it again."
done
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('results.xml').getroot().find('assembly')
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $status
