using System.ServiceProcess;

namespace EcommerceTray
{
    static class Program
    {
        static void Main()
        {
            // ServiceBase.Run blocks until the service stops; it is only valid when the process is
            // started by the Service Control Manager.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new ServicoTray()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
