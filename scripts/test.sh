#!/usr/bin/env bash
# The test command: installs what is missing, builds, starts the store API stand-in and runs the tests.
set -euo pipefail
source "$(dirname "$0")/setup.sh"
dotnet test "$root/tests/EcommerceTray.Tests/EcommerceTray.Tests.csproj" --no-build -nologo
