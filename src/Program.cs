using System.ServiceProcess;

namespace EcommerceTray
{
    static class Program
    {
        static void Main(string[] args)
        {
            // "depurar" runs one sync in the console and "pedidos" imports the store's orders, both
            // without the service host.
            if (args.Length > 0 && args[0] == "depurar")
            {
                ServicoTray servico = new ServicoTray();
                servico.Debug();
                while (servico.isRunning)
                {
                    System.Threading.Thread.Sleep(500);
                }
                return;
            }

            if (args.Length > 0 && args[0] == "pedidos")
            {
                ServicoTray.ImportacaoPedidos();
                return;
            }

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
