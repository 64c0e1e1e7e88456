/*
 * Registers a Windows service named ServicoIntegracaoTray that runs under the LocalService
 * account. The RunInstaller attribute lets the install tool find this class, and
 * InitializeComponent builds both installers and adds them to Installers for the install run to
 * process.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace EcommerceTray
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components;

        public ProjectInstaller()
        {
            InitializeComponent();
        }
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null )) { components.Dispose(); }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

            // serviceProcessInstaller1
            this.serviceProcessInstaller1.Account = ServiceAccount.LocalService;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
    
            // serviceInstaller1
            this.serviceInstaller1.ServiceName = "ServicoIntegracaoTray";
     
            this.Installers.AddRange( new System.Configuration.Install.Installer[] { this.serviceProcessInstaller1,
            this.serviceInstaller1} );
        }
        
        #region Declarações privadas

        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        #endregion

    }
}
