using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Syvevo;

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

        /// <summary>Whether the screen shows a button drawn with that texture (the last part of its path).</summary>
        public static bool Boton(string pantalla, string textura)
        {
            return Regex.IsMatch(pantalla, @"^Button \S+ \S*/" + Regex.Escape(textura) + @"( ""[^""]*"")?( visible=\S+)?$", RegexOptions.Multiline);
        }

        /// <summary>The objects with a collider on the screen: name, tag and the centre of their rect.</summary>
        public static List<(string Nombre, string Tag, int X, int Y)> Colliders(string pantalla)
        {
            List<(string, string, int, int)> lista = new List<(string, string, int, int)>();
            foreach (Match m in Regex.Matches(pantalla, @"^collider (\S+) tag=(\S+) (-?\d+),(-?\d+),(\d+),(\d+)", RegexOptions.Multiline))
            {
                int x = int.Parse(m.Groups[3].Value), y = int.Parse(m.Groups[4].Value);
                lista.Add((m.Groups[1].Value, m.Groups[2].Value, x + int.Parse(m.Groups[5].Value) / 2, y + int.Parse(m.Groups[6].Value) / 2));
            }
            return lista;
        }

        /// <summary>Changes the player's save (blahNew.sstf) of a data folder through the game's own save code.</summary>
        public static GameState Partida(string data, Action<GameState> cambio = null)
        {
            FileInfo fichero = new FileInfo(Path.Combine(data, "blahNew.sstf"));
            GameState estado = new GameState(1);
            estado.CargarFicheroCifrado(fichero);
            if (cambio != null)
            {
                cambio(estado);
                estado.GuardarFicheroCifrado(fichero);
            }
            return estado;
        }

        /// <summary>Changes the achievements save (user.sstf) of a data folder.</summary>
        public static Logroneitor Logros(string data, Action<Logroneitor> cambio = null)
        {
            FileInfo fichero = new FileInfo(Path.Combine(data, "user.sstf"));
            Logroneitor logros = new Logroneitor();
            logros.CargarFicheroCifrado(fichero);
            if (cambio != null)
            {
                cambio(logros);
                logros.GuardarFicheroCifrado(fichero);
            }
            return logros;
        }

        /// <summary>The character list saved in a data folder (championsNew.sstf).</summary>
        public static ListaChampions Champions(string data, Action<ListaChampions> cambio = null)
        {
            FileInfo fichero = new FileInfo(Path.Combine(data, "championsNew.sstf"));
            ListaChampions lista = new ListaChampions();
            lista.CargarFicheroCifrado(fichero);
            if (cambio != null)
            {
                cambio(lista);
                lista.GuardarFicheroCifrado(fichero);
            }
            return lista;
        }
    }
}
