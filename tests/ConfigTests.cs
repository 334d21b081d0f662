/*
 * Runs the settings screen twice on one data folder and checks the dumps and the log: each On
 * button pressed turns to Off, the menu then plays no music and nothing is hidden or animated, and
 * the choices survive a new run until music is turned back on.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class ConfigTests
    {
        private const string Musica = "AudioSource.Play: Sonidos/SummonersRiftOsTLoop";

        /// <summary>Settings: each button flips and saves its preference; back on the menu there is no
        /// music nor button sound and the menu jumps; after a restart the settings are still off and
        /// music comes back once it is turned on again.</summary>
        [Fact]
        public void SettingsAreFlippedSavedAndFollowedByTheMenu()
        {
            string data = Host.NuevaCarpeta();
            // Dumps: settings as opened, after three clicks, and the Start page; discoOn is never
            // pressed, so it stays On.
            string salida = Host.Run(data, "frames 50; click configuracion; frames 1; screen; click musicaOn; click sonidosOn; click animacionOn; screen; " +
                "click close; frames 16; click BotonPlay; frames 1; screen");
            List<string> p = MenuTests.Pantallas(salida);

            Assert.Contains("Loaded scene Loading\nLoaded scene Config", salida);
            foreach (string boton in new[] { "musicaOn", "sonidosOn", "animacionOn", "discoOn" })
                Assert.True(Host.Boton(p[0], boton), boton);
            foreach (string boton in new[] { "musicaOff", "sonidosOff", "animacionOff", "discoOn" })
                Assert.True(Host.Boton(p[1], boton), boton);
            // Only the log after close is searched; no visible= and nothing hidden before help
            // shows the menu jumps instead of animating.
            string menu = salida.Substring(salida.IndexOf("> click close"));
            Assert.DoesNotContain("AudioSource.Play", menu);
            Assert.True(Host.Boton(p[2], "back"));
            Assert.DoesNotContain("visible=", p[2]);
            Assert.DoesNotContain("hidden", p[2].Substring(0, p[2].IndexOf("help")));

            salida = Host.Run(data, "frames 16; screen; click configuracion; frames 1; screen; click musicaOff; click close; frames 2");
            p = MenuTests.Pantallas(salida);
            Assert.True(Host.Boton(p[0], "BotonPlay"));
            Assert.DoesNotContain("BotonPlay hidden", p[0]);
            foreach (string boton in new[] { "musicaOff", "sonidosOff", "animacionOff" })
                Assert.True(Host.Boton(p[1], boton), boton);
            // No music plays in the new run before musicaOff; the exact lines then show it
            // starting at that click and again when Inicio loads.
            Assert.DoesNotContain("AudioSource.Play", salida.Substring(0, salida.IndexOf("> click musicaOff")));
            Assert.Contains("> click musicaOff\n" + Musica + "\n> click close\nLoaded scene Inicio\n" + Musica + "\n", salida);
        }
    }
}
