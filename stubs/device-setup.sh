#!/usr/bin/env bash
# Stand-in for the device's registry and storage. It writes the registry values the programs read
# (Mono keeps HKEY_LOCAL_MACHINE in MONO_REGISTRY_PATH, by default /etc/mono/registry) and makes
# the storage folders at the top of DEVICE_ROOT (default /, as on the device): NandFlash with the
# programs in NandFlash/Apps, the SD card SDMMC and the USB disk USBDisk. The system's own files,
# the stand-ins and the libraries the programs use, go to windows/, where an upgrade of the
# programs does not delete them; the device's explorer there is a plain stand-in that only
# reports that it was started.
# Usage: stubs/device-setup.sh [folder of the built programs, default out/]
set -e
out=$(cd "${1:-$(dirname "$0")/../out}" && pwd)
reg=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine
root=${DEVICE_ROOT:-/}

value() {
    local key="$reg/$(printf '%s' "$1" | tr 'A-Z\\' 'a-z/')"
    mkdir -p "$key"
    printf '<values>\n<value name="%s"\ntype="string">%s</value>\n</values>\n' "$2" "$3" > "$key/values.xml"
}
value 'System\StorageManager\Profiles\NAND' Folder NandFlash
value 'System\StorageManager\Profiles\SDMemory' Folder SDMMC
value 'System\StorageManager\Profiles\USBHDProfile' Folder USBDisk
value 'SOFTWARE\DradaVex\Chic' MODELID CHIC

mkdir -p "$root/NandFlash/Apps" "$root/SDMMC" "$root/USBDisk" "$root/windows"
cp "$out"/*.exe "$out"/*.exe.config "$root/NandFlash/Apps/"
cp -a "$out"/*.so "$out"/*.dll "$root/windows/"
cat > "$root/windows/explorer.exe" <<'SH'
#!/bin/sh
echo "explorer started" >> "${WINCE_STATE:-/tmp/wince}/device.log"
SH
chmod +x "$root/windows/explorer.exe"
