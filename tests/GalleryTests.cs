/*
 * Drives the character gallery through the host and checks its layout and motion by reading the
 * collider lines each screen dump prints. Partida builds a save with classic mode open, one
 * classic win and a set portrait list, and it can also add the Animacion preference so that taps
 * land within the frame. Objetos parses each collider line into a record holding its rectangle and
 * texture. Cartas and Tile pick the card or tile colliders out of that list, and Pantallas splits
 * the output into screen blocks. The tests compare positions, textures and buttons between blocks,
 * then inspect the cache and shared files left in the data folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syvevo;
using Xunit;

namespace Tests
{
    /// <summary>The character gallery (Champions scene), opened from the menu with classic mode
    /// unlocked and a classic game won.</summary>
    public class GalleryTests
    {
        /// <summary>
        /// Menu waits 70 frames for the page to slide in. MenuAlInstante waits 2, and every test
        /// that uses it runs on a folder from Partida(true).
        /// </summary>
        private const string Menu = "frames 50; click BotonPlay; frames 70; click champions; frames 5; ";
        private const string MenuAlInstante = "frames 50; click BotonPlay; frames 2; click champions; frames 5; ";
        // With "Animacion" not 0 the camera pans and zooms within the frame of the tap.
        private const string ZoomEnUno = "click 93 111; doubleclick 231 388; frames 2; ";
        /// <summary>
        /// Descargada is the texture a card shows when its picture comes from the image server on
        /// port 8765. Bloqueada is what a locked card shows.
        /// </summary>
        private const string Descargada = "http://127.0.0.1:8765/loading/1.png";
        private const string Bloqueada = "LoadingChamp/1/loadingChamp";

        /// <summary>
        /// X and Y are the smallest coordinates of the rectangle and Ancho and Alto its size.
        /// Records compare by value, which the drag test uses to show a single card did not move.
        /// </summary>
        private record Objeto(string Nombre, string Tag, int X, int Y, int Ancho, int Alto, string Textura)
        {
            /// <summary>
            /// Integer division rounds down, so a width of 231 puts the centre 115 past X.
            /// </summary>
            public int CentroX => X + Ancho / 2;
            public int CentroY => Y + Alto / 2;
        }

        /// <summary>A save as a classic game won leaves it (Game.UnlockOne works out the locked
        /// cards from the unlocked portraits), with character 1 (three cards) and 81 (one card)
        /// unlocked and 27 locked.</summary>
        private static string Partida(bool alInstante)
        {
            string data = Host.NuevaCarpeta();
            // One run of a single frame lets the host write the saves that the edit below loads
            // and rewrites.
            Host.Run(data, "frames 1");
            ListaChampions lista = Host.Champions(data);
            Host.Partida(data, e =>
            {
                // Removes 1, 27 and 81 wherever they stood and appends 1 and 81. Whatever the
                // fresh save held, 27 is then the only one of the three left locked.
                List<int> retratos = e.UnlockedPortrait.Where(id => id != 1 && id != 27 && id != 81).Concat(new[] { 1, 81 }).ToList();
                e.UnlockedPortrait = retratos;
                e.NumUnlockedPortrait = retratos.Count;
                e.AvailablePortrait = lista.FillAvailablePortraits(retratos);
                // Unlocked copies the portraits, so only their extra cards stay locked.
                // AvailableLoading is worked out from both lists, which is why it comes after
                // Unlocked.
                e.Unlocked = new List<int>(retratos);
                e.NumUnlocked = retratos.Count;
                e.AvailableLoading = lista.AvailableForClasicMode(retratos, e.Unlocked);
                e.UnlockClasicMode = true;
                e.GamesNormalWon = 1;
            });
            // Adds a tab-separated Animacion entry of 1 to the preferences file, after the saves
            // are written.
            if (alInstante) File.AppendAllText(Path.Combine(data, "PlayerPrefs.txt"), "Animacion\t1\n");
            return data;
        }

        private static List<Objeto> Objetos(string pantalla)
        {
            // A collider line holds the name, tag, X, Y, width, height and texture. The lazy .+?
            // lets a name contain spaces, as card names do, and X and Y may be negative.
            return Regex.Matches(pantalla, @"^collider (.+?) tag=(\S+) (-?\d+),(-?\d+),(\d+),(\d+) (\S+)$", RegexOptions.Multiline)
                .Select(m => new Objeto(m.Groups[1].Value, m.Groups[2].Value, int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value),
                    int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value), m.Groups[7].Value))
                .ToList();
        }

        private static List<Objeto> Cartas(string pantalla)
        {
            // Nearest first: the front card is the largest on the screen.
            return Objetos(pantalla).Where(o => o.Tag == "TileRectangular").OrderByDescending(o => o.Ancho).ToList();
        }

        private static Objeto Tile(string pantalla, string nombre)
        {
            // Single fails the test if the named tile is missing or appears twice.
            return Objetos(pantalla).Single(o => o.Tag == "TileCuadrado" && o.Nombre == nombre);
        }

        /// <summary>The screen blocks in the order printed.</summary>
        private static List<string> Pantallas(string salida)
        {
            // Singleline lets the dot span lines, and the lazy .*? stops each match at the first
            // end screen, giving one block per match.
            return Regex.Matches(salida, "screen: scene.*?end screen", RegexOptions.Singleline).Select(m => m.Value).ToList();
        }

        [Fact]
        public void OpenLaysATilePerOriginalInTenColumnsWithThePortraitsOfTheUnlocked()
        {
            string data = Partida(false);
            string salida = Host.Run(data, Menu + "screen");

            Assert.Contains("Loaded scene Champions", salida);
            string pantalla = Host.Pantalla(salida);
            GameState estado = Host.Partida(data);
            ListaChampions lista = Host.Champions(data);
            List<Objeto> tiles = Objetos(pantalla).Where(o => o.Tag == "TileCuadrado").ToList();
            Assert.True(tiles.Count >= 4);
            foreach (Objeto tile in tiles)
            {
                int id = int.Parse(tile.Nombre);
                // An unlocked id shows its own portrait and a locked one the shared placeholder.
                // The next assert requires the placeholder at least once, as 27 is locked.
                Assert.Equal(estado.UnlockedPortrait.Contains(id) ? "Portraits/1/" + id : "PortraitMode/1/1", tile.Textura);
            }
            Assert.Contains(tiles, t => t.Textura == "PortraitMode/1/1");

            // In the order of the originals, ten a row: the eleventh lies under the first.
            string Original(int i) => ((Champion)lista.ChampionsOriginal[i]).Original.ToString();
            // Tiles are named after each original's Original value. The first, second and eleventh
            // entries of ChampionsOriginal fix the row and column checks.
            Objeto primero = Tile(pantalla, Original(0)), segundo = Tile(pantalla, Original(1)), undecimo = Tile(pantalla, Original(10));
            Assert.Equal(primero.Y, segundo.Y);
            Assert.True(segundo.X > primero.X);
            // The same X as the first tile and a larger Y put the eleventh tile in the next row,
            // so a row holds ten.
            Assert.Equal(primero.X, undecimo.X);
            Assert.True(undecimo.Y > primero.Y);
        }

        [Fact]
        public void ATapPansOverTheTileInStepsOrAtOnce()
        {
            // Three screens of tile 1: before the tap at (93, 111), 3 frames into the pan, and 40
            // frames later once it has settled.
            string pasos = Host.Run(Partida(false), Menu + "screen; click 93 111; frames 3; screen; frames 40; screen");
            List<string> pantallas = Pantallas(pasos);
            Objeto antes = Tile(pantallas[0], "1"), moviendo = Tile(pantallas[1], "1"), despues = Tile(pantallas[2], "1");
            Assert.True(antes.X < 93 && 93 < antes.X + antes.Ancho && antes.Y < 111 && 111 < antes.Y + antes.Alto);
            // The centre partway through the pan lies strictly between the start and the end, so
            // the pan moves in steps.
            Assert.True(moviendo.CentroX > antes.CentroX && moviendo.CentroX < despues.CentroX);
            // Within one step (1 unit, 23 px) of the middle of the screen.
            Assert.InRange(despues.CentroX, 240 - 23, 240 + 23);
            Assert.InRange(despues.CentroY, 400 - 23, 400 + 23);
            // A single tap pans without zooming, so the width is unchanged.
            Assert.Equal(antes.Ancho, despues.Ancho);

            // With Animacion set, the same tap must reach the same final centre within the frame
            // of the tap.
            string pantalla = Host.Pantalla(Host.Run(Partida(true), MenuAlInstante + "click 93 111; screen"));
            Assert.Equal((despues.CentroX, despues.CentroY), (Tile(pantalla, "1").CentroX, Tile(pantalla, "1").CentroY));
        }

        [Fact]
        public void ADoubleTapOnAnUnlockedCharacterZoomsOnItsCardsAndALockedOneDoesNothing()
        {
            string data = Partida(true);
            // 27 is locked: the tap pans to it but nothing zooms; then 1, left of it, and a double tap.
            string salida = Host.Run(data, MenuAlInstante + "doubleclick 347 111; frames 2; screen; click 40 388; doubleclick 231 388; frames 2; screen");
            List<string> pantallas = Pantallas(salida);
            // 27 still shows the placeholder. No cards and no wallpaper button mean the double tap
            // did not zoom.
            Assert.Equal("PortraitMode/1/1", Tile(pantallas[0], "27").Textura);
            Assert.Empty(Cartas(pantallas[0]));
            Assert.False(Host.Boton(pantallas[0], "wallme"));

            List<Objeto> cartas = Cartas(pantallas[1]);
            // Character 1 has three cards, one downloaded and two locked. They are sorted
            // ordinally because their order on screen depends on which card is in front.
            Assert.Equal(3, cartas.Count);
            Assert.All(cartas, c => Assert.Equal("Aldren Vosk", c.Nombre));
            Assert.Equal(new[] { Bloqueada, Bloqueada, Descargada }, cartas.Select(c => c.Textura).OrderBy(t => t, System.StringComparer.Ordinal));
            // Cartas lists the widest card first, and that front card must sit within one step of
            // the centre.
            Assert.InRange(cartas[0].CentroX, 240 - 23, 240 + 23);
            Assert.DoesNotContain(Objetos(pantallas[1]), o => o.Tag == "TileCuadrado");
            Assert.True(Host.Boton(pantallas[1], "back") && Host.Boton(pantallas[1], "wallme"));
            // The downloaded picture of card 1 is kept in the disk cache under its id.
            Assert.True(File.Exists(Path.Combine(data, "Loading_1.bin")));

            // A second visit takes the picture from the disk cache (a texture decoded from its bytes).
            string otra = Host.Pantalla(Host.Run(data, MenuAlInstante + ZoomEnUno + "screen"));
            // "-" sorts before both texture paths in ordinal order, and the server address is gone
            // from the cards.
            Assert.Equal(new[] { "-", Bloqueada, Bloqueada }, Cartas(otra).Select(c => c.Textura).OrderBy(t => t, System.StringComparer.Ordinal));
        }

        [Fact]
        public void DoubleTapWhileThePanStillStepsZoomsAllTheWayInAndBackOut()
        {
            // The double tap on tile 1 comes right after the menu opens, while the pan still
            // steps. After 70 frames the cards fill the screen, and after back and 70 more frames
            // they are gone.
            string salida = Host.Run(Partida(false), Menu + "doubleclick 93 111; frames 70; screen; click back; frames 70; screen");
            List<string> pantallas = Pantallas(salida);
            Assert.Equal(3, Cartas(pantallas[0]).Count);
            Assert.DoesNotContain(Objetos(pantallas[0]), o => o.Tag == "TileCuadrado");
            Assert.Empty(Cartas(pantallas[1]));
            // Tile 1 is 231 wide again, so the zoom-out ran to its end and did not stop partway.
            Assert.Equal(231, Tile(pantallas[1], "1").Ancho);
        }

        [Fact]
        public void DraggingTheFrontCardBringsTheNextForward()
        {
            // A leftward drag from the centre of the screen: press, two moves and release.
            const string arrastre = "press 240 400; move 200 400; move 150 400; release; frames 2; screen; ";
            // Then back, 81 (under 1, a single card) and the same drag.
            string salida = Host.Run(Partida(true), MenuAlInstante + ZoomEnUno + "screen; " + arrastre + arrastre
                + "click back; frames 2; click 231 642; doubleclick 231 388; frames 2; screen; " + arrastre);
            List<string> pantallas = Pantallas(salida);
            List<string> Orden(int i) => Cartas(pantallas[i]).Select(c => c.Textura).ToList();
            // The front card is listed first. Each drag moves it to the back, so the downloaded
            // card goes from third to second to first.
            Assert.Equal(new[] { Bloqueada, Bloqueada, Descargada }, Orden(0));
            Assert.Equal(new[] { Bloqueada, Descargada, Bloqueada }, Orden(1));
            Assert.Equal(new[] { Descargada, Bloqueada, Bloqueada }, Orden(2));

            Assert.DoesNotContain("Exception", salida);
            Objeto sola = Cartas(pantallas[3]).Single();
            Assert.Equal("http://127.0.0.1:8765/loading/81.png", sola.Textura);
            // With only one card a drag changes nothing: its name, rectangle and texture all stay
            // equal.
            Assert.Equal(sola, Cartas(pantallas[4]).Single());
        }

        [Fact]
        public void BackZoomsOutAndEscapeOffersTheWayToInicio()
        {
            // Back leaves the zoom. Escape on the gallery then offers TapBack, which must load the
            // start scene.
            string salida = Host.Run(Partida(true), MenuAlInstante + ZoomEnUno + "click back; frames 2; screen; key Escape; frames 2; screen; click TapBack; frames 2");
            List<string> pantallas = Pantallas(salida);
            Assert.Empty(Cartas(pantallas[0]));
            // Back restores tile 1's portrait and removes both zoom buttons.
            Assert.Equal("Portraits/1/1", Tile(pantallas[0], "1").Textura);
            Assert.False(Host.Boton(pantallas[0], "back") || Host.Boton(pantallas[0], "wallme"));
            Assert.True(Host.Boton(pantallas[1], "TapBack"));
            // Only output after the TapBack click is searched, so scene loads from before it do
            // not count.
            Assert.Contains("Loaded scene Inicio", salida.Substring(salida.IndexOf("> click TapBack")));
        }

        [Fact]
        public void WallpaperAsksAndYesSharesTheFrontPicture()
        {
            string data = Partida(true);
            // Asks with wallme and declines, then taps the centre twice, which leaves the
            // downloaded picture in front, asks again and accepts.
            string salida = Host.Run(data, MenuAlInstante + ZoomEnUno + "click wallme; frames 2; screen; click no; frames 2; screen; "
                + "press 240 400; release; press 240 400; release; click wallme; frames 2; screen; click yes; frames 2; screen");
            List<string> pantallas = Pantallas(salida);
            foreach (string boton in new[] { "yes", "no", "backoff" })
                Assert.True(Host.Boton(pantallas[0], boton), boton);
            // The name shows only with a picture in front, not the locked placeholder.
            Assert.DoesNotContain("\"Aldren Vosk\"", pantallas[0]);
            // No closes the question and returns to the zoomed cards and their back button.
            Assert.False(Host.Boton(pantallas[1], "yes"));
            Assert.True(Host.Boton(pantallas[1], "back"));
            Assert.Equal(Descargada, Cartas(pantallas[2])[0].Textura);
            Assert.Contains("\"Aldren Vosk\"", pantallas[2]);

            // Yes writes the front picture into Shared/img through the Android WriteFile call and
            // shares that file. Its bytes must equal the image server's source file.
            string fichero = Path.Combine(data, "Shared", "img", "picture.jpg");
            Assert.Contains("Android: WriteFile(" + fichero + ", byte[", salida);
            Assert.Contains("Android: ShareWallIntent(" + fichero + ")", salida);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Raiz(), "stubs", "imageserver", "loading", "1.png")), File.ReadAllBytes(fichero));
            // The question is gone after yes.
            Assert.False(Host.Boton(pantallas[3], "yes"));
        }

        /// <summary>
        /// Walks up from the test binaries to the first folder holding stubs/imageserver, where the
        /// expected picture bytes are read from.
        /// </summary>
        private static string Raiz()
        {
            DirectoryInfo dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "imageserver"))) dir = dir.Parent;
            return dir.FullName;
        }
    }
}
