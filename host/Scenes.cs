// The example host that stands in for the Unity player: the scene and prefab builders, that is,
// the objects and inspector values that the game's Unity scenes and prefabs would hold.
using UnityEngine;

static class Scenes
{
    /// <summary>Registers one builder per scene and one template per prefab.</summary>
    public static void Register()
    {
        RegisterPrefabs();

        Engine.RegisterScene("Inicio", () =>
        {
            Engine.CreateMainCamera(new Vector3(0, 1, -10), Vector3.zero);
            GameObject go = new GameObject("Iniciar");
            Iniciar iniciar = go.AddComponent<Iniciar>();
            iniciar.PistaContinua = Sound(go);
            iniciar.SonidoWelcome = Sound(go);
            iniciar.SonidoAdelante = Sound(go);
            iniciar.SonidoAtras = Sound(go);
            go.AddComponent<cerrarApp>();
            go.AddComponent<AdvertisementManager>();
        });

        Engine.RegisterScene("Loading", () =>
        {
            Engine.CreateMainCamera(new Vector3(0, 1, -10), Vector3.zero);
            new GameObject("Loading").AddComponent<Loading>();
        });

        Engine.RegisterScene("Config", () =>
        {
            GameObject go = new GameObject("Config");
            Config config = go.AddComponent<Config>();
            config.PistaContinua = Sound(go);
            config.SonidoAdelante = Sound(go);
            config.SonidoAtras = Sound(go);
        });

        Engine.RegisterScene("ListaJuegos", () =>
        {
            GameObject go = new GameObject("ListaJuegos");
            ListaJuegos lista = go.AddComponent<ListaJuegos>();
            lista.PistaContinua = Sound(go);
            lista.SonidoAdelante = Sound(go);
            lista.SonidoAtras = Sound(go);
        });

        Engine.RegisterScene("Achievements", () =>
        {
            GameObject go = new GameObject("Achievements");
            Achievements achievements = go.AddComponent<Achievements>();
            achievements.PistaContinua = Sound(go);
            achievements.SonidoAdelante = Sound(go);
            achievements.SonidoAtras = Sound(go);
            achievements.LetraPequena = Letra();
            achievements.LetraGrande = Letra();
        });

        // The three game scenes: a camera looking down (rotation 90,0,0) at the spot each mode
        // moves it to in its StartThisShit, so the tiles are in view from the first frame.
        Engine.RegisterScene("PortraitMode", () =>
        {
            GameObject camara = Engine.CreateMainCamera(new Vector3(10.014f, 30f, 13.0214f), new Vector3(90, 0, 0)).gameObject;
            Marcador(camara.AddComponent<MarcadorArriba>(), 4000, 1f);
            Marcador(camara.AddComponent<MarcadorMedio>(), 0, 1f);
            GameObject go = new GameObject("PortraitModeTest");
            PortraitModeTest test = go.AddComponent<PortraitModeTest>();
            test.LetraPequena = Letra();
            test.LetraGrande = Letra();
            test.PistaContinua = Sound(go);
            test.SonidoWelcome = Sound(go);
            test.SonidoAdelante = Sound(go);
            test.SonidoAtras = Sound(go);
            test.SonidoVictory = Sound(go);
            test.SonidoDefeat = Sound(go);
            new GameObject("volverAtras").AddComponent<volverAtras>();
        });

        Engine.RegisterScene("LolMe", () =>
        {
            GameObject camara = Engine.CreateMainCamera(new Vector3(25f, 30f, 25f), new Vector3(90, 0, 0)).gameObject;
            Marcador(camara.AddComponent<Marcador>(), 0, 0.5f);
            Marcador(camara.AddComponent<MarcadorArriba>(), 4000, 1f);
            camara.AddComponent<CAM_InputControl>();
            GameObject go = new GameObject("TileSystemTest");
            TileSystemTest test = go.AddComponent<TileSystemTest>();
            test.LetraPequena = Letra();
            test.LetraGrande = Letra();
            test.PistaContinua = Sound(go);
            test.SonidoWelcome = Sound(go);
            test.SonidoAdelante = Sound(go);
            test.SonidoAtras = Sound(go);
            test.SonidoVictory = Sound(go);
            test.SonidoDefeat = Sound(go);
            new GameObject("volverAtras").AddComponent<volverAtras>();
        });

        Engine.RegisterScene("Champions", () =>
        {
            Engine.CreateMainCamera(new Vector3(6.35067f, 30f, -23.50408f), new Vector3(90, 0, 0));
            GameObject go = new GameObject("ChampionsModeTest");
            ChampionsModeTest test = go.AddComponent<ChampionsModeTest>();
            test.LetraPequena = Letra();
            test.LetraGrande = Letra();
            test.PistaContinua = Sound(go);
            test.SonidoWelcome = Sound(go);
            test.SonidoAdelante = Sound(go);
            test.SonidoAtras = Sound(go);
            test.SonidoVictory = Sound(go);
            test.SonidoDefeat = Sound(go);
            new GameObject("volverAtras").AddComponent<volverAtras>();
        });

        Engine.RegisterScene("Final", () =>
        {
            GameObject go = new GameObject("Finalizar");
            Finalizar finalizar = go.AddComponent<Finalizar>();
            finalizar.PistaContinua = Sound(go);
            finalizar.SonidoAdelante = Sound(go);
        });

        Engine.RegisterScene("Unlock", () =>
        {
            GameObject go = new GameObject("Unlock");
            Unlock unlock = go.AddComponent<Unlock>();
            unlock.PistaContinua = Sound(go);
            unlock.SonidoAdelante = Sound(go);
        });
    }

    /// <summary>
    /// The prefabs are flat unit boxes (y thickness 0) scaled to their size, as a unit quad would
    /// be. TilePrefab is 10 by 5.48 (TileSystem lays the cover tiles 10 apart in x and 5.48 in z)
    /// and turned 180 degrees about y: CargarTeemo scales the portrait from the prefab's scale
    /// (z * 11, then x = z * 0.55) and moves it back by half of that along its own axes, which
    /// puts it under the middle of the grid, inside the 20..30 box that MoveTeemo keeps it in.
    /// TilePrefabCuadrado is 10 by 10 (Champions lays them 11 apart; PortraitMode pulses the
    /// scale between 0 and 10). The skin cards are 5.5 by 10, portrait-shaped. The camera
    /// collider is tiny, so it never catches a click ray.
    /// </summary>
    static void RegisterPrefabs()
    {
        GameObject tile = Prefab("TilePrefab", "Tile", new Vector3(10f, 1f, 5.4811716f));
        tile.transform.rotation = Quaternion.Euler(0, 180, 0);
        tile.AddComponent<VAR_TileSystem>();
        tile.AddComponent<Renderer>();
        Collider(tile, new Vector3(1, 0, 1));

        GameObject cuadrado = Prefab("TilePrefabCuadrado", "TileCuadrado", new Vector3(10f, 1f, 10f));
        cuadrado.AddComponent<VAR_TileSystem>();
        cuadrado.AddComponent<Renderer>();
        Collider(cuadrado, new Vector3(1, 0, 1));

        GameObject rectangulo = Prefab("TilePrefabRectangulo", "TileRectangular", new Vector3(5.5f, 1f, 10f));
        rectangulo.AddComponent<Renderer>();
        Collider(rectangulo, new Vector3(1, 0, 1));

        GameObject grande = Prefab("TilePrefabRectanguloGrande", "Untagged", new Vector3(5.5f, 1f, 10f));
        grande.AddComponent<Renderer>();

        GameObject camara = Prefab("CameraTileCollider", "Untagged", new Vector3(1, 1, 1));
        Collider(camara, new Vector3(0.01f, 0.01f, 0.01f));
    }

    static GameObject Prefab(string name, string tag, Vector3 scale)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.localScale = scale;
        Engine.RegisterPrefab(name, go);
        return go;
    }

    static void Collider(GameObject go, Vector3 size)
    {
        go.AddComponent<BoxCollider>().size = size;
    }

    static AudioSource Sound(GameObject go)
    {
        return go.AddComponent<AudioSource>();
    }

    static GUIStyle Letra()
    {
        return new GUIStyle { font = new Font() };
    }

    /// <summary>The score boards' serialized fields. Their Awake places the board (left and top
    /// are overwritten) and sizes it from escala, which must not be 0 for it to be drawn.
    /// Marcador sits at 55% of the width and 94% of the height and is 409 by 68 at escala 1, so
    /// it gets 0.5 to fit on the screen.</summary>
    static void Marcador(MonoBehaviour marcador, int puntuacion, float escala)
    {
        Engine.SetField(marcador, "puntuacion", puntuacion);
        Engine.SetField(marcador, "left", 0);
        Engine.SetField(marcador, "top", 0);
        Engine.SetField(marcador, "escala", escala);
    }
}
