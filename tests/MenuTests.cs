using System.IO;
using Syvevo;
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
            Assert.Contains("MenuInicial/1/BotonPlay", splash);
            Assert.Contains("MenuInicial/1/BotonGames", splash);
            string inicio = Host.Pantalla(salida);
            foreach (string boton in new[] { "botonstart", "botonChampionsUnlock", "achievements", "back" })
                Assert.Contains("MenuInicial/1/" + boton + "\n", inicio);

            Assert.True(File.Exists(Path.Combine(data, "championsNew.sstf")));
            Assert.True(File.Exists(Path.Combine(data, "user.sstf")));
            GameState estado = new GameState(1);
            estado.CargarFicheroCifrado(new FileInfo(Path.Combine(data, "blahNew.sstf")));
            Assert.Equal(40, estado.UnlockedPortrait.Count);
        }
    }
}
