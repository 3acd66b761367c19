/*
 * Holds the reference data for spotting virtual machines and spoofed hardware IDs. It keeps
 * six-digit hexadecimal MAC prefixes, words found in virtual-machine system names and lower-case
 * patterns for spoofed device strings, plus NtQuerySystemInformation for system queries.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
namespace Launcher.AntiCheat
{
/// <summary>
/// Each MAC prefix is the first three address bytes written as six upper-case hex digits with no
/// separators, so an address has to be brought to that form before a prefix test. For example,
/// 00-0C-29-12-34-56 becomes 000C29123456 and matches the second entry. The OS name words mix
/// cases, while the spoof patterns are lower case.
/// </summary>
public static class SpooferDetector
{
    #region Spoofer Detection
    // Known VM MAC address prefixes (OUI)
    private static readonly string[] VM_MAC_PREFIXES = new[]
    {
        "005056", // VMware
        "000C29", // VMware
        "000569", // VMware
        "001C14", // VMware
        "080027", // VirtualBox
        "0A0027", // VirtualBox
        "00156D", // Microsoft Hyper-V
        "00AA00", // Intel Corporation
        "484F55", // Innotek GmbH (VirtualBox)
        "004299", // Parallels
        "001C42", // Parallels
        "006897", // QEMU
        "0A002F", // Xen
        "00E18A", // Cloud/Google VM
        "D85D4E", // Virtual Box
        "00BA55", // Virtual Box
        "B8AEED", // Oracle VM VirtualBox
        "429C51", // MS Virtual Server
        "BAD12C", // MS Virtual Machine
        "0007E9", // InfiniBand/Mellanox (Microsoft Azure VM)
        "3C5A5A", // SENAO International
        "5E5B6E", // OpenStack
        "001DD8", // Microsoft Network Adapter Multiplexor
        "00251E", // Intel
        "000A57", // Intel
        "00134B", // Intel
        "00236E", // Intel
        "002618", // Intel
        "98B7F3", // Microsoft Hyper-V V2+
        "00155D", // Microsoft Hyper-V internal
        "00A0C9"  // Hyper-V
    };

    // Known VM OS names/identifiers
    private static readonly string[] VM_OS_NAMES = new[]
    {
        "Virtual", "VMware", "VBox", "VirtualBox", "Hyper-V", "Parallels",
        "QEMU", "Xen", "KVM", "Bochs", "Cloud", "Azure", "AWS", "GCP", "Oracle Cloud"
    };

    // Known spoofer device string patterns
    private static readonly string[] SPOOFED_DEVICE_PATTERNS = new[] { "spoof", "fake", "mask" };
    #endregion

    #region Native Imports
    // DETECT SPOOFERS: Detects hardware ID spoofers and VM machines
    [DllImport("ntdll.dll")]
    private static extern int NtQuerySystemInformation(int SystemInformationClass, IntPtr SystemInformation, int SystemInformationLength, out int ReturnLength);
    #endregion
}
}
