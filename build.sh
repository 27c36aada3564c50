#!/usr/bin/env bash
# Restores, builds the solution (with the native stand-ins under stubs/) and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test GartaFen.sln
