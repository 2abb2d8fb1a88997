#!/usr/bin/env python3
"""Mono has no WPF. The code under test only needs WPF's types to load (no window is shown), so the
test output gets the .NET Framework reference assemblies of WPF with their ReferenceAssembly mark
renamed, which Mono otherwise refuses to load. Their methods throw if run. WindowsBase's takes the
place of Mono's own, which lacks types that the fields of Visual (and so of every window) name.
Usage: wpf_for_mono.py REFERENCE_ASSEMBLY_DIR OUTPUT_DIR"""
import os, sys

ref, out = sys.argv[1], sys.argv[2]
for name in ('PresentationFramework.dll', 'PresentationCore.dll', 'System.Xaml.dll', 'UIAutomationTypes.dll', 'UIAutomationProvider.dll', 'WindowsBase.dll'):
    src = os.path.join(ref, name)
    if os.path.isfile(src):
        with open(src, 'rb') as f:
            data = f.read().replace(b'ReferenceAssemblyAttribute\0', b'ReferenceAssemblyAttributX\0')
        with open(os.path.join(out, name), 'wb') as f:
            f.write(data)
