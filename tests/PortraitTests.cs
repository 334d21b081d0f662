using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Syvevo;
using Xunit;

namespace Tests
{
    /// <summary>What the game tests read off the host's screens (480x800, quality folder 1).</summary>
    internal static class Juego
    {
        public const string Modos = "frames 50; click BotonPlay; frames 70; click botonstart; frames 70; ";
        // Heights of the score boards: the clock (MarcadorArriba), the total (MarcadorMedio), the
        // tile game's score (Marcador), Final's board and the number unlocked on Final.
        public const int Reloj = 69, Total = 412, Puntos = 755, Final = 126, Desbloqueados = 525;

        public static string Retrato(string dificultad)
        {
            return Modos + "click portraitMode; frames 70; click " + dificultad + "; ";
        }

        /// <summary>Portrait rounds: each clicks the k-th name button drawn (the target's name is
        /// drawn first) and prints the result; the last one ends the game.</summary>
        public static string Rondas(params int[] botones)
        {
            return string.Concat(botones.Select((b, i) => "frames 3; click botonBlanco " + b + "; frames 2; screen; "
                + (i < botones.Length - 1 ? "click next; " : "click engGame; frames 5; screen")));
        }

        /// <summary>Tile game rounds: Solve, type the name, OK; the last one ends the game.</summary>
        public static string Fichas(params string[] nombres)
        {
            return string.Concat(nombres.Select((n, i) => "frames 10; click solve; frames 40; type " + n + "; click ok; frames 40; screen; "
                + (i < nombres.Length - 1 ? "click next; " : "click engGame; frames 5; screen")));
        }

        public static List<string> Pantallas(string salida)
        {
            return Regex.Matches(salida, @"screen: scene[\s\S]*?end screen").Select(m => m.Value).ToList();
        }

        /// <summary>The number a score board shows: its digit labels at that height, left to right.</summary>
        public static int Marcador(string pantalla, int y)
        {
            return int.Parse(string.Concat(Regex.Matches(pantalla, @"^Label \d+," + y + @",\d+,\d+ Marcador/1/(\d)$", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value)));
        }

        /// <summary>The portrait mode's name buttons in the order they are drawn: name and row.</summary>
        public static List<(string Nombre, int Y)> Nombres(string pantalla)
        {
            return Regex.Matches(pantalla, @"^Button \d+,(\d+),\d+,\d+ \S+/botonBlanco ""([^""]*)""", RegexOptions.Multiline)
                .Select(m => (m.Groups[2].Value, int.Parse(m.Groups[1].Value))).ToList();
        }

        /// <summary>A fresh data folder with its saves written by a first start of the host.</summary>
        public static string Carpeta()
        {
            string data = Host.NuevaCarpeta();
            Host.Run(data, "frames 5");
            return data;
        }
    }

    public class PortraitTests
    {
        /// <summary>A data folder whose unlocked portraits are the last ten originals by name; their names.</summary>
        private static string DiezDesbloqueados(out List<string> nombres)
        {
            string data = Juego.Carpeta();
            ListaChampions lista = Host.Champions(data);
            List<Champion> originales = Enumerable.Range(0, lista.ChampionsOriginal.Count).Select(i => (Champion)lista.ChampionsOriginal[i]).ToList();
            List<int> objetivos = originales.Skip(originales.Count - 10).Select(c => c.IdChampion).ToList();
            Host.Partida(data, e =>
            {
                e.UnlockedPortrait = objetivos;
                e.NumUnlockedPortrait = 10;
                e.AvailablePortrait = lista.FillAvailablePortraits(objetivos);
            });
            nombres = originales.Skip(originales.Count - 10).Select(c => c.NombreChampion).ToList();
            return data;
        }

        [Fact]
        public void RoundStartsWithTheTargetAndTwoOtherNamesFromTheUnlockedPortraits()
        {
            string data = DiezDesbloqueados(out List<string> desbloqueados);

            List<string> pantallas = Juego.Pantallas(Host.Run(data, Juego.Retrato("easy") + "frames 10; screen; frames 10; screen"));

            List<(string Nombre, int Y)> nombres = Juego.Nombres(pantallas[0]);
            Assert.Equal(3, nombres.Count);
            Assert.Contains(nombres[0].Nombre, desbloqueados);
            Assert.All(nombres.Skip(1), n => Assert.Contains(n.Nombre, desbloqueados.Where(d => d != nombres[0].Nombre)));
            Assert.Equal(new[] { 480, 560, 640 }, nombres.Select(n => n.Y).OrderBy(y => y));
            // One cover tile over the portrait.
            Assert.Equal(new[] { "Mosaico:0,0", "Teemo" }, Host.Colliders(pantallas[0]).Where(c => c.Tag == "TileCuadrado").Select(c => c.Nombre));
            // Easy: the clock loses 1 a frame from 4000; the total starts at 0.
            Assert.InRange(Juego.Marcador(pantallas[0], Juego.Reloj), 3985, 3995);
            Assert.Equal(10, Juego.Marcador(pantallas[0], Juego.Reloj) - Juego.Marcador(pantallas[1], Juego.Reloj));
            Assert.Equal(0, Juego.Marcador(pantallas[1], Juego.Total));
        }

        [Fact]
        public void ASecondGameDoesNotRepeatTheFirstGamesCharacters()
        {
            // Wrong answers only, so the score is 0 and Final unlocks nothing: both games draw from the same ten.
            string data = DiezDesbloqueados(out List<string> desbloqueados);
            string partida = Juego.Retrato("easy") + string.Concat(Enumerable.Range(0, 5).Select(i => "frames 3; screen; click botonBlanco 2; frames 2; "
                + (i < 4 ? "click next; " : "click engGame; frames 5; click playAgain; frames 5; ")));

            List<string> objetivos = Juego.Pantallas(Host.Run(data, partida + partida)).Select(p => Juego.Nombres(p)[0].Nombre).ToList();
            Assert.Equal(10, objetivos.Count);
            Assert.Equal(desbloqueados.OrderBy(n => n), objetivos.OrderBy(n => n));
        }

        [Fact]
        public void RightAnswerAddsTheClockToTheTotalAndWrongAnswerAddsNothing()
        {
            string salida = Host.Run(Host.NuevaCarpeta(), Juego.Retrato("easy")
                + "frames 5; click botonBlanco 1; frames 10; screen; click next; frames 5; screen; click botonBlanco 2; frames 10; screen; frames 10; screen");
            List<string> pantallas = Juego.Pantallas(salida);

            Assert.Contains("AudioSource.Play: Sonidos/Victory", salida.Substring(salida.IndexOf("click botonBlanco 1"), salida.IndexOf("click next") - salida.IndexOf("click botonBlanco 1")));
            string acierto = pantallas[0];
            int total = Juego.Marcador(acierto, Juego.Total);
            Assert.InRange(total, 3980, 3999);
            Assert.Equal(total, Juego.Marcador(acierto, Juego.Reloj)); // the clock stopped at the answer
            Assert.True(Host.Boton(acierto, "Victory") && Host.Boton(acierto, "next"));
            Assert.Empty(Juego.Nombres(acierto));

            // Next: a new round with the clock from 4000 again.
            Assert.Equal(3, Juego.Nombres(pantallas[1]).Count);
            Assert.InRange(Juego.Marcador(pantallas[1], Juego.Reloj), 3990, 3999);

            Assert.Contains("AudioSource.Play: Sonidos/Defeat", salida.Substring(salida.IndexOf("click botonBlanco 2")));
            Assert.True(Host.Boton(pantallas[2], "depis") && Host.Boton(pantallas[2], "next"));
            Assert.Equal(total, Juego.Marcador(pantallas[2], Juego.Total));
            Assert.Equal(Juego.Marcador(pantallas[2], Juego.Reloj), Juego.Marcador(pantallas[3], Juego.Reloj));
        }

        [Fact]
        public void FifthRoundEndsTheGameInFinalWithItsScoreAndHits()
        {
            string data = Host.NuevaCarpeta();
            string salida = Host.Run(data, Juego.Retrato("normal") + "frames 3; screen; frames 5; screen; " + Juego.Rondas(1, 1, 2, 1, 1));
            List<string> pantallas = Juego.Pantallas(salida);

            // Normal: 2 a frame.
            Assert.Equal(10, Juego.Marcador(pantallas[0], Juego.Reloj) - Juego.Marcador(pantallas[1], Juego.Reloj));
            for (int i = 2; i < 6; i++)
                Assert.True(Host.Boton(pantallas[i], "next") && !Host.Boton(pantallas[i], "engGame"), "round " + (i - 1));
            Assert.True(Host.Boton(pantallas[6], "engGame"));
            int total = Juego.Marcador(pantallas[6], Juego.Total);
            Assert.InRange(total, 4 * 3970, 4 * 3990);

            Assert.Matches(@"> click engGame\n(.*\n)*Loaded scene Loading\nLoaded scene Final\n", salida);
            Assert.Equal(total, Juego.Marcador(pantallas[7], Juego.Final));
            GameState estado = Host.Partida(data);
            Assert.Equal(new[] { 1, 1, 4, total }, new[] { estado.GamesPortrait, estado.GamesPortraitWon, estado.AciertosPortrait, estado.PuntosPortrait });
        }

        [Fact]
        public void ClockRunsDownToZeroAndStopsThereSoALateAnswerAddsNothing()
        {
            // Hard: 5 a frame, so 4000 runs out after 800 frames.
            string salida = Host.Run(Host.NuevaCarpeta(), Juego.Retrato("hard") + "frames 820; screen; frames 20; screen; click botonBlanco 1; frames 2; screen");
            List<string> pantallas = Juego.Pantallas(salida);

            Assert.Equal(0, Juego.Marcador(pantallas[0], Juego.Reloj));
            Assert.Equal(0, Juego.Marcador(pantallas[1], Juego.Reloj));
            Assert.Equal(3, Juego.Nombres(pantallas[1]).Count);
            Assert.Contains("AudioSource.Play: Sonidos/Victory", salida);
            Assert.True(Host.Boton(pantallas[2], "Victory"));
            Assert.Equal(0, Juego.Marcador(pantallas[2], Juego.Total));
        }

        [Fact]
        public void HoldingEscapeShowsTapBackWhichReturnsToInicio()
        {
            string salida = Host.Run(Host.NuevaCarpeta(), Juego.Retrato("easy") + "frames 5; screen; key Escape 2; screen; click TapBack; frames 5; screen");
            List<string> pantallas = Juego.Pantallas(salida);

            Assert.False(Host.Boton(pantallas[0], "TapBack"));
            Assert.True(Host.Boton(pantallas[1], "TapBack"));
            Assert.Contains("Loaded scene Inicio", salida.Substring(salida.IndexOf("> click TapBack")));
            Assert.StartsWith("screen: scene Inicio", pantallas[2]);
        }
    }
}
