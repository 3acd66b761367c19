/*
 * Keeps a queue of reports and a path for storing them; Queue is not thread-safe on its own, so
 * _queueLock guards it.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using Newtonsoft.Json; 
namespace Launcher.AntiCheat
{
public class ReportSystem
{
    #region Storage & Concurrency
    
    private readonly string _reportPath;
    private readonly Queue<CheatReport> _reportQueue;
    private readonly object _queueLock = new object();
    #endregion
}
}
