#!/usr/bin/env bash
# ./run.sh test: installs what is needed, builds the game and its content, runs the tests.
# ./run.sh start: the same install and build, then starts the game.
set -e
cd "$(dirname "$0")"
need="libsdl2-2.0-0 libopenal-dev xvfb libfreeimage-dev fonts-dejavu-core ffmpeg"
if ! dpkg -s $need >/dev/null 2>&1; then
  sudo=; [ "$(id -u)" = 0 ] || sudo=sudo
  $sudo apt-get update && $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
# mgcb runs ffmpeg and ffprobe under these names to build the sounds.
mkdir -p .tools
ln -sf "$(command -v ffmpeg)" .tools/mgcb-ffmpeg
ln -sf "$(command -v ffprobe)" .tools/mgcb-ffprobe
export PATH="$PWD/.tools:$PATH"
# With no sound card OpenAL opens a silent device.
grep -qs '^ *[0-9]' /proc/asound/cards || export ALSOFT_DRIVERS=null
# With no display the game runs on a virtual one.
x() { if [ -n "$DISPLAY" ]; then "$@"; else xvfb-run -a -s "-screen 0 1024x768x24" "$@"; fi; }
case "$1" in
  test) x dotnet test tests/QuickCompo.Tests ;;
  start) x dotnet run --project src ;;
  *) echo "usage: $0 test|start"; exit 2 ;;
esac
