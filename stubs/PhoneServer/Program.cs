// Stands in for the local phone application ZalraTix.exe (and the other servers, see Server.cs): starts
// the server from PhoneServer.xml (or the file given) and takes console commands that play the far end.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using RPApi;
using TorvoTix.UdpEvent;

namespace PhoneServer
{
    internal static class Program
    {
        /// <summary>Serve without reading console commands.</summary>
        private const string NO_CONSOLE = "--no-console";
        private const string HELP = "ring <ext> <number> [name] | answer <party> | hangup <party> | calls | speed | status <user> Active|Away|Disconnected | presence <user> | quit";

        private static void Main(string[] args)
        {
            RunUnderOwnName(args);
            bool console = !args.Contains(NO_CONSOLE);
            args = args.Where(a => a != NO_CONSOLE).ToArray();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            LogUtil.LogPath = Path.Combine(dir, "Logs");
            LogUtil.Initialize();
            Server server = new Server();
            server.Start(args.Length > 0 ? args[0] : Path.Combine(dir, "PhoneServer.xml"));
            string line = null;
            if (console)
            {
                Console.WriteLine("ZalraTix stand-in: Shared Services port {0}, RmtMgr port {1}, XML port {2}",
                    server.Config.SharedServicesPort, server.Config.RmtMgrPort, server.Config.XmlPort);
                Console.WriteLine(HELP);
            }
            while (console && (line = Console.ReadLine()) != null)
            {
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                string cmd = w[0].ToLowerInvariant();
                if (cmd == "quit")
                {
                    break;
                }
                if (cmd == "ring" && w.Length >= 3)
                {
                    Console.WriteLine(server.Ring(w[1], w[2], string.Join(" ", w, 3, w.Length - 3)));
                }
                else if (cmd == "answer" && w.Length == 2)
                {
                    Console.WriteLine(server.Answer(w[1]));
                }
                else if (cmd == "hangup" && w.Length == 2)
                {
                    Console.WriteLine(server.HangUp(w[1]));
                }
                else if (cmd == "calls")
                {
                    Console.WriteLine(string.Join(Environment.NewLine, server.ListCalls()) + Environment.NewLine + "(end of calls)");
                }
                else if (cmd == "speed")
                {
                    Console.WriteLine(string.Join(Environment.NewLine, server.ListSpeedDials()) + Environment.NewLine + "(end of speed dials)");
                }
                else if (cmd == "presence" && w.Length == 2)
                {
                    Console.WriteLine(string.Join(Environment.NewLine, server.ListPresence(w[1])) + Environment.NewLine + "(end of presence)");
                }
                else if (cmd == "status" && w.Length == 3 && Enum.IsDefined(typeof(UcClientStates), w[2]))
                {
                    Console.WriteLine(server.SetUserStatus(w[1], (UcClientStates)Enum.Parse(typeof(UcClientStates), w[2])));
                }
                else
                {
                    Console.WriteLine(HELP);
                }
            }
            if (line == null)
            {
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);   // no console: serve until ended
            }
            server.Stop();
            LogUtil.Close();
        }

        /// <summary>
        /// Mono quirks. Under Mono the process of a .NET program is named after the runtime
        /// ("mono-sgen"), but the add-in looks for a process named ZalraTix (GetProcessesByName): so
        /// this program runs itself again under a copy of the runtime named ZalraTix, kept beside it.
        /// When another .NET program started it (the add-in starting ZalraTix.exe) and shares its
        /// console input with it, Mono would report it to that program under the path it was started
        /// with, and Windows would have given it a console of its own: so it then runs detached from
        /// that program, without console.
        /// </summary>
        private static void RunUnderOwnName(string[] args)
        {
            if (Type.GetType("Mono.Runtime") == null || !File.Exists("/proc/self/exe"))
            {
                return;
            }
            try
            {
                string runtime = Link("/proc/self/exe");
                if (Path.GetFileName(runtime) == "ZalraTix")
                {
                    return;
                }
                string exe = Assembly.GetEntryAssembly().Location;
                string copy = Path.Combine(Path.GetDirectoryName(exe), "ZalraTix");
                if (!File.Exists(copy))
                {
                    File.Copy(runtime, copy);
                    chmod(copy, Convert.ToInt32("755", 8));
                }
                string stat = File.ReadAllText("/proc/self/stat");
                string parent = "/proc/" + stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1];
                bool detach = Path.GetFileName(Link(parent + "/exe")).StartsWith("mono") && Link(parent + "/fd/0") == Link("/proc/self/fd/0");
                string[] argv = new[] { "ZalraTix", exe }.Concat(detach ? new[] { NO_CONSOLE } : new string[0]).Concat(args).Concat(new string[] { null }).ToArray();
                if (detach)
                {
                    string[] env = Environment.GetEnvironmentVariables().Cast<DictionaryEntry>().Select(e => e.Key + "=" + e.Value).Concat(new string[] { null }).ToArray();
                    // with /dev/null for its standard input and output, so it holds none of that program's pipes
                    IntPtr actions = Marshal.AllocHGlobal(256);
                    posix_spawn_file_actions_init(actions);
                    for (int fd = 0; fd < 3; fd++)
                    {
                        posix_spawn_file_actions_addopen(actions, fd, "/dev/null", 2, 0);   // O_RDWR
                    }
                    int pid;
                    if (posix_spawn(out pid, copy, actions, IntPtr.Zero, argv, env) == 0)
                    {
                        Environment.Exit(0);
                    }
                }
                else
                {
                    execv(copy, argv);   // returns only on failure
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Runs under the runtime's name: " + e.Message);
            }
        }

        private static string Link(string path)
        {
            byte[] buf = new byte[4096];
            int n = readlink(path, buf, buf.Length);
            return n > 0 ? Encoding.UTF8.GetString(buf, 0, n) : string.Empty;
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buf, int size);
        [DllImport("libc")]
        private static extern int chmod(string path, int mode);
        [DllImport("libc")]
        private static extern int execv(string path, string[] argv);
        [DllImport("libc")]
        private static extern int posix_spawn_file_actions_init(IntPtr actions);
        [DllImport("libc")]
        private static extern int posix_spawn_file_actions_addopen(IntPtr actions, int fd, string path, int flags, int mode);
        [DllImport("libc")]
        private static extern int posix_spawn(out int pid, string path, IntPtr fileActions, IntPtr attributes, string[] argv, string[] envp);
    }
}
