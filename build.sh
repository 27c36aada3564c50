#!/usr/bin/env bash
# Restores, builds the solution (with the native stand-ins under stubs/) and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
# Stand-in of the native payment library (stubs/pgweblib), copied beside the binaries by 010's project.
mkdir -p stubs/native/out
gcc -shared -fPIC -O2 -o stubs/native/out/libPGWebLib.so stubs/pgweblib/pgweblib.c
dotnet test GartaFen.sln
