/*
 * Plays whole games through the host and checks the final screen, the saved progress and the
 * achievements each game leaves behind. Each test starts from a data folder, either fresh from
 * Host.NuevaCarpeta or taken from Juego.Carpeta and edited through Host's save helpers. It runs a
 * command script with Host.Run and splits the printed output into screen blocks with
 * Juego.Pantallas. It then reads score markers with Juego.Marcador, looks for buttons with
 * Host.Boton and reloads the saves with Host.Partida and Host.Logros. CarpetaClasico prepares the
 * classic-mode setups, and Completado reads one achievement's state.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObjectCache;
using Syvevo;
using Xunit;

namespace Tests
{
    public class FinalTests
    {
        /// <summary>
        /// Searches all five achievement categories for the id. Single throws if the id is missing
        /// or appears in more than one category, so a wrong id fails the test instead of reading as
        /// incomplete.
        /// </summary>
        private static bool Completado(Logroneitor logros, int id)
        {
            return new[] { logros.General, logros.Games, logros.Score, logros.Lore, logros.Challenge }
                .SelectMany(c => c.Logros).Single(l => l.IDLogro == id).Completado;
        }

        /// <summary>Classic mode open, every character named "Known" and only these portraits and
        /// cards unlocked (so the cards left to unlock are their skins).</summary>
        private static string CarpetaClasico(List<int> retratos, int partidasClasico = 0)
        {
            // Both edits below load, change and re-save a file in the folder Juego.Carpeta
            // returns, so they run after that folder exists.
            string data = Juego.Carpeta();
            // With every character named "Known", the classic tests pass "Known" to Juego.Fichas
            // for the cards they expect to be answered. The single "Wrong" in the silver test
            // leaves AciertosNormal at 4.
            Host.Champions(data, l => { foreach (DictionaryEntry c in l.Champions) ((Champion)c.Value).NombreChampion = "Known"; });
            Host.Partida(data, e =>
            {
                e.UnlockClasicMode = true;
                // Sets how many classic games already count as played. The restart test passes 9
                // so that its run is the tenth.
                e.GamesNormal = partidasClasico;
                e.UnlockedPortrait = retratos;
                e.NumUnlockedPortrait = retratos.Count;
                // Unlocked is a new list copied from the portraits, so appending a card to it
                // later does not also grow UnlockedPortrait, which holds the retratos list itself.
                e.Unlocked = new List<int>(retratos);
                e.NumUnlocked = retratos.Count;
            });
            return data;
        }

        [Fact]
        public void LowPortraitScoreGivesBronzeAndOnePortraitAndPlayAgainGoesToInicio()
        {
            string data = Host.NuevaCarpeta();
            // After the final screen, the script taps the disclaimer text and then Play again. The
            // last 5 frames let the scene loads print.
            string salida = Host.Run(data, Juego.Retrato("hard") + Juego.Rondas(1, 2, 2, 2, 2) + "; click textoRiot; click playAgain; frames 5");
            List<string> pantallas = Juego.Pantallas(salida);
            int puntos = Juego.Marcador(pantallas[4], Juego.Total);
            string final = pantallas[5];

            // A total from 3900 to 3999 is expected to give bronze and exactly one portrait. The
            // same number must appear on the Total marker of block 4 and the Final marker of block
            // 5.
            Assert.InRange(puntos, 3900, 3999);
            Assert.Equal(puntos, Juego.Marcador(final, Juego.Final));
            Assert.Contains("Logros/1/bronze", final);
            Assert.Contains("Logros/1/cercoBronze", final);
            Assert.Contains("MenuFinal/1/champions", final);
            Assert.Equal(1, Juego.Marcador(final, Juego.Desbloqueados));
            Assert.True(Host.Boton(final, "AchiComp")); // first game
            Assert.True(Host.Boton(final, "playAgain"));
            Assert.Contains("Application.OpenURL: http://www.leagueoflegends.com", salida);
            // (.*\n)* lets any lines sit between the click and the loads, but Loading must be
            // followed directly by Inicio.
            Assert.Matches(@"> click playAgain\n(.*\n)*Loaded scene Loading\nLoaded scene Inicio\n", salida);

            GameState estado = Host.Partida(data);
            // A fresh save holds 40 portraits, as the zero-score test checks. Distinct keeps a
            // portrait id recorded twice from counting, so 41 means one new portrait.
            Assert.Equal(41, estado.UnlockedPortrait.Distinct().Count());
            // The expected values are, in order: unlocked portraits, available portraits, total
            // games, portrait games, wins, portrait wins and portrait answers right. 41 + 47 = 88,
            // the portrait count the next test's comment gives.
            Assert.Equal(new[] { 41, 47, 1, 1, 0, 0, 1 }, new[] { estado.NumUnlockedPortrait, estado.AvailablePortrait.Count, estado.Games, estado.GamesPortrait, estado.GamesWon, estado.GamesPortraitWon, estado.AciertosPortrait });
            Assert.Equal(new[] { puntos, puntos }, new[] { estado.Puntos, estado.PuntosPortrait });
            // The zero-score test requires this same achievement to stay incomplete, so only a
            // scoring game completes it.
            Assert.True(Completado(Host.Logros(data), 101));
        }

        [Fact]
        public void HighPortraitScoreGivesGoldFivePortraitsTheAceAndUnlocksClassic()
        {
            string data = Host.NuevaCarpeta();
            // After the final screen, unlock leads to the Unlock scene, which is screened. Then
            // Play again follows, and 550 frames let the challenge banner cross Inicio before Play
            // and Start open the mode page.
            string salida = Host.Run(data, Juego.Retrato("easy") + Juego.Rondas(1, 1, 1, 1, 1)
                + "; click unlock; frames 5; screen; click playAgain; frames 550; click BotonPlay; frames 70; click botonstart; frames 70; screen");
            List<string> pantallas = Juego.Pantallas(salida);
            string final = pantallas[5];

            // Block 6 is the Unlock scene and block 7 the mode page, which the asserts below read.
            Assert.InRange(Juego.Marcador(final, Juego.Final), 19501, 19999);
            Assert.Contains("Logros/1/gold", final);
            Assert.Equal(5, Juego.Marcador(final, Juego.Desbloqueados));
            Assert.True(Host.Boton(final, "ChaComp")); // the ace challenge
            Assert.Contains("MenuFinal/1/featuredUnlocked", final);
            Assert.True(Host.Boton(final, "unlock"));

            // 45 of 88 portraits unlock the classic mode: Unlock shows it, and Inicio has it open
            // once the challenge banner has gone by.
            Assert.StartsWith("screen: scene Unlock", pantallas[6]);
            Assert.Contains("MenuInicial/1/clasic", pantallas[6]);
            // An open mode shows as "clasic", and the locked button as "clasicunlock", so the
            // second must be absent.
            Assert.True(Host.Boton(pantallas[7], "clasic"));
            Assert.False(Host.Boton(pantallas[7], "clasicunlock"));

            GameState estado = Host.Partida(data);
            // 40 starting portraits plus the 5 won give 45.
            Assert.Equal(new[] { 45, 1, 5 }, new[] { estado.NumUnlockedPortrait, estado.GamesPortraitWon, estado.AciertosPortrait });
            Assert.True(estado.ChallengePortraitAce && estado.UnlockClasicMode);
            Assert.True(Completado(Host.Logros(data), 302));
        }

        [Fact]
        public void GoldPortraitGameUnlocksAllThreePortraitsLeft()
        {
            string data = Juego.Carpeta();
            ListaChampions lista = Host.Champions(data);
            // Takes the ids of every original but the last three, so exactly three portraits stay
            // locked.
            List<int> retratos = Enumerable.Range(0, lista.ChampionsOriginal.Count - 3).Select(i => ((Champion)lista.ChampionsOriginal[i]).IdChampion).ToList();
            Host.Partida(data, e =>
            {
                e.UnlockedPortrait = retratos;
                e.NumUnlockedPortrait = retratos.Count;
                // AvailablePortrait is rebuilt from the new list so it agrees with
                // UnlockedPortrait. The gold game is then expected to empty it.
                e.AvailablePortrait = lista.FillAvailablePortraits(retratos);
            });
            string final = Juego.Pantallas(Host.Run(data, Juego.Retrato("easy") + Juego.Rondas(1, 1, 1, 1, 1)))[5];

            Assert.Contains("Logros/1/gold", final);
            GameState estado = Host.Partida(data);
            // The gold game won five portraits in the other test, but here only three are left.
            // The count must stop at the list size.
            Assert.Equal(lista.ChampionsOriginal.Count, estado.NumUnlockedPortrait);
            Assert.Empty(estado.AvailablePortrait);
        }

        [Fact]
        public void ZeroScoreShowsTheEmptyPictureAndRecordsNothing()
        {
            string data = Host.NuevaCarpeta();
            string salida = Host.Run(data, Juego.Retrato("hard") + Juego.Rondas(2, 2, 2, 2, 2) + "; click playAgain; frames 5");
            string final = Juego.Pantallas(salida)[5];

            // With no points, the final screen shows this picture, with no medal and no
            // congratulations.
            Assert.Contains("MenuFinal/1/amumu", final);
            Assert.DoesNotContain("congratulations", final);
            Assert.DoesNotContain("Logros/", final);
            Assert.Equal(0, Juego.Marcador(final, Juego.Final));
            Assert.Matches(@"> click playAgain\n(.*\n)*Loaded scene Inicio\n", salida);

            GameState estado = Host.Partida(data);
            // No game, no points and the 40 starting portraits: a zero game is not saved as
            // played.
            Assert.Equal(new[] { 0, 0, 40 }, new[] { estado.Games, estado.Puntos, estado.NumUnlockedPortrait });
            Assert.False(Completado(Host.Logros(data), 101));
        }

        [Fact]
        public void SilverClassicGameUnlocksTheOnlyCardLeft()
        {
            // Brisela (2) has one skin, 2001; the others have none.
            string data = CarpetaClasico(new List<int> { 2, 4, 6, 7, 9, 10 });
            // Opens the mode page, starts classic on easy and answers five cards, one with a name
            // no character has.
            string salida = Host.Run(data, Juego.Modos + "click clasic; frames 70; click easy; " + Juego.Fichas("Wrong", "Known", "Known", "Known", "Known"));
            List<string> pantallas = Juego.Pantallas(salida);
            int puntos = Juego.Marcador(pantallas[4], Juego.Puntos);

            Assert.DoesNotContain("Exception", salida);
            Assert.Contains("Logros/1/silver", pantallas[5]);
            Assert.Equal(puntos, Juego.Marcador(pantallas[5], Juego.Final));
            GameState estado = Host.Partida(data);
            // Skin 2001 is the only locked card, so the silver reward appends it after the six
            // portraits. Equal also checks that the order is kept.
            Assert.Equal(new List<int> { 2, 4, 6, 7, 9, 10, 2001 }, estado.Unlocked);
            // NumUnlockedPortrait stays at 6 because the classic reward adds a card, not a
            // portrait.
            Assert.Equal(new[] { 1, 1, 4, puntos, 6 }, new[] { estado.GamesNormal, estado.GamesNormalWon, estado.AciertosNormal, estado.PuntosClasic, estado.NumUnlockedPortrait });
        }

        [Fact]
        public void RestartKeepsTheProgressTheRewardAndTheCachedPortraits()
        {
            // The tenth classic game unlocks time attack; Caeloth (3) has three skins to unlock.
            string data = CarpetaClasico(new List<int> { 3, 4, 6, 7, 9, 10 }, 9);
            // After the gold final screen, unlock returns to the menu, and block 6 must already
            // show the time button.
            string salida = Host.Run(data, Juego.Modos + "click clasic; frames 70; click easy; " + Juego.Fichas("Known", "Known", "Known", "Known", "Known") + "; click unlock; frames 5; screen");
            List<string> pantallas = Juego.Pantallas(salida);

            Assert.DoesNotContain("Exception", salida);
            Assert.Contains("Logros/1/gold", pantallas[5]);
            Assert.Contains("MenuInicial/1/time", pantallas[6]);
            GameState antes = Host.Partida(data);
            // 6 portraits plus the 3 skins give 9.
            Assert.Equal(9, antes.Unlocked.Count);
            // Substring(8) drops the eight-character "Loading_" prefix, leaving the id of each
            // cached picture.
            List<long> vistos = Directory.GetFiles(data, "Loading_*.bin").Select(f => long.Parse(Path.GetFileNameWithoutExtension(f).Substring(8))).ToList();
            Assert.Equal(5, vistos.Count);
            // Sets the flag on achievement 105 and then calls MarcarRecompensaUnica on it. The
            // second run must show that reward on its first screen.
            Host.Logros(data, l =>
            {
                Logro reloj = l.General.Logros.Single(x => x.IDLogro == 105);
                reloj.RecompensaActiva = true;
                l.MarcarRecompensaUnica(reloj);
            });

            // The second run screens the menu first, then plays a time attack game on easy with
            // every answer "Known".
            salida = Host.Run(data, Juego.Modos + "screen; click time; frames 70; click easy; " + Juego.Fichas("Known", "Known", "Known", "Known", "Known"));
            pantallas = Juego.Pantallas(salida);

            Assert.DoesNotContain("Exception", salida);
            Assert.True(Host.Boton(pantallas[0], "clasic") && Host.Boton(pantallas[0], "time"));
            Assert.Contains("Recompensas/1/relojArena", pantallas[0]);
            // Blocks 1 to 5 are the five rounds, and each must show Victory.
            Assert.Equal(5, pantallas.Skip(1).Take(5).Count(p => Host.Boton(p, "Victory")));
            Assert.Contains("Logros/1/gold", pantallas[6]);

            GameState estado = Host.Partida(data);
            // Two games in all, classic now at 10 and one time game. Classic points are unchanged
            // because the new game was time attack.
            Assert.Equal(new[] { 2, 10, 1, antes.PuntosClasic }, new[] { estado.Games, estado.GamesNormal, estado.GamesTime, estado.PuntosClasic });
            // The total is the sum of the classic and time attack totals.
            Assert.Equal(estado.PuntosClasic + estado.PuntosTimeAttack, estado.Puntos);
            // Cards unlocked in the first run keep their places at the head of the list; anything
            // new comes after them.
            Assert.Equal(antes.Unlocked, estado.Unlocked.Take(9));
            Assert.True(estado.UnlockClasicMode && estado.UnlockTimeAttack);
            Logroneitor logros = Host.Logros(data);
            Assert.True(Completado(logros, 105));
            Assert.Equal(105, logros.RecompensaActiva.IDLogro);

            // The portraits of the first run are still in the cache that the second one loaded.
            DiskCache cache = new DiskCache(data + "/", "Loading", 6, 25, false);
            cache.LoadCache();
            // The cast narrows each id, parsed as a long from its file name, to the int that
            // ImagenGame takes.
            Assert.All(vistos, id => Assert.True(cache.Exist(new ImagenGame((int)id))));
        }
    }
}
