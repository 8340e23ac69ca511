#!/usr/bin/env bash
# Builds the native stand-ins, both programs, the managed stand-ins and the tests into out/.
# "./build.sh test" then runs the tests under a virtual X display.
set -e
cd "$(dirname "$0")"
mkdir -p out
cc="gcc -shared -fPIC -O2 -Wall"
$cc -o out/libcoredll.so stubs/native/coredll.c -lX11 -ldl -lpthread
ln -sf libcoredll.so out/libCoredll.so
ln -sf libcoredll.so out/libtoolhelp.so
$cc -o out/libwincefs.so stubs/native/wincefs.c -ldl
gcc -O2 -Wall -o out/gwes stubs/native/gwes.c -lX11
$cc -o out/libSysCtrl.so stubs/native/sysctrl.c
$cc -o out/libFenvaLiaDLL.so stubs/native/fenvalia_dll.c -Lout -lcoredll -Wl,-rpath,'$ORIGIN'
dotnet build Chic.slnx -v q -nologo
if [ "$1" = test ]; then
    # The tests get a device of their own: registry, state and storage folders.
    export WINCE_STATE=$(mktemp -d) NAND=NandFlash_T SD=SDMMC_T USB=USBDisk_T
    export MONO_REGISTRY_PATH=$WINCE_STATE/registry
    stubs/device-setup.sh
    export LD_LIBRARY_PATH=/windows MONO_PATH=/windows MONO_IOMAP=all LD_PRELOAD=/windows/libwincefs.so
    xvfb-run -a -s "-screen 0 800x480x24" sh -c '/windows/gwes & exec dotnet test tests/Chic.Tests --no-build -v q -nologo'
fi
