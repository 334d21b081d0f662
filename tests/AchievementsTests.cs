/*
 * Drives the game through scripted runs of frame waits, clicks and screen dumps, then reads the
 * dumped text with regular expressions to check the achievements screen: opening it, folding the
 * menu into a category's pages, sliding between pages, how each plaque reflects progress, choosing
 * the active reward, and a finished game moving a bar. Partida prepares a data folder whose saved
 * achievements are edited before the run, and Pantallas, Placas, Titulos and Barra cut the output
 * into screens, plaques, title names and bar widths. Tests either wait enough frames for
 * animations to end or set the Animacion preference so they happen at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syvevo;
using Xunit;

namespace Tests
{
    /// <summary>The achievements screen, opened from the menu's Start page.</summary>
    public class AchievementsTests
    {
        /// <summary>
        /// The 70 frames after BotonPlay let the Start page open before achievements is pressed;
        /// MenuAlInstante waits only 2 because with Animacion set nothing has to play out.
        /// </summary>
        private const string Menu = "frames 50; click BotonPlay; frames 70; click achievements; frames 2; ";
        // With "Animacion" not 0 the menu, the fold and the slides happen at once.
        private const string MenuAlInstante = "frames 50; click BotonPlay; frames 2; click achievements; frames 2; ";
        /// <summary>
        /// Space-separated so tests can split it into button names, with close appended where the
        /// category menu itself is checked.
        /// </summary>
        private const string Categorias = "general games score lore challenge";

        /// <summary>A save with progress on Games (201 at 4/5, 202 at 1/3, 203 at 1/5, 205 at 3/5),
        /// 204 and the hidden challenge 301 completed, and 105 completed with its reward active.</summary>
        private static string Partida(bool alInstante)
        {
            // One frame of a run comes first, so the folder holds a save for Host.Logros to
            // change.
            string data = Host.NuevaCarpeta();
            Host.Run(data, "frames 1");
            Host.Logros(data, l =>
            {
                // Looks an achievement up by id across all five categories; Single throws when the
                // id is missing or appears twice, so a changed catalogue fails here.
                Logro L(int id) => new[] { l.General, l.Games, l.Score, l.Lore, l.Challenge }.SelectMany(c => c.Logros).Single(x => x.IDLogro == id);
                L(201).Estado = 4;
                L(202).Estado = 1;
                L(203).Estado = 1;
                L(205).Estado = 3;
                foreach (int id in new[] { 204, 105, 301 })
                {
                    // Completed ones get Estado equal to Condicion and a date whose day is the
                    // id's last digit after a zero: 204 % 10 is 4, giving "04", and 301 gives
                    // "01", which the plaque tests look for.
                    L(id).Estado = L(id).Condicion;
                    L(id).Completado = true;
                    L(id).FechaPrimero = "0" + id % 10 + "/02/2026";
                }
                // The reward is flagged both on the achievement and as the save's active one; the
                // reward test checks that both change together.
                L(105).RecompensaActiva = true;
                l.RecompensaActiva = L(105);
            });
            // Added to the PlayerPrefs file the first run left, tab-separated as that file is
            // read.
            if (alInstante) File.AppendAllText(Path.Combine(data, "PlayerPrefs.txt"), "Animacion\t1\n");
            return data;
        }

        private static List<string> Pantallas(string salida)
        {
            // Singleline lets the dot cross lines and the lazy match stops at the first "end
            // screen", so each dump is one entry, in the order the screen commands ran.
            return Regex.Matches(salida, "screen: scene.*?end screen", RegexOptions.Singleline).Select(m => m.Value).ToList();
        }

        /// <summary>The plaques on the screen (what is not hidden), each as the lines drawn from its
        /// plate on; null for the lines before the first.</summary>
        private static List<string> Placas(string pantalla)
        {
            List<string> placas = new List<string>();
            // Hidden lines are dropped first, so a hidden plate neither starts a plaque nor adds
            // lines to one.
            foreach (string linea in pantalla.Split('\n').Where(l => !l.EndsWith(" hidden")))
            {
                // A line ending in a plate starts a new plaque; lines before the first plate are
                // skipped because nothing is appended while the list is empty, and everything
                // after the last plate, menu lines included, lands in the last plaque.
                if (Regex.IsMatch(linea, @"BarraCarga/1/plate\w+$")) placas.Add("");
                if (placas.Count > 0) placas[placas.Count - 1] += linea + "\n";
            }
            return placas;
        }

        private static List<string> Titulos(string pantalla)
        {
            // The end anchor after the optional visible= part rejects lines ending in " hidden",
            // so only shown titles count; "fs" labels share the path and are filtered out.
            return Regex.Matches(pantalla, @"^Label \S+ TextosLogros/[gn]/1/(\w+)( visible=\S+)?$", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value).Where(t => t != "fs").ToList();
        }

        private static int Barra(string placa)
        {
            // The bar width is the third number of the barra label's rectangle; a plaque with no
            // barra label also reads 0.
            Match m = Regex.Match(placa, @"^Label -?\d+,-?\d+,(\d+),\d+ BarraCarga/1/barra$", RegexOptions.Multiline);
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        [Fact]
        public void OpenShowsTheFiveCategoriesAndPlaysMusic()
        {
            string salida = Host.Run(Host.NuevaCarpeta(), Menu + "screen");

            // Loading must come before the Achievements scene; the carga pattern variable keeps
            // the whole check in one expression.
            int escena = salida.IndexOf("Loaded scene Achievements");
            Assert.True(salida.IndexOf("Loaded scene Loading") is int carga && carga >= 0 && carga < escena);
            // Searching only after the scene load ties the music to the achievements scene rather
            // than to the menu before it.
            Assert.Contains("AudioSource.Play: Sonidos/SummonersRiftOsTLoop", salida.Substring(escena));
            string pantalla = Host.Pantalla(salida);
            Assert.Contains("Logros/1/achievements", pantalla);
            foreach (string boton in (Categorias + " close").Split(' '))
                Assert.True(Host.Boton(pantalla, boton), boton);
        }

        [Fact]
        public void ACategoryFoldsTheMenuIntoItsFirstPageBackReturnsAndCloseLeaves()
        {
            // Three dumps: 20 frames into the fold, once the first Games page has settled, and
            // after back returns to the category menu.
            string salida = Host.Run(Partida(false), Menu + "click games; frames 20; screen; frames 220; screen; click back; frames 240; screen; click close; frames 2");
            List<string> pantallas = Pantallas(salida);

            // Folding: the menu moves down and shrinks under its title.
            Match titulo = Regex.Match(pantallas[0], @"^Label \d+,(\d+),\d+,\d+ Logros/1/achievements$", RegexOptions.Multiline);
            // The title's y, the second number of its rectangle, must exceed 96 while general is
            // still a button, so the menu is caught mid-fold.
            Assert.True(titulo.Success && int.Parse(titulo.Groups[1].Value) > 96);
            Assert.True(Host.Boton(pantallas[0], "general"));

            Assert.Contains("Logros/1/games", pantallas[1]);
            Assert.Equal(new[] { "retratista", "ojoDeHalcon", "aprendizClasico" }, Titulos(pantallas[1]));
            Assert.Equal(new[] { "plateTop", "plateMid", "plateBot" }, Placas(pantallas[1]).Select(p => Regex.Match(p, @"plate\w+").Value));
            foreach (string boton in new[] { "back", "--", "++" })
                Assert.True(Host.Boton(pantallas[1], boton), boton);
            // On the page, back and both arrows are buttons while the categories are not.
            Assert.False(Host.Boton(pantallas[1], "general"));

            foreach (string boton in (Categorias + " close").Split(' '))
                Assert.True(Host.Boton(pantallas[2], boton), boton);
            // Only output after the close click is searched, so the Loading scene seen on opening
            // cannot satisfy the order check.
            string cierre = salida.Substring(salida.IndexOf("> click close"));
            Assert.True(cierre.IndexOf("Loaded scene Loading") < cierre.IndexOf("Loaded scene Inicio"));
        }

        [Fact]
        public void TheArrowsSlideToTheNextAndThePreviousPageWrappingRound()
        {
            // After one -- press, a dump at 40 frames catches the slide and one 60 frames later
            // the second page; two more -- presses reach the last page and wrap to the first, and
            // ++ wraps back to the last.
            string salida = Host.Run(Partida(false), Menu + "click games; frames 240; click --; frames 40; screen; frames 60; screen; "
                + "click --; frames 100; screen; click --; frames 100; screen; click ++; frames 100; screen");
            List<string> pantallas = Pantallas(salida);

            // Halfway: the first page leaves to the left while the second comes in.
            Assert.Contains("retratista", Titulos(pantallas[0]));
            Assert.Contains("maestroClasico", Titulos(pantallas[0]));
            Assert.Equal(new[] { "maestroClasico", "arenaDelTiempo", "masRapido" }, Titulos(pantallas[1]));
            // The last page holds the rest: one plaque of seven.
            Assert.Equal(new[] { "vencedor" }, Titulos(pantallas[2]));
            // A page with one plaque draws it on plateUnique rather than the top, middle and
            // bottom plates.
            Assert.Contains("plateUnique", Placas(pantallas[2]).Single());
            Assert.Equal(new[] { "retratista", "ojoDeHalcon", "aprendizClasico" }, Titulos(pantallas[3]));
            Assert.Equal(new[] { "vencedor" }, Titulos(pantallas[4]));
        }

        [Fact]
        public void ACategoryWithNoAchievementsOpensOnAnEmptyPage()
        {
            string data = Partida(true);
            // Lore is emptied after Partida, so this save also keeps the Animacion preference and
            // two frames per step suffice.
            Host.Logros(data, l => l.Lore.Logros = new List<Logro>());
            // Both arrows are pressed on the empty page so paging with no plaques is exercised
            // before back returns to the categories.
            string salida = Host.Run(data, MenuAlInstante + "click lore; frames 2; screen; click --; frames 2; click ++; frames 2; click back; frames 2; screen");
            List<string> pantallas = Pantallas(salida);

            Assert.DoesNotContain("Exception", salida);
            Assert.Contains("Logros/1/lore", pantallas[0]);
            Assert.Empty(Placas(pantallas[0]));
            Assert.True(Host.Boton(pantallas[0], "back"));
            Assert.True(Host.Boton(pantallas[1], "general"));
        }

        [Fact]
        public void AnArrowPressedWhileThePlaquesUnfoldLandsItsPage()
        {
            // The arrow is pressed 140 frames after opening Games; 600 frames later the second
            // page must be in place with its top plate at exactly its settled rectangle.
            string salida = Host.Run(Partida(false), Menu + "click games; frames 140; click --; frames 600; screen");
            string pantalla = Host.Pantalla(salida);

            Assert.Equal(new[] { "maestroClasico", "arenaDelTiempo", "masRapido" }, Titulos(pantalla));
            Assert.Contains("Label 68,196,345,160 BarraCarga/1/plateTop\n", pantalla);
        }

        [Fact]
        public void PlaquesShowTitleMedalBarAndDateByProgressAndHiddenChallengesStayBlank()
        {
            // Dumps: Games page one, Games page two, Score page two and Challenge page one.
            string salida = Host.Run(Partida(true), MenuAlInstante + "click games; frames 2; screen; click --; frames 2; screen; click back; frames 2; "
                + "click score; frames 2; click --; frames 2; screen; click back; frames 2; click challenge; frames 2; screen");
            List<string> pantallas = Pantallas(salida);

            List<string> juegos = Placas(pantallas[0]);
            Assert.Equal(new[] { "Logros/1/platinium", "Logros/1/Silver", "Logros/1/bronze" }, juegos.Select(p => Regex.Match(p, @"Logros/1/\w+").Value));
            // Medals go by progress in plaque order; the first bar is wider than the second, which
            // is not empty, and no unfinished plaque shows TextosLogros/g labels or a Rosa button.
            Assert.True(Barra(juegos[0]) > Barra(juegos[1]) && Barra(juegos[1]) > 0);
            Assert.All(juegos, p => Assert.DoesNotContain("TextosLogros/g/", p));
            Assert.All(juegos, p => Assert.DoesNotContain("/Rosa", p));

            List<string> segunda = Placas(pantallas[1]);
            // The date with day "04" marks this plaque as 204's: completed, its title under
            // TextosLogros/g, with diamond medal and the Rosa reward button.
            Assert.Contains("TextosLogros/g/1/maestroClasico", segunda[0]);
            Assert.Contains("TextosLogros/g/1/fs", segunda[0]);
            Assert.Contains("\"04/02/2026\"", segunda[0]);
            Assert.Contains("Logros/1/diamond", segunda[0]);
            Assert.Contains("BarraCarga/1/Rosa", segunda[0]);
            Assert.Contains("Logros/1/Gold", segunda[1]);
            Assert.Equal(0, Barra(segunda[2]));
            // TextosLogros/ is removed first so its paths cannot match Logros/1/; the plaque with
            // no progress then has neither medal nor bar.
            Assert.DoesNotContain("Logros/1/", segunda[2].Replace("TextosLogros/", ""));

            // Five achievements: three and then the other two.
            List<string> puntos = Placas(pantallas[2]);
            Assert.Equal(new[] { "arenaDorada", "pleno" }, Titulos(pantallas[2]));
            // Two plaques use the top and bottom plates, and the second draws no bar background.
            Assert.Equal(new[] { "plateTop", "plateBot" }, puntos.Select(p => Regex.Match(p, @"plate\w+").Value));
            Assert.DoesNotContain("fondoBarra", puntos[1]);

            List<string> retos = Placas(pantallas[3]);
            // Only pionero is shown, dated with 301's day; each other plaque has just one line
            // besides the menu lines and the closing "end screen" that Placas appends to the last
            // one.
            Assert.Equal(new[] { "pionero" }, Titulos(pantallas[3]));
            Assert.Contains("\"01/02/2026\"", retos[0]);
            Assert.Equal(3, retos.Count);
            Assert.All(retos.Skip(1), p => Assert.Single(p.Trim().Split('\n'), l => !l.Contains("MenuInicial/") && !l.Contains("MenuAchievements/") && l != "end screen"));
        }

        [Fact]
        public void TheRewardPressedIsTheOnlyActiveOneSavedAndShownOnTheMenuUntilPressedAgain()
        {
            string data = Partida(true);
            const string recompensa = "click BotonPlay; frames 2; click achievements; frames 2; click games; frames 2; click --; frames 2; ";
            // Dumps: the start menu before, the plaque after Rosa is pressed on 204's plaque, and
            // the menu after close.
            string salida = Host.Run(data, "frames 50; screen; " + recompensa + "click Rosa; frames 2; screen; click back; frames 2; click close; frames 50; screen");
            List<string> pantallas = Pantallas(salida);
            // The menu first shows the reward set for 105 in Partida; after the press it shows
            // 204's and not the old one.
            Assert.Contains("Recompensas/1/relojArena", pantallas[0]);
            Assert.True(Host.Boton(pantallas[1], "Verde"));
            Assert.Contains("Recompensas/1/escudoClasico", pantallas[2]);
            Assert.DoesNotContain("relojArena", pantallas[2]);

            Logroneitor logros = Host.Logros(data);
            // The saved data keeps one active reward: 204 is set both as the save's reward and on
            // the achievement, while 105 loses its flag.
            Assert.Equal(204, logros.RecompensaActiva.IDLogro);
            Assert.True(logros.Games.Logros.Single(l => l.IDLogro == 204).RecompensaActiva);
            Assert.False(logros.General.Logros.Single(l => l.IDLogro == 105).RecompensaActiva);

            // Pressing Verde on the same plaque turns the button back to Rosa, leaves the menu
            // with no reward and saves 204 inactive.
            salida = Host.Run(data, "frames 50; " + recompensa + "click Verde; frames 2; screen; click back; frames 2; click close; frames 50; screen");
            pantallas = Pantallas(salida);
            Assert.True(Host.Boton(pantallas[0], "Rosa"));
            Assert.DoesNotContain("Recompensas/", pantallas[1]);
            Assert.False(Host.Logros(data).Games.Logros.Single(l => l.IDLogro == 204).RecompensaActiva);
        }

        [Fact]
        public void AFinishedGameMovesTheBarOfItsAchievement()
        {
            // A save with no progress, only the Animacion preference, so the first plaque starts
            // with an empty bar.
            string data = Host.NuevaCarpeta();
            Host.Run(data, "frames 1");
            File.AppendAllText(Path.Combine(data, "PlayerPrefs.txt"), "Animacion\t1\n");
            const string placas = MenuAlInstante + "click games; frames 2; screen; ";
            // A portrait game on easy: the first name drawn is the right one.
            const string ronda = "click botonBlanco; frames 5; click next; frames 30; ";
            // Plays four rounds and a last answer in portrait mode on easy, ending on the Final
            // scene.
            string salida = Host.Run(data, placas + "click back; frames 2; click close; frames 50; click BotonPlay; frames 2; click botonstart; frames 2; "
                + "click portraitMode; frames 2; click easy; frames 30; " + ronda + ronda + ronda + ronda + "click botonBlanco; frames 5; click engGame; frames 5");
            Assert.Contains("Loaded scene Final", salida);
            // The run has a single dump, taken before the game, so its first plaque must show a
            // zero bar.
            Assert.Equal(0, Barra(Placas(Host.Pantalla(salida))[0]));

            // A new run reads what the game saved: the first plaque's bar has grown and it wears
            // bronze.
            List<string> despues = Placas(Host.Pantalla(Host.Run(data, placas)));
            Assert.True(Barra(despues[0]) > 0);
            Assert.Contains("Logros/1/bronze", despues[0]);
        }
    }
}
