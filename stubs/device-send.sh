#!/bin/sh
# Stand-in for the device's remote control and event source (DeviceSend/Program.cs), run as the
# device's programs are (stubs/device-run.sh).
# Usage: stubs/device-send.sh <window title | broadcast> <message> [wParam]
MONO_PATH=/windows:/${NAND:-NandFlash}/Apps LD_LIBRARY_PATH=/windows exec mono /windows/DeviceSend.exe "$@"
