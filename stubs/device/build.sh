#!/bin/sh
# Builds the device stand-in into <output folder>/libcoredll.so and libsms.so.
set -e
out="${1:?usage: build.sh <output folder>}"
mkdir -p "$out"
gcc -shared -fPIC -O2 -o "$out/libcoredll.so" "$(dirname "$0")/coredll.c" -ldl
cp "$out/libcoredll.so" "$out/libsms.so"
