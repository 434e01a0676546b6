using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes as host/ builds them, on a fresh engine
public abstract class GameTest
{
    protected readonly List<string> printed = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Out = printed.Add;
    }

    protected static Player Player => UnityEngine.Object.FindObjectOfType<Player>();
    protected static GameManager Manager => UnityEngine.Object.FindObjectOfType<GameManager>();
    protected static EnemyController Enemies => UnityEngine.Object.FindObjectOfType<EnemyController>();
    protected static Vector3 Position(string name) => GameObject.Find(name).transform.position;
    protected static GameObject[] All(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
    protected static string[] Screen => Engine.Screen().Split(Environment.NewLine);
    protected static int Hearts(string sprite) => Screen.Count(line => line.StartsWith("Heart") && line.EndsWith(sprite));

    protected static void Load(string scene, int frames = 1)
    {
        SceneManager.LoadSceneAsync(scene);
        Engine.Run(frames);
    }

    // From the title, as a player starts
    protected static void StartGame(int frames = 1)
    {
        Load("Title");
        Engine.Click("Start");
        Engine.Run(frames);
    }

    protected static void Run(int frames, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        Engine.Run(frames);
        Engine.Hold();
    }

    // One shot, then time for it to fly and for the gun to reload
    protected static void Shoot()
    {
        Run(1, KeyCode.Mouse0);
        Engine.Run(30);
    }

    protected static T Get<T>(object target, string name) => (T)Field(target, name).GetValue(target);

    protected static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    static FieldInfo Field(object target, string name)
    {
        FieldInfo field = null;
        for (var type = target.GetType(); field == null; type = type.BaseType)
        {
            field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        return field;
    }

    // The 40 s of scrolling gone by: the boss comes in
    protected static void ToBoss(int loop = 0)
    {
        StartGame();
        Set(Manager, "numOfLoops", loop);
        Set(Manager, "scrollTimer", 40f);
        Engine.Run(1);
    }

    // Dead in the boss fight of the first loop, with that many kills behind
    protected static void ToGhost(int kills = 0)
    {
        ToBoss();
        Enemies.DefeatedEnemies = kills;
        Player.CurrentHp = 0;
        Engine.Run(1);
    }

    protected static GameObject Place(GameObject gameObject, float x, float y)
    {
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }
}
