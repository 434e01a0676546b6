using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game does
public class Gameplay : GameTest
{
    [Fact]
    public void TitlePlaysItsMusicFromTheCanvasClips()
    {
        Load("Title");

        Assert.Equal(new[] { "scene Title", "audio BGM_title" }, printed);
        Assert.True(UIAudioManager.Instance.GetComponent<AudioSource>().loop);
    }

    [Fact]
    public void ButtonsLoadTheirScenesWithTheDecisionSound()
    {
        Load("Title");
        foreach (var button in new[] { "HowToPlay", "Title", "Start", "Restart" })
        {
            Engine.Click(button);
            Engine.Run(1);
        }
        Load("GameResult");
        Engine.Click("Retry");
        Engine.Run(1);
        Load("GameResult");
        Engine.Click("Title");
        Engine.Run(1);
        Engine.Click("Quit");

        var scenes = printed.Where(line => line.StartsWith("scene")).Select(line => line.Substring(6));
        Assert.Equal(new[] { "Title", "HowToPlay", "Title", "Game", "Game", "GameResult", "Game", "GameResult", "Title" }, scenes);
        Assert.Equal(7, printed.Count(line => line == "audio decision"));
        Assert.Equal("audio stop BGM_title", printed[printed.IndexOf("scene Game") + 2]);
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void WasdMovesInsideTheViewAndTheGhostMovesByTheAxes()
    {
        StartGame();
        Run(60, KeyCode.D);
        Assert.Equal(0, Player.transform.position.x, 2);
        Assert.Equal(1, Player.GetComponent<Animator>().GetInteger("WalkState"));

        Run(120, KeyCode.W, KeyCode.A);
        Assert.Equal(-8.39f, Player.transform.position.x, 2);
        Assert.Equal(2.75f, Player.transform.position.y, 2);

        Player.facingRight = false;
        Engine.Run(1);
        Run(30, KeyCode.RightArrow);
        Assert.Equal(-5.89f, Player.transform.position.x, 2);
    }

    [Fact]
    public void TheLeftButtonFiresOneBulletRightForOneHp()
    {
        StartGame(60);
        Shoot();

        var bullet = Assert.Single(All("PlayerBullet(Clone)"));
        Assert.Equal(-4.2f + 30 * 10 / 60f, bullet.transform.position.x, 2);
        Assert.Contains("audio firePlayer", printed);
        Assert.Equal(29, Player.CurrentHp);
        Assert.Equal((14, 1), (Hearts("full_heart"), Hearts("half_heart")));
    }

    [Fact]
    public void EnemiesWalkInFromTheRightEdgeOneASecond()
    {
        StartGame(125);

        var enemies = All("Enemy(Clone)");
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, e => Assert.InRange(e.transform.position.y, -4.5f, 1.5f));
        Assert.Equal(2, enemies[1].transform.position.x - enemies[0].transform.position.x, 1);
        Assert.InRange(enemies[1].transform.position.x, 8.6f, 8.89f);

        Place(enemies[1], 0, Player.transform.position.y - 0.5f);
        Place(enemies[0], -9.5f, 0);
        Engine.Run(1);
        Assert.Equal(11, enemies[1].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(enemies[0] == null);

        Set(Enemies, "enemyCounter", 40);
        Engine.Run(70);
        Assert.Single(All("Enemy(Clone)"));
    }

    [Fact]
    public void TwoHitsKillAndTwoKillsInARowHeal()
    {
        StartGame(125);
        var enemies = All("Enemy(Clone)");
        Place(enemies[0], 0, -2);
        Shoot();
        Shoot();
        Place(enemies[1], 0, -2);
        Shoot();
        Shoot();

        Assert.True(enemies[0] == null && enemies[1] == null);
        Assert.Equal(2, Enemies.DefeatedEnemies);
        Assert.Equal(30 - 4 + 1, Player.CurrentHp);
        Assert.Contains("audio recovery", printed);
    }

    [Fact]
    public void LayersScrollThenTheBossComesAndTheWallPushesIn()
    {
        StartGame();
        var sky = All("SkyPiece").Select(p => p.transform.position.x).ToArray();
        Engine.Run(60);
        Assert.Equal(sky[1] - 1, All("SkyPiece")[1].transform.position.x, 1);
        Assert.Equal(17.78f - 60 / 60f, All("SkyPiece")[0].transform.position.x, 1);

        Set(Manager, "scrollTimer", 40f);
        Engine.Run(200);
        var road = Position("RoadPiece");
        Assert.Equal(8.89f * 2 * 0.87f - 8.89f, Position("Boss(Clone)").x, 1);
        Assert.Equal(3, All("EnemyBullet(Clone)").Length);
        Assert.Contains("audio bgmBoss", printed);

        Set(Manager, "bossFightTimer", 20f);
        Engine.Run(60);
        Assert.Equal(road, Position("RoadPiece"));
        Assert.Equal(-8.5f, Position("WallOfDeath").x, 1);
        Engine.Run(130);
        Assert.False(Player.facingRight);
    }

    [Fact]
    public void KillingTheBossWinsWithTheHpLeftAsScore()
    {
        ToBoss();
        Engine.Run(200);
        Set(UnityEngine.Object.FindObjectOfType<Boss>(), "health", 1f);
        Player.transform.position = new Vector3(-5, 1, 0);
        Shoot();
        Engine.Run(40);

        Assert.Contains("audio result_CLEAR", printed);
        Assert.Contains("Score (0.00, 0.00) \"29\"", Screen);
        Assert.DoesNotContain(Screen, line => line.StartsWith("GameOver"));
    }

    [Fact]
    public void DeathAtTheBossMakesAGhostThatDodgesTheGhostsOfItsKills()
    {
        StartGame(62);
        Assert.Single(All("Enemy(Clone)"));
        ToGhost(kills: 1);
        Engine.Run(1);

        Assert.Equal((1, 60), (Player.CurrentHp, Get<int>(Player, "maxHp")));
        Assert.Empty(All("Boss(Clone)"));
        Assert.Empty(All("Enemy(Clone)"));
        Assert.Equal(new[] { 1f, 3f }, UnityEngine.Object.FindObjectsOfType<Parallax>().Select(p => p.ParallaxSpeed));
        Assert.Contains("audio bgmGameReverse", printed);
        Assert.Contains(Screen, line => line.StartsWith("Player") && line.Contains(" ghost "));
        Assert.NotNull(GameObject.Find("GhostVolume"));
        Assert.NotNull(GameObject.Find("LeftInstruction"));
        Assert.Null(GameObject.Find("RightInstruction"));

        Run(40 * 60, KeyCode.Mouse0);
        Assert.Empty(All("PlayerBullet(Clone)"));
        var ghost = Assert.Single(All("Enemy(Clone)"));
        Assert.True(ghost.GetComponent<Enemy>().IsDead);
        Assert.InRange(ghost.transform.position.x, -8.89f, -8.5f);
        Run(4 * 60);
        Assert.NotEmpty(All("EnemyBullet(Clone)"));
        Player.transform.position = new Vector3(-5, 2.75f, 0);
        Run(6 * 60);
        Assert.Equal((3, 62), (Player.CurrentHp, Get<int>(Player, "maxHp")));
    }

    [Fact]
    public void TheCardReincarnatesTheGhostBackAtTheBeginning()
    {
        ToGhost();
        Engine.Click("Card");
        Engine.Run(1);
        Assert.Contains(Screen, line => line.StartsWith("Card") && line.Contains("RGBA(0.500"));
        Assert.DoesNotContain("audio reincarnation", printed);

        Set(Manager, "scrollTimer", 40f);
        Engine.Run(1);
        Assert.Contains("Card (0.00, 0.00) card", Screen);
        Engine.Click("Card");
        Engine.Run(62);

        Assert.Contains("audio reincarnation", printed);
        Assert.Equal("audio bgmGame", printed.Last(line => line.StartsWith("audio bgm")));
        Assert.Equal(30, Hearts("full_heart"));
        Assert.True(Player.facingRight);
        Assert.InRange(Assert.Single(All("Enemy(Clone)")).transform.position.x, 8, 9);
    }

    [Fact]
    public void BackAtTheBeginningWithNoHpLoses()
    {
        ToGhost();
        Player.CurrentHp = 0;
        Set(Manager, "scrollTimer", 40f);
        Engine.Run(2);

        Assert.Contains("scene GameResult", printed);
        Assert.Contains("audio result", printed);
        Assert.NotNull(GameObject.Find("GameOver"));
        Assert.Null(GameObject.Find("GameClear"));
    }

    [Fact]
    public void HeartsShowTheHpWithExtraHeartsThenACounter()
    {
        StartGame();
        Player.MaxHp = 100;
        Player.CurrentHp = 65;
        Engine.Run(1);
        Assert.Equal(35, Hearts("full_heart"));
        Assert.Null(GameObject.Find("ExtraHealth"));

        Player.CurrentHp = 75;
        Engine.Run(1);
        Assert.Equal(30, Hearts("full_heart"));
        Assert.Contains("ExtraHealthNum (0.00, 0.00) \"x15\"", Screen);
        Assert.Equal(75, GameStats.Instance.hpLeft);
    }
}
