#!/usr/bin/env bash
# Builds both programs and runs all tests, each under its own X display (Xvfb).
set -euo pipefail
cd "$(dirname "$0")/.."
# OpenAL's null output lets program 1 start with no sound card.
export ALSOFT_DRIVERS=null
xvfb-run -a -s "-screen 0 1920x1200x24" dotnet test tests/Xonix.Tests
# Program 2's tests run under Mono, which the test host starts by itself for net48.
xvfb-run -a -s "-screen 0 1024x768x24" dotnet test tests/GraphABCGame.Tests
