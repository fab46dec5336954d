#!/bin/bash
# AutoUpd 的测试，在 xvfb-run 下运行
p=0 f=0
ok() { if eval "$2"; then p=$((p+1)); else f=$((f+1)); echo "FAIL: $1"; fi; }
new() {
    D=$(mktemp -d); cp bin/AutoUpd.exe bin/AutoUpd.exe.config $D; mkdir $D/update; cp stubs/MainApp.exe $D/update
    echo old > $D/a.txt; echo new > $D/update/a.txt; echo new > $D/update/b.txt
}
run() { timeout ${1:-20} mono $D/AutoUpd.exe > $D/out 2>&1; }

new; run
ok update 'grep -qx new $D/a.txt && grep -qx new $D/b.txt && grep -q 已启动 $D/out'

new; cp "$(readlink -f "$(command -v mono)")" $D/AutoUpd; rm -r $D/update
$D/AutoUpd $D/AutoUpd.exe & F=$!; sleep 2
new; run 8; kill $F; wait $F
ok single-instance '[ ! -e $D/b.txt ] && ! grep -q 已启动 $D/out'

new; rm -r $D/update; cp stubs/MainApp.exe $D; run & sleep 3
xdotool search --name . getwindowname %@ | grep -q 更新失败; e=$?; xdotool key Return; wait %run
ok copy-error '[ $e = 0 ] && grep -q 已启动 $D/out'

new; cp /bin/sleep $D/MainApp; $D/MainApp 30 & M=$!
run & sleep 4; [ -e $D/b.txt ]; e=$?; wait %run; kill $M
ok wait-main '[ $e = 1 ] && [ -e $D/b.txt ]'

echo "$p passed, $f failed"
[ $f = 0 ]
