#!/bin/sh
# Starts a program of the device as the device does: from /, with the system's files (the
# stand-ins and libraries that stubs/device-setup.sh put in /windows) and the program in the NAND
# folder's Apps, and the window system's focus stand-in gwes on the display.
# Usage: stubs/device-run.sh Chic_Main.exe | FenvaLia.exe
/windows/gwes &
cd / && MONO_IOMAP=all MONO_PATH=/windows LD_LIBRARY_PATH=/windows LD_PRELOAD=/windows/libwincefs.so \
    exec mono "/${NAND:-NandFlash}/Apps/$1"
