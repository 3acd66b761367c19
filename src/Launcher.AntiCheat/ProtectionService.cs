/*
 * Holds static state for launcher protection: a random key, a flag, a set of process names to
 * watch, and lower-case lists of process names and window titles. The static constructor runs
 * before the class is first used and fills the 32-byte key from the system cryptographic
 * generator, so each launcher run gets a fresh key.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
namespace Launcher.AntiCheat
{
public static class ProtectionService
{
    #region Constructors & State
    
    private static bool ModuleIntegrityChecked;
    private static byte[] ObfuscationKey = new byte[32];
    private static readonly object _initLock = new object();
    private static HashSet<string> ProcessWatchlist = new HashSet<string>();
    
    static ProtectionService()
    {
        InitializeObfuscation();
    }
    #endregion

    #region Obfuscation & Anti-Reversing

    /// <summary>
    /// Entries are lower case and mix bare names with ones that end in .exe or contain spaces.
    /// </summary>
    private static readonly string[] CommonCheatProcesses = new[]
    {
        "cheatengine", "ce", "x64dbg", "x32dbg", "ollydbg", "ida", "windbg", "lordpe",
        "idag", "idag64", "ghidra", "peid", "importrec", "scylla", "protection_id", "httpdebugger",
        "fiddler", "wireshark", "burp", "processhacker", "procmon", "procexp", "pdb", "olly",
        "x96dbg", "x99dbg", "debugger", "xdbg", "ida64", "idat", "asm2vec", "radare2", "r2.exe",
        "dnspy", "dncmd", "ilspy", "de4dot", "spy++", "pebear", "exeinfo", "pestudio", "die.exe",
        "ksl", "anubis", "jeb", "dbgview", "processmonitor", "api monitor", "apimonitor",
        "memoryedit", "ptk98", "winhex", "pcgamehack", "charactereditor", "zhmp.exe", "mp_script"
    };
    
    /// <summary>
    /// Also lower case; some entries are partial titles, ending in a space and dash or made of a
    /// single word.
    /// </summary>
    private static readonly string[] SuspiciousWindowTitles = new[]
    {
        "cheat engine", "x64dbg", "x32dbg", "ollydbg", "ida -", "wireshark", "scylla",
        "debugger", "importrec", "apimonitor", "memoryeditor", "process hacker", "lord pe",
        "pebear", "exeinfo", "ghidra", "procmon", "procexp", "hex editor", "winhex",
        "pe explorer", "de4dot", "dnspy", "dotpeek", "reflector", "cheat", "hack",
        "trainer", "speedhack", "aimbot", "radio181", "b-radio", "port 81", "b radio"
    };
    #endregion

    #region Core Methods
    
    // Initialize key with random data
    private static void InitializeObfuscation()
    {
        using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            // The lock keeps another thread that takes _initLock from seeing the shared key half
            // filled.
            lock (_initLock)
            {
                rng.GetBytes(ObfuscationKey);
            }
        }
    }
    #endregion
}
}
