using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh install of the game, with the example's scenes and a seeded Random.
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        NewRun();
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
    }

    // As a new run of the app: no objects, and the statics that a run changes and the menu does not
    // restore when nothing is saved as at start; saved prefs are kept.
    protected static void NewRun()
    {
        Engine.Reset();
        staticManager.cash = 1000;
        staticManager.ads = "0";
        staticManager.highScores = new int[5];
        staticManager.player = new Player();
        staticManager.carsOnScene = 0;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void StartMenu()
    {
        Engine.Load(0);
        Engine.Frame();
    }

    // From the menu, as a player who has done the tutorial; the round's first frame has run.
    protected static void StartGame()
    {
        PlayerPrefs.SetInt("tutorial", 0);
        StartMenu();
        Find<MainMenuController>("mainMenu").Play();
        Engine.Frame();
        Engine.Frame();
    }

    protected static void RunUntil(Func<bool> condition, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds && !condition(); t += Engine.step) Engine.Frame();
        Assert.True(condition());
    }

    // A pedestrian on the crossing in lane 0 or 1 (both run to +x), and a car just past that lane's
    // stop line heading for it.
    protected static void CarMeetsPedestrian(GameObject carPrefab, GameObject pedPrefab, int lane)
    {
        Transform spawn = GameObject.Find("carSpawn" + lane).transform;
        UnityEngine.Object.Instantiate(pedPrefab, new Vector3(0, 0, spawn.position.z), Quaternion.identity);
        UnityEngine.Object.Instantiate(carPrefab, new Vector3(-6, 0, spawn.position.z), spawn.rotation);
    }
}
