#!/usr/bin/env bash
# Restores, builds the solution (with the native stand-ins under stubs/) and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p stubs/native/out
# Stand-in of the native payment library (stubs/pgweblib), copied beside the binaries by 010's project.
gcc -shared -fPIC -O2 -o stubs/native/out/libPGWebLib.so stubs/pgweblib/pgweblib.c
# Stand-in of the native GerPadr library (stubs/gerpadr), copied to GerPadr/ beside the binaries by 009's project.
gcc -shared -fPIC -O2 -o stubs/native/out/libGerPadr.so stubs/gerpadr/gerpadr.c
dotnet test GartaFen.sln
