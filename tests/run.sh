#!/bin/bash
# Builds Multiplix.exe, then runs it as a user would, under Xvfb, and answers its message box.
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a bash "$0" "$@"
cd "$(dirname "$0")/.." || exit 1
dotnet build src -c Release -nologo -v q || exit 1
OUT=$PWD/src/bin/Release/net48
TMP=$(mktemp -d)
pass=0; fail=0

# Starts $1/Multiplix.exe from another folder, logging to $TMP/log, presses Return in its box,
# returns its exit code.
run() {
    (cd / && MONO_IOMAP=all timeout 60 mono "$1/Multiplix.exe" > "$TMP/log" 2>&1) & local pid=$!
    local w=$(timeout 30 xdotool search --sync --name '^Multiplix$' | head -1)
    [ -n "$w" ] && xdotool key --window "$w" Return 2>/dev/null
    wait $pid
}

check() {
    if [ "$2" = 0 ]; then pass=$((pass + 1)); echo "ok: $1"; else fail=$((fail + 1)); echo "FAILED: $1"; fi
}

# The zip opened but not extracted: the exe stands alone.
mkdir "$TMP/zip"; cp "$OUT/Multiplix.exe" "$TMP/zip/"
run "$TMP/zip"; [ $? = 1 ]; check "missing page shows the extraction box, exit 1" $?

# The extracted folder, its name with a space: Main hands the page it found to the shell, which
# Mono 6.8 refuses (Access denied), so the error box and exit 2.
cp -r "$OUT" "$TMP/Multiplix extrait"
MONO_LOG_LEVEL=debug MONO_LOG_MASK=io-layer-process run "$TMP/Multiplix extrait"
[ $? = 2 ] && grep -qF "process_create: Exec prog [$TMP/Multiplix extrait/app/Multiplix.html]" "$TMP/log"
check "the page is handed to the shell, its error shown, exit 2" $?

rm -rf "$TMP"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
