using System.IO;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartWritesTheSavesAndPlayOpensTheStartPage()
        {
            string data = Host.NuevaCarpeta();
            string salida = Host.Run(data, "frames 50; screen; click BotonPlay; frames 70; screen");

            Assert.Contains("Loaded scene Inicio", salida);
            string splash = Host.Pantalla(salida.Substring(0, salida.IndexOf("> click")));
            Assert.True(Host.Boton(splash, "BotonPlay"));
            Assert.True(Host.Boton(splash, "BotonGames"));
            string inicio = Host.Pantalla(salida);
            foreach (string boton in new[] { "botonstart", "botonChampionsUnlock", "achievements", "back" })
                Assert.True(Host.Boton(inicio, boton), boton);

            Assert.True(File.Exists(Path.Combine(data, "championsNew.sstf")));
            Assert.True(File.Exists(Path.Combine(data, "user.sstf")));
            Assert.Equal(40, Host.Partida(data).UnlockedPortrait.Count);
        }
    }
}
