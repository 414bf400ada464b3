#!/bin/sh
# チャンバーのスタンドインで ESMon2018 を動かす起動スクリプト (スタンドインの一部)。
# 1. socat で2つの pty をつなぎ仮想シリアル線を作る。プログラム側を /dev/ttyUSB<n> に
#    リンクするので、通信設定の通信ポートに出る (/dev に書くため root で動かす)。
# 2. ESMon2018 を LD_PRELOAD=libmodemlines.so 付きでバックグラウンドに起動する。
# 3. 反対側でチャンバーのスタンドインを前面で動かす。1行入力でアラーム発生、空行で解除。
set -e
cd "$(dirname "$0")/.."
dotnet build src -v q --nologo
dotnet build stubs/Chamber -v q --nologo

n=0
while [ -e /dev/ttyUSB$n ]; do n=$((n+1)); done
far=/tmp/esmon-chamber$n
socat pty,raw,echo=0,link=/dev/ttyUSB$n pty,raw,echo=0,link=$far &
trap "kill $! 2>/dev/null" EXIT
while [ ! -e $far ]; do sleep 0.1; done
echo "serial line: /dev/ttyUSB$n"

(cd src/bin/Debug/net48 && LD_PRELOAD=$PWD/libmodemlines.so exec mono ESMon2018.exe) &
mono stubs/Chamber/bin/Debug/net48/Chamber.exe $far
