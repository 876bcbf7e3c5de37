#!/bin/sh
# Runs VistaUpdater here under mono on folders of this machine: makes a run folder with an AppStart.xml
# whose paths lie in it and an update zip ("Version 1.0.1.zip") holding a server build, then starts the
# updater there. It applies the zip, launches the server (a shell script that exits with code 3) and
# waits for it; a non-zero exit of the server ends the updater.
# Usage: sh 003_VistaUpdater/run-here.sh [run folder]   (build first: dotnet build All.sln)
set -e
here=$(cd "$(dirname "$0")" && pwd)
run=${1:-/tmp/vistaupdater-run}
rm -rf "$run" && mkdir -p "$run/pkg/Applications/SpyderServer/Version 1.0.1/InstallBatchFiles" "$run/NewUpdate"
build="$run/pkg/Applications/SpyderServer/Version 1.0.1"
printf '#!/bin/sh\necho "server running in $(pwd)"\nexit 3\n' > "$build/server.sh"
printf '#!/bin/sh\necho "install batch file ran" > "$(dirname "$0")/installed.txt"\n' > "$build/InstallBatchFiles/install.bat"
chmod +x "$build/server.sh" "$build/InstallBatchFiles/install.bat"
(cd "$run/pkg" && zip -qr "$run/NewUpdate/Version 1.0.1.zip" Applications)
cat > "$run/AppStart.xml" <<XML
<?xml version="1.0" standalone="yes"?>
<DataSet>
  <AppStart>
    <UpdateRoot>Applications/SpyderServer/</UpdateRoot>
    <UpdatesProcessedDirectory>$run/UpdatesProcessed/</UpdatesProcessedDirectory>
    <UpdateDirectory>$run/NewUpdate/</UpdateDirectory>
    <BuildRoot>$run/SpyderServer/</BuildRoot>
    <CurBuild>Version 0.0.0</CurBuild>
    <AppExecutable>server.sh</AppExecutable>
  </AppStart>
</DataSet>
XML
cd "$run" && mono "$here/bin/Debug/net48/Vista.Updater.exe"
