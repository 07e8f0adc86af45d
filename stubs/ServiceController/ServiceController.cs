// Stand-in for System.ServiceProcess.ServiceController, whose Status and ExecuteCommand Mono does
// not implement. It reaches the service host stand-in (stubs/ServiceHost) through the host's
// folder ($SERVICEHOST_DIR, by default /var/lib/servicehost): <name>.pid names the running host,
// <name>.start the command line that started it, and <name>.cmd.* files carry the commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        /// <summary>
        /// The real enum also has pending and paused states; this stub reports only these two.
        /// </summary>
        Running = 4,
    }

    public class ServiceController
    {
        public const int COMMAND_STOP = -1;

        private readonly string strName;

        public ServiceController(string name)
        {
            strName = name;
        }

        private static string Dir
        {
            get
            {
                string strDir = Environment.GetEnvironmentVariable("SERVICEHOST_DIR");
                strDir = string.IsNullOrEmpty(strDir) ? "/var/lib/servicehost" : strDir;
                Directory.CreateDirectory(strDir);
                return strDir;
            }
        }

        private static string PathOf(string strName, string strExt)
        {
            return Path.Combine(Dir, strName + strExt);
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (!File.Exists(PathOf(strName, ".start")))
                {
                    throw new InvalidOperationException("Service " + strName + " was not found.");
                }
                int nPid;
                if (File.Exists(PathOf(strName, ".pid")) && int.TryParse(File.ReadAllText(PathOf(strName, ".pid")), out nPid))
                {
                    try
                    {
                        if (!Process.GetProcessById(nPid).HasExited)
                        {
                            return ServiceControllerStatus.Running;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                return ServiceControllerStatus.Stopped;
            }
        }

        /// <summary>Starts the host again with the command line it was first started with.</summary>
        public void Start()
        {
            // An already running service makes this return at once, whereas the real Start throws
            // InvalidOperationException. After launching, this stub polls up to 100 times at 100
            // ms for Running, while the real Start returns without waiting.
            if (Status == ServiceControllerStatus.Running)
            {
                return;
            }
            string strCommandLine = File.ReadAllText(PathOf(strName, ".start"));
            ProcessStartInfo psi = new ProcessStartInfo("/bin/sh", "-c 'exec " + strCommandLine + " >>\"" + PathOf(strName, ".log") + "\" 2>&1'");
            psi.UseShellExecute = false;
            Process.Start(psi);
            for (int i = 0; i < 100 && Status != ServiceControllerStatus.Running; i++)
            {
                Thread.Sleep(100);
            }
        }

        public void Stop()
        {
            // A service that is not running is left alone here, whereas the real Stop throws. This
            // stub also waits up to ten seconds for the stop, which the real Stop does not.
            if (Status == ServiceControllerStatus.Running)
            {
                ExecuteCommand(COMMAND_STOP);
                for (int i = 0; i < 100 && Status == ServiceControllerStatus.Running; i++)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void ExecuteCommand(int command)
        {
            if (Status != ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException("Service " + strName + " is not running.");
            }
            string strTmp = PathOf(strName, ".tmp." + Guid.NewGuid().ToString("N"));
            File.WriteAllText(strTmp, command.ToString());
            File.Move(strTmp, PathOf(strName, ".cmd." + DateTime.UtcNow.Ticks.ToString("D20") + "." + Guid.NewGuid().ToString("N")));
        }

        /// <summary>Called by the host: records that it runs the service.</summary>
        public static void Register(string strName, int nPid, string strCommandLine)
        {
            File.WriteAllText(PathOf(strName, ".start"), strCommandLine);
            File.WriteAllText(PathOf(strName, ".pid"), nPid.ToString());
        }

        public static void Unregister(string strName)
        {
            File.Delete(PathOf(strName, ".pid"));
        }

        /// <summary>Called by the host: the commands left since the last call, oldest first.</summary>
        public static List<int> TakeCommands(string strName)
        {
            List<int> commands = new List<int>();
            string[] files = Directory.GetFiles(Dir, strName + ".cmd.*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string strFile in files)
            {
                int nCommand;
                if (int.TryParse(File.ReadAllText(strFile), out nCommand))
                {
                    commands.Add(nCommand);
                }
                File.Delete(strFile);
            }
            return commands;
        }
    }
}
