#!/usr/bin/env bash
# Restores, builds the solution (with the native stand-ins under stubs/) and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p stubs/native/out
gcc -shared -fPIC -O2 -o stubs/native/out/libGerPadr.so stubs/gerpadr/gerpadr.c   # GerPadr stand-in
dotnet test GartaFen.sln
