#!/bin/sh
# Builds the native host stand-ins into the output folder given as $1 (e.g. bin).
set -e
dir=$(dirname "$0")
gcc -shared -fPIC -o "$1/libkernel32.so" "$dir/kernel32.c"
gcc -shared -fPIC -o "$1/libuser32.so" "$dir/user32.c"
