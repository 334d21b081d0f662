using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs the example host (the README's start command) on a data folder with a list of
    /// commands, as a user would, and returns what it printed. The image-server stand-in is started
    /// once if nothing is listening on its port.
    /// </summary>
    internal static class Host
    {
        private static readonly string Raiz = BuscarRaiz();
        private static Process _servidor;

        private static string BuscarRaiz()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "imageserver")))
                dir = dir.Parent;
            return dir.FullName;
        }

        private static bool Escuchando()
        {
            try
            {
                using (TcpClient cliente = new TcpClient())
                {
                    cliente.Connect("127.0.0.1", 8765);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static void ArrancarServidor()
        {
            if (_servidor != null || Escuchando()) return;
            _servidor = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1 --directory stubs/imageserver")
            {
                WorkingDirectory = Raiz,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            AppDomain.CurrentDomain.ProcessExit += (s, e) => _servidor.Kill();
            for (int i = 0; i < 100 && !Escuchando(); i++) Thread.Sleep(100);
        }

        public static string NuevaCarpeta()
        {
            return Directory.CreateTempSubdirectory("quiz").FullName;
        }

        public static string Run(string data, string comandos, string opciones = "")
        {
            ArrancarServidor();
            ProcessStartInfo inicio = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll") + " --data " + data + " " + opciones)
            {
                WorkingDirectory = Raiz,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process host = Process.Start(inicio))
            {
                host.StandardInput.Write(comandos.Replace("; ", "\n") + "\n");
                host.StandardInput.Close();
                string salida = host.StandardOutput.ReadToEnd();
                string errores = host.StandardError.ReadToEnd();
                host.WaitForExit();
                return salida + errores;
            }
        }

        /// <summary>The lines of the last `screen` block.</summary>
        public static string Pantalla(string salida)
        {
            int inicio = salida.LastIndexOf("screen: scene", StringComparison.Ordinal);
            int fin = salida.IndexOf("end screen", inicio, StringComparison.Ordinal);
            return salida.Substring(inicio, fin - inicio);
        }
    }
}
