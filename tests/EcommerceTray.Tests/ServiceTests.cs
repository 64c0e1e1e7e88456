/*
 * Starts the built program as an outside process, under mono-service or with mono in console mode,
 * in a temporary folder whose fresh erp-demo.db holds one simple product. It then reads the log
 * and the status rows the run leaves behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace EcommerceTray.Tests
{
    /// <summary>
    /// The program as a user starts it: EcommerceTray.exe with its shipped settings, run in a folder
    /// holding a fresh erp-demo.db, under mono-service or in the console.
    /// </summary>
    public class ServiceTests
    {
        private static readonly string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EcommerceTray.exe");

        private static string NewFolder(string tag)
        {
            string folder = Path.Combine(Path.GetTempPath(), "ecommercetray-run-" + tag);
            Directory.CreateDirectory(folder);
            // Create also points Global.connectionString at this file, so TestDatabase.Query later
            // reads the program's own database.
            TestDatabase.Create(Rows.SimpleProduct(tag, 10), Path.Combine(folder, "erp-demo.db"));
            return folder;
        }

        private static Process Start(string folder, string fileName, string arguments) =>
            Process.Start(new ProcessStartInfo(fileName, arguments) { WorkingDirectory = folder, UseShellExecute = false });

        [Fact]
        public void ServiceStartsRunsThePassesAndStopsUnderTheServiceHost()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = NewFolder(tag), log = Path.Combine(folder, "EcommerceTray.log");
            // The lock file sits in the run's folder, so separate runs don't share one.
            Process service = Start(folder, "mono-service", $"--debug -l:{Path.Combine(folder, "service.lock")} {exe}");

            // Polls every half second for up to 30 seconds until the price pass's end line
            // appears, which marks one full cycle.
            for (int i = 0; i < 60 && !(File.Exists(log) && File.ReadAllText(log).Contains("Preço Produto > Fim")); i++)
            {
                Thread.Sleep(500);
            }
            // SIGTERM goes through kill, so the host stops the service as a user would; the
            // service must then exit within 20 seconds.
            Start(folder, "kill", "-TERM " + service.Id).WaitForExit();
            Assert.True(service.WaitForExit(20000));

            string text = File.ReadAllText(log);
            // Each log line starts with a prefix ending in " - ", and the first message after it
            // must be the start line.
            Assert.StartsWith("SERVIÇO INICIALIZADO", text.Substring(text.IndexOf(" - ") + 3));
            Assert.Contains("Produto criado", text);
            Assert.Contains("SERVIÇO PARADO", text);
        }

        [Fact]
        public void DepurarRunsOneWholeCycleInTheConsole()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = NewFolder(tag);
            Process run = Start(folder, "mono", exe + " depurar");
            // In depurar mode the program exits on its own after one cycle, within two minutes and
            // with exit code 0.
            Assert.True(run.WaitForExit(120000));
            Assert.Equal(0, run.ExitCode);

            string text = File.ReadAllText(Path.Combine(folder, "EcommerceTray.log"));
            Assert.Contains("Preço Produto > Fim", text);
            Assert.DoesNotContain("SERVIÇO INICIALIZADO", text);
            var status = TestDatabase.Query("SELECT TIPOTABELA, STATUS FROM EC_SINC_STATUS").Select(r => r["TIPOTABELA"] + r["STATUS"]).OrderBy(s => s);
            // Each entry is the table type with its status letter appended, so "ESTOQUES" is
            // ESTOQUE with S, and each table has one sent row.
            Assert.Equal(new[] { "ESTOQUES", "PRECOS", "PRODUTOSS" }, status);
        }
    }
}
