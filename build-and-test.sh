#!/usr/bin/env bash
# Installs what a new machine lacks (Mono, Xvfb, a C compiler for the stand-in library), builds
# the solution and runs every test under a virtual display.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mcs >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || ! command -v cc >/dev/null; then
  sudo=""
  [ "$(id -u)" = 0 ] || sudo=sudo
  $sudo apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq mono-devel xvfb xauth gcc >/dev/null
fi

dotnet build InstallLicense.slnx
xvfb-run -a -s "-screen 0 1024x768x24" dotnet test InstallLicense.slnx --no-build
