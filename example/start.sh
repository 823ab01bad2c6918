#!/usr/bin/env bash
# Builds and starts the phone-system stand-in (ZalraTix.exe) and the host example together:
#   bash example/start.sh [outlook version]      (default 14.0.0.4760; 12.0; 11.0)
# The far end's commands go into run/pbx.cmd (append to it), its answers into run/pbx.log.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build example/HostExample.csproj -nologo -v q
bin=example/bin/Debug/net48
work="${XDG_DATA_HOME:-$HOME/.local/share}/NEC-i/PC Phone"
common="/usr/share/NEC-i/PC Phone"   # the add-in's common folder under Mono; the installer makes it on Windows
mkdir -p "$work" run
mkdir -p "$common" 2>/dev/null || { sudo mkdir -p "$common" && sudo chown "$(id -u)" "$common"; }
[ -f "$work/UcSettings.xml" ] || cp stubs/PhoneServer/UcSettings.xml "$work/"
echo '*' > run/.gitignore
: > run/pbx.cmd
export MONO_IOMAP=all
# tail ends with this script; "quit" stops the stand-in (it then clears its port in the registry)
tail -n 0 --pid=$$ -f run/pbx.cmd | mono "$bin/ZalraTix.exe" > run/pbx.log 2>&1 &
pbx=$!
trap 'echo quit >> run/pbx.cmd; wait $pbx || true' EXIT
for i in $(seq 30); do grep -q "ZalraTix stand-in" run/pbx.log && break; sleep 1; done
grep -q "ZalraTix stand-in" run/pbx.log || { cat run/pbx.log; exit 1; }
echo "Phone-system stand-in started (far end: echo 'ring 101 5551234 Bob' >> run/pbx.cmd; cat run/pbx.log)"
if [ -n "${DISPLAY:-}" ]; then
    mono "$bin/HostExample.exe" "$@"
else
    # -noreset: see README (a display that resets when its last client leaves refuses the next one for a moment)
    xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" mono "$bin/HostExample.exe" "$@"
fi
