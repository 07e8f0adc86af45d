// Stand-in for the Windows Service Control Manager. It runs a service exe's own Main in this
// process, receives the ServiceBase[] that Main hands to ServiceBase.Run (through Mono's static
// ServiceBase.RunService callback, as mono-service receives it), calls OnStart, and then serves
// the commands that the ServiceController stand-in leaves in its folder: custom commands
// (OnCustomCommand) and stop (OnStop). Its folder is $SERVICEHOST_DIR, by default
// /var/lib/servicehost.
//
//   mono ServiceHost.exe <service exe> [args...]   start the service and keep it running
//   mono ServiceHost.exe --stop <service name>     stop a running service
extern alias standin;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using ServiceController = standin::System.ServiceProcess.ServiceController;

static class ServiceHost
{
    static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--stop")
        {
            ServiceController service = new ServiceController(args[1]);
            service.Stop();
            return 0;
        }
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: ServiceHost.exe <service exe> [args...] | --stop <service name>");
            return 2;
        }
        string strExe = Path.GetFullPath(args[0]);
        ServiceBase[] services = null;
        FieldInfo runService = typeof(ServiceBase).GetField("RunService", BindingFlags.Static | BindingFlags.NonPublic);
        Action<ServiceBase[]> callback = s => services = s;
        runService.SetValue(null, Delegate.CreateDelegate(runService.FieldType, callback.Target, callback.Method));

        Assembly assembly = Assembly.LoadFrom(strExe);
        MethodInfo main = assembly.EntryPoint;
        main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] });
        if (services == null)
        {
            Console.Error.WriteLine(strExe + ": Main did not call ServiceBase.Run");
            return 1;
        }

        foreach (ServiceBase service in services)
        {
            string strCommandLine = Process.GetCurrentProcess().MainModule.FileName + " \"" + Assembly.GetExecutingAssembly().Location + "\" \"" + strExe + "\"";
            ServiceController.Register(service.ServiceName, Process.GetCurrentProcess().Id, strCommandLine);
            Invoke(service, "OnStart", new object[] { new string[0] });
        }
        Console.WriteLine("running: " + string.Join(", ", Array.ConvertAll(services, s => s.ServiceName)));

        while (true)
        {
            foreach (ServiceBase service in services)
            {
                foreach (int nCommand in ServiceController.TakeCommands(service.ServiceName))
                {
                    if (nCommand == ServiceController.COMMAND_STOP)
                    {
                        foreach (ServiceBase s in services)
                        {
                            Invoke(s, "OnStop", new object[0]);
                            ServiceController.Unregister(s.ServiceName);
                        }
                        return 0;
                    }
                    Invoke(service, "OnCustomCommand", new object[] { nCommand });
                }
            }
            Thread.Sleep(200);
        }
    }

    static void Invoke(ServiceBase service, string strMethod, object[] args)
    {
        try
        {
            typeof(ServiceBase).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(strMethod + ": " + e.InnerException);
        }
    }
}
