using System;
using System.Collections.Generic;
using System.IO;
using Syvevo;

namespace Builder
{
    /// <summary>
    /// Construye Resources/champions.bytes y Resources/logros.bytes a partir de
    /// ResourcesSource/champions.txt y ResourcesSource/logros.txt con las llamadas publicas de la
    /// libreria y su propio guardado cifrado. Se ejecuta desde la raiz del repositorio, con el
    /// servidor de imagenes de stubs/imageserver en marcha (SortOriginales descarga los retratos).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ListaChampions lista = LeerChampions("ResourcesSource/champions.txt");
            lista.GuardarFicheroCifrado(new FileInfo("Resources/champions.bytes"));

            Logroneitor logros = LeerLogros("ResourcesSource/logros.txt");
            logros.GuardarFicheroCifrado(new FileInfo("Resources/logros.bytes"));
        }

        /// <summary>
        /// Las lineas sin comentario (lo que va tras '#') ni espacios en los extremos, sin las vacias.
        /// </summary>
        private static List<string> Lineas(string fichero)
        {
            List<string> lineas = new List<string>();
            foreach (string linea in File.ReadAllLines(fichero))
            {
                string limpia = linea.Split('#')[0].Trim();
                if (limpia.Length > 0) lineas.Add(limpia);
            }
            return lineas;
        }

        /// <summary>
        /// "servidor=URL" y despues "IdChampion;Original;SkinOriginal;NombreChampion" por carta.
        /// </summary>
        private static ListaChampions LeerChampions(string fichero)
        {
            ListaChampions lista = new ListaChampions();
            string servidor = null;
            foreach (string linea in Lineas(fichero))
            {
                if (linea.StartsWith("servidor="))
                {
                    servidor = linea.Substring("servidor=".Length);
                    continue;
                }
                string[] campos = linea.Split(';');
                Champion champ = new Champion();
                champ.IdChampion = int.Parse(campos[0]);
                champ.Original = int.Parse(campos[1]);
                champ.SkinOriginal = bool.Parse(campos[2]);
                champ.NombreChampion = campos[3];
                champ.UrlPortrait = servidor + "/portraits/" + champ.IdChampion + ".png";
                champ.UrlLoadScreen = servidor + "/loading/" + champ.IdChampion + ".png";
                champ.UrlArtwork = champ.UrlLoadScreen;
                lista.Champions.Add(champ.IdChampion, champ);
            }

            lista.FillOriginales();

            // SortOriginales guarda cada retrato en "C:\Champions\<id>.png", que fuera de Windows es un
            // nombre de fichero en el directorio actual: se hace en uno temporal que se borra despues.
            string anterior = Directory.GetCurrentDirectory();
            DirectoryInfo temporal = Directory.CreateTempSubdirectory("retratos");
            Directory.SetCurrentDirectory(temporal.FullName);
            lista.SortOriginales();
            Directory.SetCurrentDirectory(anterior);
            temporal.Delete(true);

            lista.NumChampions = lista.ChampionsOriginal.Count;
            lista.NumCards = lista.Champions.Count;
            return lista;
        }

        /// <summary>
        /// "version=N", una linea "categoria;Nombre;IDCategoria;NombreListado" por categoria y una
        /// "logro;categoria;IDLogro;PuntosLogro;tipo;dato;Condicion;barra;UriImgLogro;UriImgRecompensa;titulo;texto"
        /// por logro (la cabecera de logros.txt explica cada campo).
        /// </summary>
        private static Logroneitor LeerLogros(string fichero)
        {
            Logroneitor logroneitor = new Logroneitor();
            Dictionary<string, CategoriaLogros> categorias = new Dictionary<string, CategoriaLogros>();
            Dictionary<string, List<Logro>> listados = new Dictionary<string, List<Logro>>();
            foreach (string linea in Lineas(fichero))
            {
                if (linea.StartsWith("version="))
                {
                    logroneitor.VersionLogros = int.Parse(linea.Substring("version=".Length));
                    continue;
                }
                string[] campos = linea.Split(';');
                if (campos[0] == "categoria")
                {
                    CategoriaLogros categoria = new CategoriaLogros();
                    categoria.IDCategoria = int.Parse(campos[2]);
                    categoria.NombreListado = campos[3];
                    categorias.Add(campos[1], categoria);
                    listados.Add(campos[1], new List<Logro>());
                    continue;
                }

                Logro logro = new Logro();
                logro.IDLogro = int.Parse(campos[2]);
                logro.PuntosLogro = int.Parse(campos[3]);
                logro.HasBarraProgreso = campos[7] == "si";
                logro.UriImgLogro = campos[8];
                logro.HasRecompensa = campos[9].Length > 0;
                logro.UriImgRecompensa = logro.HasRecompensa ? campos[9] : null;
                if (campos[4] == "simple")
                {
                    logro.Simple = true;
                    logro.NombrePropiedad = campos[5];
                    logro.Condicion = int.Parse(campos[6]);
                }
                else
                {
                    logro.MetaLogro = campos[4] == "meta";
                    logro.Requisitos = new List<int>(Array.ConvertAll(campos[5].Split(','), int.Parse));
                    // La ruta de LastSolvedState usa EstadoLista sin crearla.
                    logro.EstadoLista = new List<int>();
                    logro.CalcCondicionForList();
                }
                listados[campos[1]].Add(logro);
            }

            // El setter de Logros calcula las paginas de tres placas.
            foreach (KeyValuePair<string, CategoriaLogros> par in categorias)
                par.Value.Logros = listados[par.Key];

            logroneitor.General = categorias["General"];
            logroneitor.Games = categorias["Games"];
            logroneitor.Score = categorias["Score"];
            logroneitor.Lore = categorias["Lore"];
            logroneitor.Challenge = categorias["Challenge"];
            return logroneitor;
        }
    }
}
