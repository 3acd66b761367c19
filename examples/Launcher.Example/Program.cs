/*
 * Example: runs each job of Launcher.AntiCheat and Launcher.Core once and prints what it gives.
 * Usage: dotnet run --project examples/Launcher.Example -- [pid ...]
 */
using System;
using System.Linq;
using System.Reflection;
using Launcher.AntiCheat;
using Launcher.Core.Models;
using Newtonsoft.Json;

namespace Launcher.Example
{
    /// <summary>
    /// Runs each launcher component once and prints what it returns. It first checks code integrity
    /// for every process id given on the command line, or for its own process when none is given.
    /// It then shows that the virtual machine flag alone raises a critical concern and lists which
    /// switches the Maximum mitigation preset turns on. Next it writes an auth request and reads an
    /// auth reply through Newtonsoft.Json. Last, it prints the starting state of a new
    /// GameLinkServer and SessionFile before the using blocks dispose them. No step depends on
    /// another, so the order only sets the order of the output.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // int.Parse throws FormatException on an argument that is not a number, so one bad id
            // stops the program before any check runs.
            int[] processIds = args.Length > 0 ? args.Select(int.Parse).ToArray() : new[] { Environment.ProcessId };
            foreach (int processId in processIds)
                Console.WriteLine($"VerifyCodeIntegrity({processId}): {new ModuleIntegrity().VerifyCodeIntegrity(processId)}");

            var status = new EnvironmentChecker.EnvironmentStatus { IsVirtualMachine = true };
            Console.WriteLine($"HasCriticalConcerns (virtual machine): {status.HasCriticalConcerns}");

            var maximum = ProcessMitigations.MitigationOptions.Maximum;
            // The cast to bool requires every public instance property of the preset to be a bool,
            // and any other type throws InvalidCastException.
            var enabled = maximum.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => (bool)p.GetValue(maximum)!).Select(p => p.Name);
            Console.WriteLine($"MitigationOptions.Maximum: {string.Join(", ", enabled)}");

            var request = new LauncherAuthRequest { Username = "player", HardwareId = "HWID-0001", LauncherVersion = "1.0.0" };
            Console.WriteLine($"LauncherAuthRequest: {JsonConvert.SerializeObject(request)}");
            var response = JsonConvert.DeserializeObject<LauncherAuthResponse>(
                "{\"success\":true,\"session_token\":\"abc123\",\"user_id\":7,\"hwid_new\":true}")!;
            Console.WriteLine($"LauncherAuthResponse: success={response.Success} session_token={response.SessionToken} " +
                $"user_id={response.UserId} hwid_new={response.HwidNew}");

            using (var server = new GameLinkServer())
            using (var session = new SessionFile())
            {
                Console.WriteLine($"GameLinkServer: IsClientConnected={server.IsClientConnected} IsClientValidated={server.IsClientValidated}");
                Console.WriteLine($"SessionFile: HasActiveSession={session.HasActiveSession} SessionKeyBase64=\"{session.SessionKeyBase64}\"");
            }
        }
    }
}
