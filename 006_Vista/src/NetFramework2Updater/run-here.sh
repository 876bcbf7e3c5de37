#!/bin/sh
# Runs NetFramework2Updater here under mono on folders of this machine. Its paths are Windows paths
# (c:\...); under mono they name entries of the working folder, so the run folder holds:
#   c:\windows\microsoft.net\framework\v2.0.50727   the framework is present (the install is skipped)
#   c:\/Applications/panel.ini                      a file of the "C: drive" that ReplacementFiles.zip replaces
# and the program's folder (bin/) holds ReplacementFiles.zip and an update "Version 1.0.1.zip", which is
# copied to c:\applications\newupdate. The LCD is the inpout32 stand-in of stubs/Native. The program
# writes its flags to HKEY_CURRENT_USER, which mono keeps under $HOME/.mono/registry; the run gets
# HOME set to the run folder, so its flags stay there and do not change the next run.
# Usage: sh 006_Vista/src/NetFramework2Updater/run-here.sh [run folder]   (build first: dotnet build All.sln)
set -e
here=$(cd "$(dirname "$0")" && pwd)
run=${1:-/tmp/netframework2updater-run}
rm -rf "$run" && mkdir -p "$run/bin" "$run/pkg/Applications" "$run/c:\\/Applications" "$run/c:\\windows\\microsoft.net\\framework\\v2.0.50727"
cp -r "$here"/bin/Debug/net48/* "$run/bin/"
echo "old panel settings" > "$run/c:\\/Applications/panel.ini"
echo "new panel settings" > "$run/pkg/Applications/panel.ini"
(cd "$run/pkg" && zip -qrD "$run/bin/ReplacementFiles.zip" Applications && zip -qrD "$run/bin/Version 1.0.1.zip" Applications)
cd "$run" && HOME="$run" mono bin/NetFramework2Updater.exe
echo "panel.ini now: $(cat "$run/c:\\/Applications/panel.ini")"
ls "$run/c:\\applications\\newupdate"
