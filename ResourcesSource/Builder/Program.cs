using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using Syvevo;

namespace Builder
{
    /// <summary>
    /// Construye Resources/champions.bytes y Resources/logros.bytes a partir de
    /// ResourcesSource/champions.txt y ResourcesSource/logros.txt, solo con las llamadas publicas
    /// de la libreria (ListaChampions, Logroneitor, CategoriaLogros, Logro) y su propio guardado
    /// cifrado. SortOriginales descarga cada UrlPortrait, asi que el servidor de imagenes de
    /// stubs/imageserver tiene que estar en marcha.
    /// </summary>
    public static class Program
    {
        private const string Separador = ";";

        public static int Main(string[] args)
        {
            string raiz = args.Length > 0 ? Path.GetFullPath(args[0]) : BuscarRaiz();
            if (raiz == null)
            {
                Console.Error.WriteLine("No encuentro ResourcesSource/champions.txt; pasa la raiz del repositorio como argumento.");
                return 2;
            }

            string fuentes = Path.Combine(raiz, "ResourcesSource");
            string destino = Path.Combine(raiz, "Resources");
            Directory.CreateDirectory(destino);

            try
            {
                List<Champion> cartas = LeerChampions(Path.Combine(fuentes, "champions.txt"));
                ListaChampions lista = ConstruirListaChampions(cartas);
                FileInfo ficheroChampions = new FileInfo(Path.Combine(destino, "champions.bytes"));
                lista.GuardarFicheroCifrado(ficheroChampions);
                Console.WriteLine("champions.bytes: " + lista.NumChampions + " originales, " + lista.NumCards + " cartas.");

                Logroneitor logros = LeerLogros(Path.Combine(fuentes, "logros.txt"), cartas);
                FileInfo ficheroLogros = new FileInfo(Path.Combine(destino, "logros.bytes"));
                logros.GuardarFicheroCifrado(ficheroLogros);
                Console.WriteLine("logros.bytes: General " + logros.General.Logros.Count + ", Games " + logros.Games.Logros.Count
                    + ", Score " + logros.Score.Logros.Count + ", Lore " + logros.Lore.Logros.Count
                    + ", Challenge " + logros.Challenge.Logros.Count + ".");

                List<string> faltan = ComprobarImagenes(destino, cartas, logros);
                foreach (string ruta in faltan)
                    Console.Error.WriteLine("Falta la imagen Resources/" + ruta);
                return faltan.Count == 0 ? 0 : 1;
            }
            catch (FormatException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 2;
            }
        }

        /// <summary>
        /// Sube desde el directorio actual hasta el que contiene ResourcesSource/champions.txt.
        /// </summary>
        private static string BuscarRaiz()
        {
            DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (dir != null)
            {
                if (File.Exists(Path.Combine(dir.FullName, "ResourcesSource", "champions.txt")))
                    return dir.FullName;
                dir = dir.Parent;
            }
            return null;
        }

        /// <summary>
        /// Quita el comentario (desde '#') y los espacios de los extremos.
        /// </summary>
        private static string Limpiar(string linea)
        {
            int comentario = linea.IndexOf('#');
            if (comentario >= 0)
                linea = linea.Substring(0, comentario);
            return linea.Trim();
        }

        private static FormatException Error(string fichero, int numLinea, string mensaje)
        {
            return new FormatException(Path.GetFileName(fichero) + ":" + numLinea + ": " + mensaje);
        }

        private static int Entero(string texto, string fichero, int numLinea)
        {
            int valor;
            if (!int.TryParse(texto.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out valor))
                throw Error(fichero, numLinea, "'" + texto + "' no es un entero");
            return valor;
        }

        private static bool Booleano(string texto, string fichero, int numLinea)
        {
            switch (texto.Trim().ToLowerInvariant())
            {
                case "true":
                case "si":
                    return true;
                case "false":
                case "no":
                    return false;
            }
            throw Error(fichero, numLinea, "'" + texto + "' no es true/false ni si/no");
        }

        private static List<int> ListaEnteros(string texto, string fichero, int numLinea)
        {
            List<int> retorno = new List<int>();
            foreach (string parte in texto.Split(','))
                retorno.Add(Entero(parte, fichero, numLinea));
            return retorno;
        }

        #region champions
        /// <summary>
        /// Lineas "IdChampion;Original;SkinOriginal;NombreChampion" y una "servidor=URL" antes de
        /// ellas. Las URL de cada carta salen del servidor y de su IdChampion.
        /// </summary>
        private static List<Champion> LeerChampions(string fichero)
        {
            List<Champion> cartas = new List<Champion>();
            string servidor = null;
            HashSet<int> ids = new HashSet<int>();
            Dictionary<int, Champion> originales = new Dictionary<int, Champion>();
            HashSet<string> nombres = new HashSet<string>(StringComparer.Ordinal);

            string[] lineas = File.ReadAllLines(fichero);
            for (int i = 0; i < lineas.Length; i++)
            {
                string linea = Limpiar(lineas[i]);
                if (linea.Length == 0) continue;

                if (linea.StartsWith("servidor=", StringComparison.Ordinal))
                {
                    servidor = linea.Substring("servidor=".Length).TrimEnd('/');
                    continue;
                }
                if (servidor == null)
                    throw Error(fichero, i + 1, "falta la linea servidor= antes de las cartas");

                string[] campos = linea.Split(Separador);
                if (campos.Length != 4)
                    throw Error(fichero, i + 1, "se esperaban 4 campos: IdChampion;Original;SkinOriginal;NombreChampion");

                Champion champ = new Champion();
                champ.IdChampion = Entero(campos[0], fichero, i + 1);
                champ.Original = Entero(campos[1], fichero, i + 1);
                champ.SkinOriginal = Booleano(campos[2], fichero, i + 1);
                champ.NombreChampion = campos[3].Trim();
                champ.UrlPortrait = servidor + "/portraits/" + champ.IdChampion + ".png";
                champ.UrlLoadScreen = servidor + "/loading/" + champ.IdChampion + ".png";
                champ.UrlArtwork = champ.UrlLoadScreen;

                if (champ.NombreChampion.Length == 0)
                    throw Error(fichero, i + 1, "NombreChampion vacio");
                if (!ids.Add(champ.IdChampion))
                    throw Error(fichero, i + 1, "IdChampion repetido: " + champ.IdChampion);

                if (champ.SkinOriginal)
                {
                    // FillOriginales indexa por Original y SortOriginales por nombre: los dos
                    // tienen que ser unicos entre los originales.
                    if (originales.ContainsKey(champ.Original))
                        throw Error(fichero, i + 1, "Original repetido entre los originales: " + champ.Original);
                    if (!nombres.Add(champ.NombreChampion))
                        throw Error(fichero, i + 1, "NombreChampion repetido entre los originales: " + champ.NombreChampion);
                    originales.Add(champ.Original, champ);
                }
                cartas.Add(champ);
            }

            foreach (Champion champ in cartas)
            {
                if (!champ.SkinOriginal && !originales.ContainsKey(champ.Original))
                    throw new FormatException(Path.GetFileName(fichero) + ": la skin " + champ.IdChampion + " apunta al Original " + champ.Original + ", que no tiene original");
            }

            // FillCuarentaPortraits reparte 40 retratos distintos al empezar y deja al menos uno
            // por desbloquear.
            if (originales.Count < 41)
                throw new FormatException(Path.GetFileName(fichero) + ": hacen falta al menos 41 originales y hay " + originales.Count);

            return cartas;
        }

        /// <summary>
        /// Champions por IdChampion, FillOriginales, SortOriginales (que descarga los retratos) y
        /// los contadores: NumChampions son los originales y NumCards todas las cartas.
        /// </summary>
        private static ListaChampions ConstruirListaChampions(List<Champion> cartas)
        {
            ListaChampions lista = new ListaChampions();
            foreach (Champion champ in cartas)
                lista.Champions.Add(champ.IdChampion, champ);

            lista.FillOriginales();

            // SortOriginales guarda cada retrato en "C:\Champions\<id>.png", que fuera de Windows
            // es un nombre de fichero en el directorio actual: se hace en uno temporal que se
            // borra despues.
            string temporal = Path.Combine(Path.GetTempPath(), "ResourcesBuilder-" + Guid.NewGuid().ToString("N"));
            string anterior = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(temporal);
            try
            {
                Directory.SetCurrentDirectory(temporal);
                lista.SortOriginales();
            }
            catch (WebException ex)
            {
                throw new FormatException("No se pudo descargar un retrato (" + ex.Message + "). Arranca antes el servidor de imagenes: "
                    + "python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs/imageserver");
            }
            finally
            {
                Directory.SetCurrentDirectory(anterior);
                Directory.Delete(temporal, true);
            }

            lista.NumChampions = lista.ChampionsOriginal.Count;
            lista.NumCards = lista.Champions.Count;
            return lista;
        }
        #endregion

        #region logros
        private static readonly string[] Categorias = { "General", "Games", "Score", "Lore", "Challenge" };

        /// <summary>
        /// Lineas "version=N", "categoria;..." y "logro;..." (ver la cabecera de logros.txt).
        /// </summary>
        private static Logroneitor LeerLogros(string fichero, List<Champion> cartas)
        {
            Logroneitor logroneitor = new Logroneitor();
            Dictionary<string, CategoriaLogros> categorias = new Dictionary<string, CategoriaLogros>();
            Dictionary<string, List<Logro>> listados = new Dictionary<string, List<Logro>>();
            Dictionary<int, string> categoriaDeLogro = new Dictionary<int, string>();
            List<KeyValuePair<int, Logro>> conRequisitos = new List<KeyValuePair<int, Logro>>();

            HashSet<int> idsCartas = new HashSet<int>();
            foreach (Champion champ in cartas)
                idsCartas.Add(champ.IdChampion);

            string[] lineas = File.ReadAllLines(fichero);
            for (int i = 0; i < lineas.Length; i++)
            {
                string linea = Limpiar(lineas[i]);
                if (linea.Length == 0) continue;

                if (linea.StartsWith("version=", StringComparison.Ordinal))
                {
                    logroneitor.VersionLogros = Entero(linea.Substring("version=".Length), fichero, i + 1);
                    continue;
                }

                string[] campos = linea.Split(Separador);
                string nombreCategoria = campos.Length > 1 ? campos[1].Trim() : string.Empty;

                if (campos[0] == "categoria")
                {
                    if (campos.Length != 4)
                        throw Error(fichero, i + 1, "se esperaban 4 campos: categoria;<categoria>;IDCategoria;NombreListado");
                    if (Array.IndexOf(Categorias, nombreCategoria) < 0)
                        throw Error(fichero, i + 1, "categoria desconocida: " + nombreCategoria);
                    if (categorias.ContainsKey(nombreCategoria))
                        throw Error(fichero, i + 1, "categoria repetida: " + nombreCategoria);

                    CategoriaLogros categoria = new CategoriaLogros();
                    categoria.IDCategoria = Entero(campos[2], fichero, i + 1);
                    categoria.NombreListado = campos[3].Trim();
                    categorias.Add(nombreCategoria, categoria);
                    listados.Add(nombreCategoria, new List<Logro>());
                }
                else if (campos[0] == "logro")
                {
                    if (campos.Length != 12)
                        throw Error(fichero, i + 1, "se esperaban 12 campos en un logro");
                    if (!listados.ContainsKey(nombreCategoria))
                        throw Error(fichero, i + 1, "categoria sin declarar: " + nombreCategoria);

                    Logro logro = LeerLogro(campos, fichero, i + 1);

                    // Las placas ocultan los ID mayores de 300 hasta completarlos, y
                    // UpdateChallenge solo conoce del 301 al 307.
                    bool challenge = nombreCategoria == "Challenge";
                    if (challenge && (logro.IDLogro < 301 || logro.IDLogro > 307))
                        throw Error(fichero, i + 1, "los logros de Challenge van del 301 al 307");
                    if (!challenge && logro.IDLogro >= 300)
                        throw Error(fichero, i + 1, "fuera de Challenge los ID van por debajo de 300");
                    if (categoriaDeLogro.ContainsKey(logro.IDLogro))
                        throw Error(fichero, i + 1, "IDLogro repetido: " + logro.IDLogro);

                    categoriaDeLogro.Add(logro.IDLogro, nombreCategoria);
                    listados[nombreCategoria].Add(logro);
                    if (logro.Requisitos != null)
                        conRequisitos.Add(new KeyValuePair<int, Logro>(i + 1, logro));
                }
                else
                {
                    throw Error(fichero, i + 1, "linea desconocida: " + campos[0]);
                }
            }

            // Requisitos: IdChampion existentes en las listas, y en los meta logros de General,
            // Games o Score, que son las categorias que recorre Logro.UpdateStatus.
            foreach (KeyValuePair<int, Logro> par in conRequisitos)
            {
                Logro logro = par.Value;
                foreach (int requisito in logro.Requisitos)
                {
                    if (!logro.MetaLogro && !idsCartas.Contains(requisito))
                        throw Error(fichero, par.Key, "el requisito " + requisito + " no es un IdChampion");
                    if (logro.MetaLogro)
                    {
                        string categoria;
                        if (!categoriaDeLogro.TryGetValue(requisito, out categoria)
                            || (categoria != "General" && categoria != "Games" && categoria != "Score"))
                            throw Error(fichero, par.Key, "el requisito " + requisito + " no es un logro de General, Games o Score");
                    }
                }
            }

            foreach (string nombre in Categorias)
            {
                if (!categorias.ContainsKey(nombre) || listados[nombre].Count == 0)
                    throw new FormatException(Path.GetFileName(fichero) + ": la categoria " + nombre + " falta o no tiene logros");

                // El setter de Logros calcula las paginas de tres placas.
                categorias[nombre].Logros = listados[nombre];
            }

            logroneitor.General = categorias["General"];
            logroneitor.Games = categorias["Games"];
            logroneitor.Score = categorias["Score"];
            logroneitor.Lore = categorias["Lore"];
            logroneitor.Challenge = categorias["Challenge"];
            return logroneitor;
        }

        /// <summary>
        /// logro;categoria;IDLogro;PuntosLogro;tipo;dato;Condicion;barra;UriImgLogro;UriImgRecompensa;titulo;texto
        /// </summary>
        private static Logro LeerLogro(string[] campos, string fichero, int numLinea)
        {
            Logro logro = new Logro();
            logro.IDLogro = Entero(campos[2], fichero, numLinea);
            logro.PuntosLogro = Entero(campos[3], fichero, numLinea);
            logro.HasBarraProgreso = Booleano(campos[7], fichero, numLinea);
            logro.UriImgLogro = campos[8].Trim();
            if (logro.UriImgLogro.Length == 0)
                throw Error(fichero, numLinea, "falta UriImgLogro");

            string recompensa = campos[9].Trim();
            logro.HasRecompensa = recompensa.Length > 0;
            logro.UriImgRecompensa = logro.HasRecompensa ? recompensa : null;

            string tipo = campos[4].Trim();
            string dato = campos[5].Trim();
            switch (tipo)
            {
                case "simple":
                    {
                        // UpdateStatus lee la propiedad por reflexion: tiene que ser publica y int
                        // o bool.
                        PropertyInfo info = typeof(GameState).GetProperty(dato);
                        if (info == null || (info.PropertyType != typeof(int) && info.PropertyType != typeof(bool)))
                            throw Error(fichero, numLinea, "'" + dato + "' no es una propiedad publica int o bool de GameState");
                        logro.Simple = true;
                        logro.MetaLogro = false;
                        logro.NombrePropiedad = dato;
                        logro.Condicion = Entero(campos[6], fichero, numLinea);
                        if (logro.Condicion <= 0)
                            throw Error(fichero, numLinea, "la Condicion tiene que ser mayor que 0");
                        break;
                    }
                case "lista":
                case "meta":
                    {
                        if (campos[6].Trim().Length > 0)
                            throw Error(fichero, numLinea, "en lista y meta la Condicion va vacia");
                        logro.Simple = false;
                        logro.MetaLogro = tipo == "meta";
                        logro.Requisitos = ListaEnteros(dato, fichero, numLinea);
                        // La ruta de LasSolvedState usa EstadoLista sin crearla.
                        logro.EstadoLista = new List<int>();
                        logro.CalcCondicionForList();
                        break;
                    }
                default:
                    throw Error(fichero, numLinea, "tipo desconocido: " + tipo + " (simple, lista o meta)");
            }
            return logro;
        }
        #endregion

        #region imagenes
        /// <summary>
        /// Las imagenes de Resources que piden los datos: retratos de los originales, titulos de
        /// los logros y recompensas.
        /// </summary>
        private static List<string> ComprobarImagenes(string destino, List<Champion> cartas, Logroneitor logros)
        {
            List<string> rutas = new List<string>();
            foreach (Champion champ in cartas)
            {
                if (!champ.SkinOriginal) continue;
                for (int calidad = 0; calidad <= 2; calidad++)
                    rutas.Add("Portraits/" + calidad + "/" + champ.IdChampion + ".png");
            }

            CategoriaLogros[] categorias = { logros.General, logros.Games, logros.Score, logros.Lore, logros.Challenge };
            foreach (CategoriaLogros categoria in categorias)
            {
                foreach (Logro logro in categoria.Logros)
                {
                    for (int calidad = 0; calidad <= 1; calidad++)
                    {
                        rutas.Add("TextosLogros/g/" + calidad + "/" + logro.UriImgLogro + ".png");
                        rutas.Add("TextosLogros/n/" + calidad + "/" + logro.UriImgLogro + ".png");
                        if (logro.HasRecompensa)
                            rutas.Add("Recompensas/" + calidad + "/" + logro.UriImgRecompensa + ".png");
                    }
                }
            }

            List<string> faltan = new List<string>();
            foreach (string ruta in rutas)
            {
                if (!File.Exists(Path.Combine(destino, ruta)))
                    faltan.Add(ruta);
            }
            return faltan;
        }
        #endregion
    }
}
