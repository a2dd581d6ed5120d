#!/usr/bin/env bash
# Builds every project of BrabeZa.sln (Debug: Sentry reporting stays off, so nothing leaves this machine) and runs all tests: the dotnet test projects, then the
# net48 test projects under Mono (see README.md).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build BrabeZa.sln
# The WinForms tests (001, net48 under Mono) need a display: Xvfb gives one.
xvfb-run -a dotnet test BrabeZa.sln --no-build -m:1
