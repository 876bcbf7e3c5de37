#!/bin/sh
# Runs X20FrameworkUpdater here under mono on folders of this machine. Its framework check and
# replacement targets are Windows paths (c:\...); under mono they name entries of the working folder:
#   c:\windows\microsoft.net\framework\v4.0.30319   when present, the framework is installed
#   c:\/Applications/panel.ini                      a file of the "C: drive" named in ReplacementFiles.zip
# The program's folder (bin/) holds ReplacementFiles.zip and an update "Version 1.0.1.zip"; its
# X20FrameworkUpdater.exe.config sets NewUpdateDirectory to the run folder's NewUpdate, where the
# update is copied. The version stand-in (libversion.so, stubs/Native) reads the files' version
# resources; panel.ini, a text file, has none, so the replacement is put in place of its target.
# With "install": the framework folder is left out and FrameworkFileName names install-framework.sh
# (a script that only logs); the updater runs it, then asks for a restart through the Shutdown.exe
# stand-in (stubs/Shutdown, which mono finds in the working folder) and waits for the restart for ever, so the run is ended here
# once the restart was asked. The flags it sets go to a registry of the run folder (MONO_REGISTRY_PATH).
# Usage: sh 002_X20FrameworkUpdater/run-here.sh [run folder] [install]   (build first: dotnet build All.sln)
set -e
here=$(cd "$(dirname "$0")" && pwd)
run=${1:-/tmp/x20frameworkupdater-run}
rm -rf "$run" && mkdir -p "$run/bin" "$run/pkg/Applications" "$run/c:\\/Applications"
cp -r "$here"/bin/Debug/net48/* "$run/bin/"
sed -i "s|<value>c:\\\\applications\\\\newupdate</value>|<value>$run/NewUpdate</value>|" "$run/bin/X20FrameworkUpdater.exe.config"
echo "old panel settings" > "$run/c:\\/Applications/panel.ini"
echo "new panel settings" > "$run/pkg/Applications/panel.ini"
(cd "$run/pkg" && zip -qrD "$run/bin/ReplacementFiles.zip" Applications && zip -qrD "$run/bin/Version 1.0.1.zip" Applications)
cd "$run"
export MONO_REGISTRY_PATH="$run/registry"
if [ "$2" = "install" ]; then
  printf '#!/bin/sh\necho "framework installer ran with: $*" > installer.log\n' > bin/install-framework.sh
  chmod +x bin/install-framework.sh
  cp bin/Shutdown.exe .
  sed -i 's|<value>dotNetFx40_Full_x86_x64.exe</value>|<value>install-framework.sh</value>|; s|<value>20</value>|<value>1</value>|' bin/X20FrameworkUpdater.exe.config
  mono bin/X20FrameworkUpdater.exe &
  pid=$!
  n=0
  while [ ! -f restart-requested.txt ] && kill -0 $pid 2>/dev/null && [ $n -lt 60 ]; do sleep 1; n=$((n+1)); done
  kill $pid 2>/dev/null || true
  cat installer.log restart-requested.txt
else
  mkdir -p "c:\\windows\\microsoft.net\\framework\\v4.0.30319"
  mono bin/X20FrameworkUpdater.exe
fi
ls "$run/c:\\/Applications" "$run/NewUpdate"
