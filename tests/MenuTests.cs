/*
 * Walks through the menu pages, the help panel, the games list and the locked modes via the host,
 * checking which buttons and labels each screen dump shows. Pantallas splits the output into
 * screen blocks, and Partida prepares a folder whose saves exist and have then been edited. Pagina
 * checks a set of buttons on one block and prints the whole block when one is missing. HastaModos
 * is the shared prefix that reaches the mode page. The frame counts in the scripts give each page
 * time to slide in before the next click or screen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syvevo;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>From the start to the mode page: the menu opens, Play, Start.</summary>
        private const string HastaModos = "frames 50; click BotonPlay; frames 70; click botonstart; frames 70; ";

        /// <summary>Every `screen` block printed, in order.</summary>
        internal static List<string> Pantallas(string salida)
        {
            // [\s\S] matches across lines without the Singleline option, and the lazy quantifier
            // ends each block at its own end screen.
            return Regex.Matches(salida, @"screen: scene[\s\S]*?end screen").Select(m => m.Value).ToList();
        }

        /// <summary>A data folder whose saves exist (one host run), then changed.</summary>
        internal static string Partida(System.Action<GameState> cambio)
        {
            string data = Host.NuevaCarpeta();
            // A run that only quits lets the host write its saves, so the edit below has a save to
            // load and rewrite.
            Host.Run(data, "quit");
            Host.Partida(data, cambio);
            return data;
        }

        private static void Pagina(string pantalla, params string[] botones)
        {
            // The failure message names the button and includes the whole screen it was looked for
            // on.
            foreach (string boton in botones)
                Assert.True(Host.Boton(pantalla, boton), boton + " in\n" + pantalla);
        }

        [Fact]
        public void StartWritesTheSavesAndPlayOpensTheStartPage()
        {
            string data = Host.NuevaCarpeta();
            // Two screens: the splash after 50 frames and the start page after Play.
            string salida = Host.Run(data, "frames 50; screen; click BotonPlay; frames 70; screen");

            Assert.Contains("Loaded scene Inicio", salida);
            // Cutting the output at the first click makes Pantalla, which takes the last block,
            // return the splash.
            string splash = Host.Pantalla(salida.Substring(0, salida.IndexOf("> click")));
            Assert.True(Host.Boton(splash, "BotonPlay"));
            Assert.True(Host.Boton(splash, "BotonGames"));
            string inicio = Host.Pantalla(salida);
            foreach (string boton in new[] { "botonstart", "botonChampionsUnlock", "achievements", "back" })
                Assert.True(Host.Boton(inicio, boton), boton);

            Assert.True(File.Exists(Path.Combine(data, "championsNew.sstf")));
            Assert.True(File.Exists(Path.Combine(data, "user.sstf")));
            // A fresh save starts with 40 portraits unlocked.
            Assert.Equal(40, Host.Partida(data).UnlockedPortrait.Count);
        }

        [Fact]
        public void EachPageLeadsOnAndEachBackReturnsOnePageWhileTheMenuSlides()
        {
            // The first screen comes 45 frames after Play, while the page still slides, so back is
            // still hidden. The later screens wait 70 frames each.
            List<string> p = Pantallas(Host.Run(Host.NuevaCarpeta(),
                "frames 50; click BotonPlay; frames 45; screen; frames 25; click botonstart; frames 70; screen; click portraitMode; frames 70; screen; " +
                "click back; frames 70; screen; click back; frames 70; screen; click back; frames 70; screen"));

            Assert.True(Host.Boton(p[0], "botonstart"));
            Assert.Contains("MenuInicial/1/back hidden", p[0]);
            // On a fresh save the mode page shows locked classic and time. Then come difficulty
            // and three backs: the mode page, the start page and the splash.
            Pagina(p[1], "portraitMode", "clasicunlock", "timeUnlock", "back");
            Pagina(p[2], "easy", "normal", "hard", "back");
            Pagina(p[3], "portraitMode", "back");
            Pagina(p[4], "botonstart", "achievements");
            Pagina(p[5], "BotonPlay", "BotonGames");
        }

        [Fact]
        public void LockedModesAndGalleryOpenOnlyOnceUnlocked()
        {
            string data = Host.NuevaCarpeta();
            // The gallery button and the locked classic and time buttons are all tapped, and none
            // of them may leave the mode page or open the gallery.
            string salida = Host.Run(data, "frames 50; click BotonPlay; frames 70; click botonChampionsUnlock; frames 2; " +
                "click botonstart; frames 70; click clasicunlock; frames 70; click timeUnlock; frames 70; screen");
            Assert.DoesNotContain("Loaded scene Champions", salida);
            Pagina(Host.Pantalla(salida), "portraitMode", "clasicunlock", "timeUnlock");
            Assert.False(Host.Boton(Host.Pantalla(salida), "easy"));

            // Opening both modes swaps in the clasic and time buttons, but the gallery stays
            // closed until a classic game is won.
            Host.Partida(data, e => { e.UnlockClasicMode = true; e.UnlockTimeAttack = true; });
            salida = Host.Run(data, "frames 50; click BotonPlay; frames 70; click botonChampionsUnlock; frames 2; " +
                "click botonstart; frames 70; screen; click time; frames 70; screen");
            Assert.DoesNotContain("Loaded scene Champions", salida);
            List<string> p = Pantallas(salida);
            Pagina(p[0], "clasic", "time");
            Pagina(p[1], "easy", "normal", "hard");

            Host.Partida(data, e => e.GamesNormalWon = 1);
            // After one classic win, the champions button loads the gallery through the Loading
            // scene.
            Assert.Contains("Loaded scene Loading\nLoaded scene Champions", Host.Run(data, "frames 50; click BotonPlay; frames 70; click champions; frames 2"));
        }

        [Fact]
        public void DifficultyOpensTheModesGameWithTheHelpOfferedAgain()
        {
            string data = Partida(e => { e.UnlockClasicMode = true; e.UnlockTimeAttack = true; });
            // In the classic game, help is used once more after yes and close, and the screen then
            // shows nomorehelp. The time game after it must offer yes again.
            string ayuda = "click solve; frames 30; click help; frames 30; ";
            string salida = Host.Run(data, HastaModos + "click portraitMode; frames 70; click easy; frames 5; key Escape; frames 1; click TapBack; " +
                "frames 50; click BotonPlay; frames 70; click botonstart; frames 70; click clasic; frames 70; click hard; frames 5; " +
                ayuda + "click yes; click close; frames 30; click help; frames 30; screen; key Escape; frames 1; click TapBack; " +
                "frames 50; click BotonPlay; frames 70; click botonstart; frames 70; click time; frames 70; click normal; frames 5; " + ayuda + "screen");

            // Portrait mode loads its own scene, while classic and time both load LolMe, so LolMe
            // is loaded twice.
            Assert.Contains("Loaded scene Loading\nLoaded scene PortraitMode", salida);
            Assert.Equal(2, Regex.Matches(salida, "Loaded scene Loading\nLoaded scene LolMe").Count);
            List<string> p = Pantallas(salida);
            Assert.Contains("Juego/1/nomorehelp", p[0]);
            Assert.True(Host.Boton(p[1], "yes"));
            Assert.DoesNotContain("nomorehelp", p[1]);
        }

        [Fact]
        public void OfflinePlayShowsTheNoticeWhoseButtonReturnsToTheSplash()
        {
            // --no-network goes to the host through Run's options argument.
            List<string> p = Pantallas(Host.Run(Host.NuevaCarpeta(), "frames 50; click BotonPlay; frames 70; screen; click internetneed; frames 70; screen", "--no-network"));

            // The label's rectangle is part of the expected line, so a moved notice fails.
            Assert.Contains("Label 160,399,158,144 MenuInicial/1/internet\n", p[0]);
            Assert.False(Host.Boton(p[0], "botonstart"));
            Pagina(p[1], "BotonPlay", "BotonGames");
        }

        [Fact]
        public void HelpPanelBlocksTheMenuScrollsItsPagesAndCloses()
        {
            string salida = Host.Run(Host.NuevaCarpeta(),
                "frames 50; click help; frames 40; click BotonPlay; frames 70; screen; click 400 628; frames 1; screen; click BotonCloseHelp; frames 40; screen");
            List<string> p = Pantallas(salida);

            // BotonPlay is still on the screen after being tapped, so the open help panel kept the
            // menu from opening.
            Pagina(p[0], "BotonPlay");
            Assert.Contains("Button 72,80,302,499 Ayuda/1/ayuda0\n", p[0]);
            Assert.Contains("Button 74,80,302,499 Ayuda/1/ayuda2\n", p[1]);
            Assert.Contains("Ayuda/1/ayuda0 hidden", p[2]);
            Assert.Contains("Ayuda/1/BotonCloseHelp hidden", p[2]);
        }

        [Fact]
        public void HelpTappedWhileThePageUnfoldsLandsAndTheMenuStillOpens()
        {
            string salida = Host.Run(Host.NuevaCarpeta(),
                "frames 50; click BotonPlay; frames 3; click help; frames 200; screen; click BotonCloseHelp; frames 80; click botonstart; frames 80; screen");
            List<string> p = Pantallas(salida);

            Assert.Contains("Button 72,80,302,499 Ayuda/1/ayuda0\n", p[0]);
            Pagina(p[1], "portraitMode");
            Assert.Contains("Ayuda/1/ayuda0 hidden", p[1]);
        }

        [Fact]
        public void CloseTappedWhileHelpSlidesUpTakesItDownAndHelpOpensAgain()
        {
            // Close is tapped 28 frames into the help panel's slide. After 60 frames the panel
            // must be hidden, and help must open again.
            string salida = Host.Run(Host.NuevaCarpeta(), "frames 50; click help; frames 28; click BotonCloseHelp; frames 60; screen; click help; frames 60; screen");
            List<string> p = Pantallas(salida);

            Assert.Contains("Ayuda/1/ayuda0 hidden", p[0]);
            Assert.Contains("Button 72,80,302,499 Ayuda/1/ayuda0\n", p[1]);
        }

        [Fact]
        public void GamesListOpensEachStoreAndClosesToTheMenu()
        {
            // The five store buttons and close are tapped with no frames between them. Each must
            // still open its store page.
            string salida = Host.Run(Host.NuevaCarpeta(), "frames 50; click BotonGames; frames 2; click sss; click sqsc; click sqm; click sqk; click sqe; click close; frames 2");

            Assert.Contains("Loaded scene Loading\nLoaded scene ListaJuegos", salida);
            foreach (string id in new[] { "SuppaShotta", "SpizzQuizzSpainCities", "sqmovies", "SQKorea", "sqEurope" })
                Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.GalveNor." + id + "\n", salida);
            // The last scene loaded shows where close led.
            Assert.Equal("Inicio", Regex.Matches(salida, @"Loaded scene (\w+)").Last().Groups[1].Value);
        }

        [Fact]
        public void DisclaimerOpensItsSite()
        {
            Assert.Contains("Application.OpenURL: http://www.leagueoflegends.com", Host.Run(Host.NuevaCarpeta(), "frames 50; click textoRiot"));
        }

        [Fact]
        public void ActiveRewardIsDrawnOnTheMenu()
        {
            string data = Host.NuevaCarpeta();
            Host.Run(data, "quit");
            string imagen = null;
            Host.Logros(data, l =>
            {
                // Takes the first achievement with a reward from General, then from Games. It sets
                // both its own flag and Logroneitor's RecompensaActiva, and records the image name
                // for the expected label.
                Logro logro = l.General.Logros.Concat(l.Games.Logros).First(x => x.HasRecompensa);
                logro.RecompensaActiva = true;
                l.RecompensaActiva = logro;
                imagen = logro.UriImgRecompensa;
            });

            Assert.Contains("Label 105,464,240,186 Recompensas/1/" + imagen + "\n", Host.Pantalla(Host.Run(data, "frames 50; screen")));
        }

        [Fact]
        public void AfterAnAceGameTheChallengeBannerCrossesTheMenuWhichThenWorks()
        {
            // Each round taps botonBlanco 1 and then next. After four rounds, the fifth ends with
            // engGame instead.
            string ronda = "frames 5; click botonBlanco 1; frames 1; click next; ";
            string salida = Host.Run(Host.NuevaCarpeta(), HastaModos + "click portraitMode; frames 70; click easy; " + ronda + ronda + ronda + ronda +
                "frames 5; click botonBlanco 1; frames 1; click engGame; frames 3; screen; click unlock; frames 2; click playAgain; frames 60; screen; click help; frames 460; click BotonPlay; frames 70; screen");
            List<string> p = Pantallas(salida);

            // The challenge banner must be on the final screen and still present after Play again.
            Assert.Contains("MenuAchievements/1/ChaComp", p[0]);
            Assert.Contains("MenuAchievements/1/ChaComp", p[1]);
            // Help tapped while the banner crosses does not stop it.
            Pagina(p[2], "botonstart", "achievements");
            Assert.DoesNotContain("ChaComp", p[2]);
            // Ads: set up on the menu, off on even rounds and on on odd ones, on again on the final screen.
            Assert.Contains("Ads: banner BANNER HORIZONTAL at TOP/CENTER_HORIZONTAL\nAds: enabled", salida);
            // Only the output between the portrait scene load and the Play again click is
            // searched, so just the in-game ad changes are counted.
            Assert.Equal(new[] { "disabled", "enabled", "disabled", "enabled", "enabled" },
                Regex.Matches(salida.Substring(salida.IndexOf("Loaded scene PortraitMode"), salida.IndexOf("> click playAgain") - salida.IndexOf("Loaded scene PortraitMode")), @"Ads: (\w+)").Select(m => m.Groups[1].Value));
        }
    }
}
