// The engine's part of loading a scene: each builder creates in code the objects, components and serialized
// values that the Unity scene files hold (those files are not written here). Sprites and clips are blank
// placeholders that carry only a name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The names are the keys that SceneManager.LoadSceneAsync is called with, as Program does with
    /// Title.
    /// </summary>
    public static void Register()
    {
        // Each tuple makes one button named by its first item; a click runs the lambda on this
        // canvas's SceneTransitionController.
        Engine.RegisterScene("Title", () => Canvas(("Start", c => c.ToGameScene()), ("HowToPlay", c => c.ToHowToPlayScreen()), ("Quit", c => c.QuitGame())));
        Engine.RegisterScene("HowToPlay", () => Canvas(("Title", c => c.ToTitleScreen()), ("Start", c => c.ToGameScene())));
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("GameResult", GameResult);
    }

    static void Game()
    {
        var canvas = Canvas(("Restart", c => c.RestartGame()));
        var camera = Add("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 5;
        // With size 5 and a 16:9 aspect the view is 10 high and about 17.78 wide, so x runs from
        // -8.89 to 8.89 around the camera; the wall and parallax pieces below fit these numbers.
        camera.aspect = 16f / 9;

        var manager = Add("GameManager");
        var sound = manager.AddComponent<SoundManager>();
        // GetFields with no flags finds only public fields, so each public AudioClip field gets a
        // placeholder named after the field; a non-public clip field stays null.
        foreach (var clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(sound, new AudioClip(clip.Name));
        }
        manager.AddComponent<AudioSource>();

        // Templates are prefabs kept outside the scene; they reach the scripts only through the
        // fields set below.
        var bullet = Template("PlayerBullet", 0.3f);
        Set(bullet.AddComponent<Projectile>(), "speed", new Vector2(10, 0));
        var enemyBullet = Template("EnemyBullet", 0.3f);
        enemyBullet.AddComponent<Projectile>();
        var enemy = Template("Enemy", 1);
        enemy.AddComponent<AudioSource>();
        // Set takes name and value pairs; enemies get the EnemyBullet template and share the one
        // SoundManager.
        Set(enemy.AddComponent<Enemy>(), "speed", -2f, "fireBulletLimit", 2f, "bullet", enemyBullet, "alive", new Sprite("enemy"), "ghost", new Sprite("enemyGhost"), "soundManager", sound);
        var boss = Template("Boss", 3);
        boss.GetComponent<SpriteRenderer>().sprite = new Sprite("boss");
        boss.AddComponent<AudioSource>();
        Set(boss.AddComponent<Boss>(), "speed", -2f, "fireBulletLimit", 1.5f, "bullet", enemyBullet, "soundManager", sound);

        var player = Add("Player", x: -5, y: -2, tag: "Player");
        // Add sets the parent before the local position, so 0.8 is relative to the player: the
        // spawn point starts at world (-4.2, -2).
        var spawnPoint = Add("BulletSpawnPoint", player.transform, 0.8f);
        var detector = Add("WallOfDeathDetector", player.transform);
        detector.AddComponent<WallOfDeathDetector>();
        detector.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        player.AddComponent<SpriteRenderer>().sortingOrder = 10;
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Set(player.AddComponent<Player>(), "speed", 5f, "camera", camera, "bulletPrefab", bullet, "alive", new Sprite("alive"), "ghost", new Sprite("ghost"),
            "attack", new Sprite("attack"), "bulletSpawnPoint", spawnPoint, "maxHp", 30, "shootRecoveryTime", 0.2f, "graceFrames", 1f, "soundManager", sound);

        // At x -10.5 with width 1 the wall spans -11 to -10, just left of the camera view, which
        // ends at -8.89.
        var wall = Add("WallOfDeath", x: -10.5f, tag: "Wall of Death");
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 12);

        var layers = new List<Parallax>();
        foreach (var (name, speed) in new[] { ("Sky", -1f), ("Road", -3f) })
        {
            var layer = Add(name);
            var pieces = new List<GameObject>();
            // Three pieces per layer at local x -17.78, 0 and 17.78, each one view width wide, so
            // the row covers three screens side by side.
            for (int i = -1; i <= 1; ++i)
            {
                var piece = Add(name + "Piece", layer.transform, i * 17.78f);
                var renderer = piece.AddComponent<SpriteRenderer>();
                renderer.sprite = new Sprite(name.ToLower());
                renderer.size = new Vector2(17.78f, 10);
                pieces.Add(piece);
            }
            layers.Add(Set(layer.AddComponent<Parallax>(), "parallaxPieces", pieces, "parallaxSpeed", speed));
        }
        var gameManager = Set(manager.AddComponent<GameManager>(), "listOfBackgroundPieces", layers, "wallOfDeath", wall, "player", player);
        Set(manager.AddComponent<EnemyController>(), "enemyPrefab", enemy, "bossPrefab", boss, "player", player);

        var postProcess = Add("PostProcess");
        Set(postProcess.AddComponent<PostProcessManager>(), "aliveVolume", Add("AliveVolume", postProcess.transform), "ghostVolume", Add("GhostVolume", postProcess.transform));

        // 30 hearts, then 10 extra ones; the player starts with 30 HP
        var health = Add("Health", canvas.transform);
        var fullHeart = new Sprite("full_heart");
        // Forty heart Images are made, all with the full heart sprite; indices 0 to 14 start shown
        // and 15 to 39 start hidden.
        for (int i = 0; i < 40; ++i)
        {
            var heart = Add("Heart", health.transform).AddComponent<Image>();
            heart.sprite = fullHeart;
            heart.enabled = i < 15;
        }
        var extraHealth = Add("ExtraHealth", canvas.transform);
        var extraHealthNum = Text("ExtraHealthNum", extraHealth.transform, "");
        // The extra health counter starts inactive with empty text; UICanvasController gets both
        // the object and its text.
        extraHealth.SetActive(false);
        Set(canvas.AddComponent<UICanvasController>(), "player", player.GetComponent<Player>(), "healthUIParent", health, "halfHeartSprite", new Sprite("half_heart"),
            "fullHeartSprite", fullHeart, "extraHealthUI", extraHealth, "extraHealthNumText", extraHealthNum,
            "leftInstruction", Text("LeftInstruction", canvas.transform, "<- Dodge the ghosts back to the beginning").gameObject,
            "rightInstruction", Text("RightInstruction", canvas.transform, "Shoot your way to the boss ->").gameObject);

        var card = Add("Card", canvas.transform);
        var cardImage = card.AddComponent<Image>();
        cardImage.sprite = new Sprite("card");
        // Set runs first as the argument, so the listener is the configured Card's Reincarnate,
        // which does nothing until gameManager.backAtBeginning is true.
        card.AddComponent<Button>().onClick.AddListener(Set(card.AddComponent<Card>(), "gameManager", gameManager, "cardImage", cardImage).Reincarnate);
    }

    static void GameResult()
    {
        var canvas = Canvas(("Retry", c => c.ToGameScene()), ("Title", c => c.ToTitleScreen()), ("Quit", c => c.QuitGame()));
        var gameClear = Add("GameClear", canvas.transform);
        // The score text is placed under the GameClear object, so deactivating that screen
        // deactivates the score too.
        Set(canvas.AddComponent<UICanvasController>(), "gameClearScreen", gameClear, "gameOverScreen", Add("GameOver", canvas.transform),
            "gameClearScore", Text("Score", gameClear.transform, ""));
    }

    // Every scene's UICanvas, with its buttons
    static GameObject Canvas(params (string name, Action<SceneTransitionController> click)[] buttons)
    {
        var canvas = Add("UICanvas");
        // Four placeholder clips, made anew for each canvas, in the order the uiAudioClips array
        // receives them.
        var clips = new[] { "BGM_title", "decision", "result", "result_CLEAR" }.Select(name => new AudioClip(name)).ToArray();
        var controller = Set(canvas.AddComponent<SceneTransitionController>(), "uiAudioClips", clips);
        foreach (var (name, click) in buttons)
        {
            // The lambda captures controller, so each button calls into its own canvas's
            // controller.
            Add(name, canvas.transform).AddComponent<Button>().onClick.AddListener(() => click(controller));
        }
        return canvas;
    }

    static GameObject Add(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        // The parent is set before localPosition: the parent setter keeps the world position by
        // changing the local one, which the next line then replaces with x and y relative to the
        // parent.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    // A prefab, tagged with its name
    static GameObject Template(string name, float size)
    {
        var template = Engine.Template(name);
        // Because the tag is the name, enemy clones carry the tag Enemy, since Copy keeps the tag.
        template.tag = name;
        template.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        template.AddComponent<SpriteRenderer>();
        return template;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var component = Add(name, parent).AddComponent<TextMeshProUGUI>();
        component.text = text;
        return component;
    }

    // Sets serialized fields by their own names, as Unity's loader does
    static T Set<T>(T component, params object[] fields)
    {
        // Fields come in name and value pairs, such as speed then 5f; an odd count throws
        // IndexOutOfRangeException on the missing value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // GetField does not return private fields declared on a base class, so the search
            // climbs BaseType; a name no type declares runs type to null and throws.
            for (var type = component.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // maxHp is given 30, an int, and speed 5f, a float; a value the field's type cannot
            // accept makes SetValue throw ArgumentException.
            field.SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
