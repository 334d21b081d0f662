using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ObjectCache;
using Syvevo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tile game (LolMe) played from the start: menu, Start, Classic or Time, a difficulty.
    /// The player holds five cards (1..5) that all carry one name, so every round's answer is known.
    /// </summary>
    public class TileGameTests
    {
        private const string Nombre = "Mira Solvent";
        // Mosaico:4,3, an inner tile, is drawn around this point; the Solve button lies over Mosaico:8,3.
        private const string Toque = "click 124 321";

        private static string Carpeta()
        {
            string data = Host.NuevaCarpeta();
            Host.Run(data, "frames 1");
            Host.Champions(data, lista =>
            {
                for (int id = 1; id <= 5; id++) ((Champion)lista.Champions[id]).NombreChampion = Nombre;
            });
            Host.Partida(data, e =>
            {
                e.Unlocked = new List<int> { 1, 2, 3, 4, 5 };
                e.NumUnlocked = 5;
                e.UnlockClasicMode = true;
                e.UnlockTimeAttack = true;
            });
            return data;
        }

        private static string Jugar(string modo, string dificultad)
        {
            return "frames 50; click BotonPlay; frames 70; click botonstart; frames 70; click " + modo + "; frames 70; click " + dificultad;
        }

        private static string Ajuste(string boton)
        {
            return "frames 50; click configuracion; frames 2; click " + boton + "; click close; ";
        }

        private static List<string> Pantallas(string salida)
        {
            return Regex.Matches(salida, @"screen: scene [\s\S]*?end screen").Select(m => m.Value).ToList();
        }

        /// <summary>The numbers drawn with digit textures (Marcador/q/d), one per row, in screen order:
        /// in LolMe the total and then the round's points; in Final the unlock count and then the score.</summary>
        private static List<int> Numeros(string pantalla)
        {
            List<int> numeros = new List<int>();
            string fila = null;
            foreach (Match m in Regex.Matches(pantalla, @"^Label \d+,(\d+),\d+,\d+ Marcador/\d/(\d)$", RegexOptions.Multiline))
            {
                if (m.Groups[1].Value != fila) numeros.Add(0);
                fila = m.Groups[1].Value;
                numeros[numeros.Count - 1] = numeros[numeros.Count - 1] * 10 + int.Parse(m.Groups[2].Value);
            }
            return numeros;
        }

        private static List<string> Fichas(string pantalla)
        {
            return Host.Colliders(pantalla).Where(c => c.Nombre.StartsWith("Mosaico")).Select(c => c.Nombre).ToList();
        }

        private static bool Spinner(string pantalla)
        {
            return Regex.IsMatch(pantalla, @"^DrawTexture \S+ Spinner$", RegexOptions.Multiline);
        }

        private static DiskCache Cache(string data)
        {
            DiskCache cache = new DiskCache(data + "//", "Loading", 6, 25, false);
            cache.LoadCache();
            return cache;
        }

        [Fact]
        public async Task RoundStartLoadsThePortraitAndClassicTapsRemoveInnerTiles()
        {
            string data = Carpeta();
            // The press lands on the frame the round starts loading.
            string salida = Host.Run(data, Jugar("clasic", "normal") + "; press 124 321; screen; release; frames 5; screen; "
                + Toque + "; screen; " + Toque + "; screen");
            List<string> p = Pantallas(salida);

            string carga = salida.Substring(salida.IndexOf("Loaded scene LolMe"));
            Assert.Contains("AudioSource.Play: Sonidos/SummonersRiftOsTLoop", carga);
            Assert.Contains("AudioSource.Play: Sonidos/WellcomeSummmoners", carga);
            // Loading: the spinner, Solve off, the tiles over the portrait (the 4 by 8 in view).
            Assert.True(Spinner(p[0]));
            Assert.True(Host.Boton(p[0], "solveoff"));
            Assert.Equal(32, Fichas(p[0]).Count);
            Assert.Contains(("Mosaico:4,3", "Tile", 124, 321), Host.Colliders(p[0]));
            Assert.Contains("Teemo", Host.Colliders(p[0]).Select(c => c.Nombre));
            Assert.Equal(new List<int> { 0, 4000 }, Numeros(p[0]));
            // Loaded: Solve on; the tap made while loading did nothing.
            Assert.False(Spinner(p[1]));
            Assert.True(Host.Boton(p[1], "solve"));
            Assert.Equal(32, Fichas(p[1]).Count);
            Assert.Equal(4000, Numeros(p[1])[1]);
            // A tap takes the tile away and keeps 94% of the points.
            Assert.DoesNotContain("Mosaico:4,3", Fichas(p[2]));
            Assert.Equal(31, Fichas(p[2]).Count);
            Assert.Equal(3760, Numeros(p[2])[1]);
            Assert.Contains("> " + Toque + "\nAudioSource.Play: Sonidos/Adelante", salida);
            // The portrait under it does not go.
            Assert.Equal(3760, Numeros(p[3])[1]);
            Assert.Contains("Teemo", Host.Colliders(p[3]).Select(c => c.Nombre));

            // The portrait came from the character's UrlLoadScreen and is kept in the disk cache.
            ListaChampions lista = Host.Champions(data);
            DiskCache cache = Cache(data);
            List<int> guardados = Enumerable.Range(1, 5).Where(id => cache.Exist(new ImagenGame(id))).ToList();
            Assert.Single(guardados);
            ImagenGame imagen = (ImagenGame)cache.GetInfo(new ImagenGame(guardados[0]));
            using (HttpClient cliente = new HttpClient())
                Assert.Equal(await cliente.GetByteArrayAsync(((Champion)lista.Champions[guardados[0]]).UrlLoadScreen), (byte[])imagen.GetInfo());
        }

        [Fact]
        public void ClassicGameOfFiveRightGuessesReachesFinalAndASecondGameLoadsFromTheCache()
        {
            string data = Carpeta();
            // Case and spaces do not count. The Solve click also takes the tile under it: 4000 * 0.96.
            string ronda = "; frames 10; click solve; frames 30; type mIRA sol vent; click ok; frames 60; screen; click ";
            string salida = Host.Run(data, Jugar("clasic", "easy") + ronda + "next; frames 1; screen" + ronda + "next" + ronda + "next"
                + ronda + "next" + ronda + "engGame; frames 5; screen; click playAgain; " + Jugar("clasic", "easy") + "; frames 10; screen; " + Toque);
            List<string> p = Pantallas(salida);

            Assert.DoesNotContain("Exception", salida);
            Assert.Equal(5, Regex.Matches(salida, "AudioSource.Play: Sonidos/Victory").Count);
            List<string> resultados = new List<string> { p[0], p[2], p[3], p[4], p[5] };
            for (int k = 0; k < 5; k++)
            {
                Assert.True(Host.Boton(resultados[k], "Victory"));
                Assert.Equal(new List<int> { 3840 * (k + 1), 3840 }, Numeros(resultados[k]));
                Assert.Equal(k < 4, Host.Boton(resultados[k], "next"));
                Assert.Equal(k == 4, Host.Boton(resultados[k], "engGame"));
            }
            // Next: a new round from 4000.
            Assert.Equal(new List<int> { 3840, 4000 }, Numeros(p[1]));
            Assert.False(Host.Boton(p[1], "Victory"));

            // Final: this game's score, gold, and the five cards it unlocks.
            Assert.Contains("screen: scene Final", p[6]);
            Assert.Matches(@"Label \S+ Logros/1/gold\n", p[6]);
            Assert.Equal(new List<int> { 5, 19200 }, Numeros(p[6]));
            GameState estado = Host.Partida(data);
            Assert.Equal(10, estado.NumUnlocked);
            Assert.Equal(10, estado.Unlocked.Distinct().Count());
            Assert.Equal(1, estado.GamesNormal);
            Assert.Equal(5, estado.AciertosNormal);
            Assert.Equal(19200, estado.PuntosClasic);

            // Second game: every card is cached now, and the round loads from the cache.
            DiskCache cache = Cache(data);
            Assert.All(Enumerable.Range(1, 5), id => Assert.True(cache.Exist(new ImagenGame(id))));
            Assert.Contains("screen: scene LolMe", p[7]);
            Assert.True(Host.Boton(p[7], "solve"));
            Assert.False(Spinner(p[7]));
            Assert.EndsWith("> " + Toque + "\nAudioSource.Play: Sonidos/Adelante\n", salida);
        }

        [Fact]
        public void TimeAttackCountsDownRemovesTilesAndStopsAt100()
        {
            string data = Carpeta();
            // With animation off a removed tile is destroyed at once rather than turned over.
            string salida = Host.Run(data, Ajuste("animacionOn") + Jugar("time", "hard") + "; frames 10; screen; " + Toque
                + "; screen; click solve; frames 30; screen; frames 10; screen; click cancel; frames 40; screen; frames 820; screen; "
                + "click solve; frames 30; click cancel; frames 120; screen");
            List<string> p = Pantallas(salida);
            List<int> puntos = p.Select(s => Numeros(s)[1]).ToList();

            // Hard counts down 5 a tick, a tick a frame.
            Assert.InRange(puntos[0], 3800, 3995);
            Assert.Equal(0, (4000 - puntos[0]) % 5);
            // A tap does nothing.
            Assert.Equal(Fichas(p[0]), Fichas(p[1]));
            Assert.Equal(puntos[0] - 10, puntos[1]);
            // Solve stops the clock; Cancel starts it again.
            Assert.Equal(puntos[2], puntos[3]);
            Assert.Equal(Fichas(p[2]), Fichas(p[3]));
            Assert.True(puntos[4] < puntos[3]);
            // It stops at 100, having taken away all the inner tiles but one.
            Assert.Equal(100, puntos[5]);
            Assert.InRange(Fichas(p[5]).Count, 0, 1);
            Assert.Equal(0, Numeros(p[5])[0]);
            // Solve and Cancel there leave it stopped.
            Assert.Equal(100, puntos[6]);
            Assert.Equal(Fichas(p[5]), Fichas(p[6]));
        }

        [Fact]
        public void WrongAndEmptyGuessesLoseTheRoundAndCancelResumesTapping()
        {
            string data = Carpeta();
            string salida = Host.Run(data, Jugar("clasic", "hard") + "; frames 10; click solve; frames 30; " + Toque + "; screen; click cancel; frames 40; "
                + Toque + "; screen; click solve; frames 30; type Brisela; click ok; frames 60; screen; click next; frames 10; click solve; frames 30; "
                + "type; click ok; frames 60; screen");
            List<string> p = Pantallas(salida);

            // The answer panel is open and taps do nothing; the Solve click took the tile under it (4000 * 0.91).
            Assert.True(Host.Boton(p[0], "ok"));
            Assert.Contains("Mosaico:4,3", Fichas(p[0]));
            Assert.Equal(3640, Numeros(p[0])[1]);
            // Cancel closes it and tapping works again.
            Assert.False(Host.Boton(p[1], "ok"));
            Assert.DoesNotContain("Mosaico:4,3", Fichas(p[1]));
            Assert.Equal(3312, Numeros(p[1])[1]);
            // A wrong name and an empty one: Defeat, nothing added, Next shown.
            foreach (string resultado in new[] { p[2], p[3] })
            {
                Assert.True(Host.Boton(resultado, "depis"));
                Assert.False(Host.Boton(resultado, "Victory"));
                Assert.True(Host.Boton(resultado, "next"));
                Assert.Equal(0, Numeros(resultado)[0]);
            }
            Assert.Equal(2, Regex.Matches(salida, "AudioSource.Play: Sonidos/Defeat").Count);
        }

        [Fact]
        public void HelpShowsPartOfTheNameOnceAGame()
        {
            string data = Carpeta();
            string salida = Host.Run(data, Jugar("clasic", "normal") + "; frames 10; click solve; frames 30; click help; frames 20; screen; "
                + "click yes; frames 2; screen; click close; frames 40; screen; type " + Nombre + "; click ok; frames 60; click next; frames 10; "
                + "click solve; frames 30; click help; frames 20; screen");
            List<string> p = Pantallas(salida);

            Assert.True(Host.Boton(p[0], "yes"));
            Assert.True(Host.Boton(p[0], "no"));
            Assert.True(Host.Boton(p[1], "close"));
            Assert.False(Host.Boton(p[1], "yes"));
            // On close the text field holds the name with most letters hidden.
            string pista = Regex.Match(p[2], "^TextField \\S+ - \"(.*)\"$", RegexOptions.Multiline).Groups[1].Value;
            Assert.Equal(Nombre.Length, pista.Length);
            Assert.All(Enumerable.Range(0, pista.Length), k => Assert.Contains(pista[k], new[] { '*', Nombre[k] }));
            Assert.Contains('*', pista);
            // The next round: only "no more help".
            Assert.Contains("Juego/1/nomorehelp", p[3]);
            Assert.True(Host.Boton(p[3], "close"));
            Assert.False(Host.Boton(p[3], "yes"));
        }

        [Fact]
        public void HelpTappedWhileTheAnswerPanelOpensOpensAsWell()
        {
            string salida = Host.Run(Carpeta(), Jugar("time", "hard") + "; frames 10; click solve; frames 3; click help; frames 60; screen");
            string pantalla = Host.Pantalla(salida);

            Assert.Contains("Button 86,663,153,30 Juego/1/ok\n", pantalla);
            Assert.Contains("Label 58,407,307,30 Juego/1/helpTexto\n", pantalla);
            Assert.True(Host.Boton(pantalla, "yes") && Host.Boton(pantalla, "no"));
        }

        [Fact]
        public void ADragMovesTheCameraOnlyWhenItStartsOnATile()
        {
            const string arrastre = "press 20 400; move 460 400; frames 30; release; frames 2; ";
            List<string> p = Pantallas(Host.Run(Carpeta(), Jugar("time", "easy") + "; frames 10; " + arrastre + arrastre
                + "screen; press 100 400; move 400 400; frames 30; release; frames 5; screen"));

            // Two drags to the right take the tiles along until the left edge of the grid shows.
            Assert.All(Host.Colliders(p[0]), c => Assert.True(c.X > 100 + 231 / 2, c.Nombre));
            // A press there that then slides onto a tile leaves the camera where it was (a tile that
            // GoGiro turns meanwhile may shift its box by a pixel).
            Assert.All(Host.Colliders(p[0]).Zip(Host.Colliders(p[1])), c => Assert.True(c.First.Nombre == c.Second.Nombre
                && Math.Abs(c.First.X - c.Second.X) <= 2 && Math.Abs(c.First.Y - c.Second.Y) <= 2, c.First.Nombre));
        }

        [Fact]
        public void HoldingEscapeShowsTapBackWhichReturnsToInicio()
        {
            string data = Carpeta();
            string salida = Host.Run(data, Jugar("clasic", "easy") + "; frames 10; screen; key Escape 2; screen; click TapBack; frames 1; screen");
            List<string> p = Pantallas(salida);

            Assert.False(Host.Boton(p[0], "TapBack"));
            Assert.True(Host.Boton(p[1], "TapBack"));
            Assert.Contains("screen: scene Inicio", p[2]);
        }

        [Fact]
        public void WithTheDiskCacheOffTheRoundStillLoads()
        {
            string data = Carpeta();
            string salida = Host.Run(data, Ajuste("discoOn") + Jugar("clasic", "easy") + "; frames 1; screen; frames 10; screen; click solve; frames 30; type "
                + Nombre + "; click ok; frames 60; screen");
            List<string> p = Pantallas(salida);

            Assert.True(Spinner(p[0]));
            Assert.True(Host.Boton(p[1], "solve"));
            Assert.True(Host.Boton(p[2], "Victory"));
            Assert.Equal(new List<int> { 3840, 3840 }, Numeros(p[2]));
            DiskCache cache = Cache(data);
            Assert.DoesNotContain(Enumerable.Range(1, 5), id => cache.Exist(new ImagenGame(id)));
        }

        [Fact]
        public void MoreLoadingsTakeWhatIsLeft()
        {
            ListaChampions lista = SavesTests.Lista(41);
            // Fewer cards left than the count won.
            List<int> diez = Enumerable.Range(0, 10).ToList();
            List<int> quedan = new List<int> { 100, 101, 102 };
            Assert.Equal(13, lista.FiveMoreLoading(diez, quedan).Count);
            Assert.Empty(quedan);
            Assert.Equal(11, lista.TwoMoreLoading(diez, new List<int> { 103 }).Count);
            // A player may hold more cards than there are originals.
            List<int> muchas = Enumerable.Range(0, 45).ToList();
            Assert.Equal(50, lista.FiveMoreLoading(muchas, Enumerable.Range(200, 9).ToList()).Count);
            Assert.Equal(47, lista.TwoMoreLoading(muchas, Enumerable.Range(200, 9).ToList()).Count);
        }
    }
}
