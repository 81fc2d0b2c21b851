#!/bin/sh
# Stand-in setup: creates, in the layout of stubs/Registry.cs under REGISTRY_DIR (unset: ~/.registry),
# the keys that every Windows machine has and that the program opens without checking first.
root="${REGISTRY_DIR:-$HOME/.registry}"
explorer="$root/HKEY_LOCAL_MACHINE/SOFTWARE/Microsoft/Windows/CurrentVersion/Explorer"
mkdir -p "$root/HKEY_CLASSES_ROOT/CLSID" "$explorer/MyComputer/NameSpace" "$explorer/ControlPanel/NameSpace"
