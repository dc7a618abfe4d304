#!/bin/bash
# Builds everything into out/ and runs the tests; the last line is "N passed, N failed".
set -eo pipefail
cd "$(dirname "$0")"
dotnet build Melviren.SceneGraphChart.slnx -nologo -v q -clp:NoSummary
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
# Mono's notices about the ComImport constructors of the interop assembly are left out.
(cd out && mono "$runner" Melviren.SceneGraphChart.Tests.dll -parallel none -noshadow -noappdomain -nocolor 2>&1) \
  | grep -vE 'cant resolve internal call|out of sync|update one from git|the other too|report this as a bug|broken mono install|other errors or faults|fix your mono install|^$' \
  | tee out/test.log || true
total=$(grep -oE 'Total: [0-9]+' out/test.log | tail -1 | grep -oE '[0-9]+')
failed=$(( $(grep -oE 'Failed: [0-9]+' out/test.log | tail -1 | grep -oE '[0-9]+' || echo 1) + $(grep -oE 'Errors: [0-9]+' out/test.log | tail -1 | grep -oE '[0-9]+' || echo 0) ))
echo "$((${total:-0} - ${failed:-0})) passed, ${failed:-0} failed"
[ -n "$total" ] && [ "${failed:-1}" = 0 ]
