// The scenes, built in code since engine scenes are not written: each object wired as the scripts'
// fields and tags expect. Art and sounds are blank placeholders, named. The road runs along x: two
// lanes to +x, two to -x; the pedestrians cross it along +z between x = -3 and 3.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Lane centres along z. Negative lanes drive toward +x and positive ones toward -x, and Road
    /// takes each lane's direction from this sign.
    /// </summary>
    static readonly float[] lanes = { -6, -2, 2, 6 };

    /// <summary>
    /// These scene indices must match the LoadLevel calls: MainMenuController.Play loads 2 while
    /// the tutorial flag is set, and 1 otherwise.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, Game);
        Engine.RegisterScene(2, Tutorial);
    }

    static void Menu()
    {
        Make("camera").AddComponent<Camera>();
        Make("googleHandler").AddComponent<GoogleHandler>();
        Make("ads").AddComponent<AdsController>();
        Label("play", null, "Play");
        MainMenuController menu = Make("mainMenu").AddComponent<MainMenuController>();
        Transform info = Panel("itemInfo", false);
        menu.itemInfoPanel = new ItemInfoPanel
        {
            panel = info.gameObject,
            desription = Label("description", info),
            itemIcon = Make("itemIcon", info).AddComponent<UISprite>(),
            buyButton = Label("buy", info, "Buy").gameObject,
            switchLevelButton = Label("select", info, "Select").gameObject,
        };
        // The type index becomes BuingItem.type, which MainMenuController reads as 0 car, 1 level
        // and 2 pedestrian. Each count must not exceed the length of the matching ownership
        // string, because Owned indexes that string by id. The defaults "100", "100" and "1000"
        // have 3, 3 and 4 characters.
        string[] kinds = { "car", "level", "ped" }, rusKinds = { "Машина", "Уровень", "Пешеход" };
        int[] counts = { 3, 3, 4 }, costSteps = { 1500, 2000, 500 };
        for (int type = 0; type < kinds.Length; type++)
            for (int id = 0; id < counts[type]; id++)
            {
                GameObject g = Make(kinds[type] + id);
                BuingItem item = g.AddComponent<BuingItem>();
                item.type = type;
                item.id = id;
                // Item 0 of each kind is free. For example, car 2 costs 2 * 1500 = 3000 and
                // pedestrian 3 costs 3 * 500 = 1500.
                item.cost = id * costSteps[type];
                item.description = kinds[type] + " " + (id + 1);
                item.rusDescription = rusKinds[type] + " " + (id + 1);
                item.statusLabel = g.AddComponent<UILabel>();
                item.icon = Make(kinds[type] + id + "Icon", g.transform).AddComponent<UISprite>();
                item.icon.spriteName = kinds[type] + id;
            }
    }

    static void Game()
    {
        Road(out Transform[] carSpawns, out Transform[] arrowPositions, out Transform[] pedSpawns);
        Transform gamePlay = Panel("gamePlayPanel", true), pause = Panel("pausePanel", false), over = Panel("gameOverPanel", false);
        Label("paused", pause, "Paused: Resume or MainMenu");
        GameMenuController menu = Make("gameMenu").AddComponent<GameMenuController>();
        menu.gamePlayPanel = gamePlay;
        menu.pausePanel = pause;
        menu.gameOverPanel = over;
        menu.comboLabel = Label("combo", gamePlay);
        menu.TimeBonusLabel = Label("timeBonus", gamePlay);
        menu.gameOverReason = Label("gameOverReason", over);
        menu.uiHighscore = Label("highscore", over);
        menu.submitBtn = Label("submitScore", over, "SubmitScore").gameObject;
        menu.submitBtn.SetActive(false);
        // These text meshes have no parent, so hiding a panel does not hide them.
        menu._timer = Mesh("timeCaption", "");
        menu.timer = Mesh("time", "60");
        menu._score = Mesh("scoreCaption", "");
        menu.score = Mesh("score", "0");
        menu.sounds = new[] { new AudioClip("timeOver") };
        SpawnCars cars = Make("carSpawner").AddComponent<SpawnCars>();
        // The setter is passed in because CarControl and CarControlTutorial each have their own
        // sounds field. One brake and crash pair is shared by every car type.
        cars.allcars = CarTypes<CarControl>((car, sounds) => car.sounds = sounds);
        cars.spawnPoints = carSpawns;
        cars.arrowPosition = arrowPositions;
        cars.minTime = 1;
        cars.maxTime = 3;
        SpawnPeds peds = Make("pedSpawner").AddComponent<SpawnPeds>();
        peds.peds = Pedestrians();
        peds.spawnPoints = pedSpawns;
        Make("input").AddComponent<InputDebug>();
        DebugUI debug = Make("debug").AddComponent<DebugUI>();
        debug.panel1 = Label("debugButton", null, "DebugEnable").gameObject;
        debug.panel2 = Label("debugPanel", null, "Debug").gameObject;
        debug.panel2.SetActive(false);
    }

    static void Tutorial()
    {
        Road(out Transform[] carSpawns, out Transform[] arrowPositions, out Transform[] pedSpawns);
        Transform gamePlay = Panel("gamePlayPanel", true), over = Panel("gameOverPanel", false);
        UIController ui = Make("tutorial").AddComponent<UIController>();
        ui.gamePlayPanel = gamePlay;
        ui.gameOverPanel = over;
        ui.firstStepPanel = Panel("firstStepPanel", false).gameObject;
        Label("firstStep", ui.firstStepPanel.transform, "Cars stop at a red light; a tap switches it. ConfirmFirstStep");
        ui.secondStepPanel = Panel("secondStepPanel", false).gameObject;
        Label("secondStep", ui.secondStepPanel.transform, "On green, pedestrians wait at the curb. ConfirmSecondStep");
        ui.thirdStepPanel = Panel("thirdStepPanel", false).gameObject;
        Label("thirdStep", ui.thirdStepPanel.transform, "A car that hits a pedestrian scores; reach 1000. ConfirmThirdStep");
        ui.gameOverReason = Label("gameOverReason", over, "Tutorial complete. GoToRealChallenge");
        ui._score = Mesh("scoreCaption", "");
        ui.score = Mesh("score", "0");
        CarSpawnTutorial cars = Make("carSpawner").AddComponent<CarSpawnTutorial>();
        cars.allcars = CarTypes<CarControlTutorial>((car, sounds) => car.sounds = sounds);
        cars.spawnPoints = carSpawns;
        cars.arrowPosition = arrowPositions;
        cars.minTime = 1;
        cars.maxTime = 3;
        PesSpawnTutorial peds = Make("pedSpawner").AddComponent<PesSpawnTutorial>();
        peds.peds = Pedestrians();
        peds.spawnPoints = pedSpawns;
        Make("input").AddComponent<InputTutorial>();
    }

    // Both scenes: a camera; each lane's car spawn point, stop line and end; the pedestrians' spawn
    // points, curb and far side; the traffic light; the arrow and its rest spot and lane positions.
    static void Road(out Transform[] carSpawns, out Transform[] arrowPositions, out Transform[] pedSpawns)
    {
        Make("camera").AddComponent<Camera>();
        carSpawns = new Transform[lanes.Length];
        // There is one slot more than there are lanes: index 0 is the arrow's rest spot and lane i
        // sits at i + 1.
        arrowPositions = new Transform[lanes.Length + 1];
        arrowPositions[0] = Make("arrowRest", 0, 20).transform;
        for (int i = 0; i < lanes.Length; i++)
        {
            // way is +1 for lanes driving toward +x, and the spawn, arrow, stop line and end are
            // mirrored by it. For example, lane -6 spawns at x = -50, stops at x = -8 and ends at
            // x = 55.
            float way = lanes[i] < 0 ? 1 : -1;
            carSpawns[i] = Make("carSpawn" + i, -50 * way, lanes[i]).transform;
            // This is a turn of way * 90 degrees about y (half angle 45 degrees), so forward
            // becomes (way, 0, 0). With way = 1, (0, 0, 1) maps to (1, 0, 0). Cosine is even, so
            // the w term needs no sign.
            carSpawns[i].rotation = new Quaternion(0, MathF.Sin(way * MathF.PI / 4), 0, MathF.Cos(MathF.PI / 4));
            arrowPositions[i + 1] = Make("arrowLane" + i, -45 * way, lanes[i]).transform;
            // Stop lines sit 8 units before the centre on the approach side, outside the crossing
            // at x = -3 to 3.
            Box(Make("stopLine" + i, -8 * way, lanes[i]), "StopLine", 1, 2);
            Box(Make("endLevel" + i, 55 * way, lanes[i]), "EndLevel", 1, 2);
        }
        pedSpawns = new Transform[4];
        for (int i = 0; i < pedSpawns.Length; i++)
            pedSpawns[i] = Make("pedSpawn" + i, -2.25f + 1.5f * i, -14).transform;
        // The curb shares the StopLine tag with the cars' stop lines. It lies 3.5 units before the
        // nearest lane centre (z = -6), and the far side lies 4 units past the farthest (z = 6).
        Box(Make("curb", 0, -9.5f), "StopLine", 6, 1);
        Box(Make("farSide", 0, 10), "EndLevel", 8, 1);
        // The arrow starts at the rest spot, the same position as arrowPositions[0].
        Make("Arrow", 0, 20);
        TrafficLightController light = Make("trafficLight").AddComponent<TrafficLightController>();
        light.light = new[] { Mesh("green", "light: green").gameObject, Mesh("red", "light: red").gameObject };
    }

    static Cars[] CarTypes<T>(Action<T, AudioClip[]> setSounds) where T : MonoBehaviour, new()
    {
        AudioClip[] sounds = { new AudioClip("brake"), new AudioClip("crash") };
        Cars[] types = new Cars[3];
        for (int i = 0; i < types.Length; i++)
        {
            // Each Cars entry holds a single prefab.
            GameObject car = Engine.Prefab("car" + i);
            setSounds(car.AddComponent<T>(), sounds);
            Box(car, "Car", 4, 2);
            types[i] = new Cars { _cars = new[] { car } };
        }
        return types;
    }

    static GameObject[] Pedestrians()
    {
        // One body prefab and one die clip are shared by all four pedestrians.
        GameObject body = Engine.Prefab("body");
        body.AddComponent<DeleteBody>();
        AudioClip die = new AudioClip("die");
        GameObject[] peds = new GameObject[4];
        for (int i = 0; i < peds.Length; i++)
        {
            peds[i] = Engine.Prefab("ped" + i);
            PedMoving moving = peds[i].AddComponent<PedMoving>();
            moving.deadBody = body.transform;
            moving.dieSound = die;
            peds[i].AddComponent<Animator>();
            peds[i].AddComponent<AnimationController>();
            Box(peds[i], "Player", 1, 1);
        }
        return peds;
    }

    static GameObject Make(string name, float x = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>
    /// The position stays at the origin; setting the parent does not move it.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g;
    }

    /// <summary>
    /// An inactive panel also makes its children inactive in the hierarchy, which is how the pause,
    /// game-over and step panels start hidden.
    /// </summary>
    static Transform Panel(string name, bool active)
    {
        GameObject panel = Make(name);
        panel.SetActive(active);
        return panel.transform;
    }

    static UILabel Label(string name, Transform parent, string text = null)
    {
        UILabel label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static TextMesh Mesh(string name, string text)
    {
        TextMesh mesh = Make(name).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>
    /// Sizes are given on x and z; the height stays 1, since every object is made at y = 0.
    /// </summary>
    static void Box(GameObject g, string tag, float sizeX, float sizeZ)
    {
        g.tag = tag;
        g.AddComponent<BoxCollider>().size = new Vector3(sizeX, 1, sizeZ);
    }
}
