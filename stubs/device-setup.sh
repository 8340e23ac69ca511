#!/usr/bin/env bash
# Stand-in for the device's registry and storage. It writes the registry values the programs read
# (Mono keeps HKEY_LOCAL_MACHINE in MONO_REGISTRY_PATH, by default /etc/mono/registry) and makes
# the storage folders at the top of the file system, as on the device: NandFlash with the programs
# in NandFlash/Apps, the SD card SDMMC and the USB disk USBDisk (other names in $NAND, $SD, $USB;
# the SD and USB names start with SDM and USB, as the movie player expects). The system's own files,
# the stand-ins and the libraries the programs use, go to windows/, where an upgrade of the
# programs does not delete them; the device's explorer there is a plain stand-in that only
# reports that it was started. The stand-ins for the navigation program (GiNi_CAV.exe) and for the
# remote control and event source (DeviceSend.exe) go to windows/ too; the navigation program is
# installed where the shell looks for it, SDMMC/SpeedNavi_Gini/Bin.
# Usage: stubs/device-setup.sh [folder of the built programs, default out/]
set -e
out=$(cd "${1:-$(dirname "$0")/../out}" && pwd)
reg=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine
nand=${NAND:-NandFlash} sd=${SD:-SDMMC} usb=${USB:-USBDisk}

value() {
    local key="$reg/$(printf '%s' "$1" | tr 'A-Z\\' 'a-z/')"
    mkdir -p "$key"
    printf '<values>\n<value name="%s"\ntype="string">%s</value>\n</values>\n' "$2" "$3" > "$key/values.xml"
}
value 'System\StorageManager\Profiles\NAND' Folder "$nand"
value 'System\StorageManager\Profiles\SDMemory' Folder "$sd"
value 'System\StorageManager\Profiles\USBHDProfile' Folder "$usb"
value 'SOFTWARE\DradaVex\Chic' MODELID CHIC

mkdir -p "/$nand/Apps" "/$sd" "/$usb" /windows
cp "$out"/*.exe "$out"/*.exe.config "/$nand/Apps/"
cp -a --remove-destination "$out"/*.so "$out"/*.dll "$out"/gwes /windows/
for f in GiNi_CAV DeviceSend; do
    mv -f "/$nand/Apps/$f.exe" "/$nand/Apps/$f.exe.config" /windows/
done
mkdir -p "/$sd/SpeedNavi_Gini/Bin"
cp /windows/GiNi_CAV.exe /windows/GiNi_CAV.exe.config "/$sd/SpeedNavi_Gini/Bin/"
cat > /windows/explorer.exe <<'SH'
#!/bin/sh
echo "explorer started" >> "${WINCE_STATE:-/tmp/wince}/device.log"
SH
chmod +x /windows/explorer.exe
