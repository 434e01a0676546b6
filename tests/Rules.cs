using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches the gameplay rests on
public class Rules : GameTest
{
    [Fact]
    public void ShootingWaitsForTheRecoveryTimeAndNeverAtOneHp()
    {
        StartGame(60);
        Run(12, KeyCode.Mouse0);
        Assert.Single(All("PlayerBullet(Clone)"));

        Player.CurrentHp = 1;
        Run(30, KeyCode.Mouse0);
        Assert.Single(All("PlayerBullet(Clone)"));
        Assert.Equal(1, Player.CurrentHp);
    }

    [Fact]
    public void TouchingAnEnemyCostsOneHpThenGraceAndTheBossKills()
    {
        StartGame(125);
        var enemies = All("Enemy(Clone)");
        Place(enemies[0], -5, -2);
        Engine.Run(1);
        Place(enemies[1], -5, -2);
        Engine.Run(1);
        Assert.Equal(29, Player.CurrentHp);
        Assert.Equal(Color.red, Player.GetComponent<SpriteRenderer>().color);
        Assert.Contains("audio damage", printed);
        Engine.Run(60);
        Assert.Equal(Color.white, Player.GetComponent<SpriteRenderer>().color);

        ToBoss();
        Engine.Run(200);
        Player.transform.position = Position("Boss(Clone)");
        Engine.Run(2);
        Assert.Contains("audio dead", printed);
        Assert.False(Player.facingRight);
    }

    [Fact]
    public void KillsHealNeverAboveTheMaximumAndAMissResetsTheCombo()
    {
        StartGame(60);
        Player.DefeatedEnemyComboCounter = 2;
        Assert.Equal(30, Player.CurrentHp);
        Assert.DoesNotContain("audio recovery", printed);

        Player.transform.position = new Vector3(-5, 2.75f, 0);
        Shoot();
        Engine.Run(60);
        Assert.Empty(All("PlayerBullet(Clone)"));
        Assert.Equal(0, Player.DefeatedEnemyComboCounter);
    }

    [Fact]
    public void DodgedGhostsAddTwoThenThreeInARowAndAHitResetsThat()
    {
        ToGhost(kills: 4);
        Engine.Run(60);
        foreach (var (hit, hp, maxHp) in new[] { (false, 3, 62), (false, 6, 65), (true, 5, 65), (false, 7, 67) })
        {
            Set(Enemies, "counter", 10f);
            Engine.Run(1);
            var ghost = All("Enemy(Clone)").Last();
            if (hit)
            {
                Place(ghost, Player.transform.position.x, Player.transform.position.y);
            }
            else
            {
                Place(ghost, 9.5f, 0);
            }
            Engine.Run(1);
            Assert.Equal((hp, maxHp), (Player.CurrentHp, Get<int>(Player, "maxHp")));
        }
    }

    [Fact]
    public void AsManyGhostsAsKillsComeOneEachFortySecondsOverKills()
    {
        ToGhost(kills: 3);
        Player.transform.position = new Vector3(-5, 2.75f, 0);
        Engine.Run(13 * 60 - 6);
        Assert.Empty(All("Enemy(Clone)"));
        Engine.Run(12);
        Assert.Single(All("Enemy(Clone)"));

        Engine.Run(27 * 60);
        Assert.Equal(3, Get<int>(Enemies, "enemyCounter"));
    }

    [Fact]
    public void DeathAtTheBossIsAGhostOnTheSecondLoopAndGameOverOnTheThird()
    {
        ToBoss(loop: 1);
        Player.CurrentHp = 0;
        Engine.Run(2);
        Assert.False(Player.facingRight);
        Assert.Contains("audio bgmGameReverse2", printed);

        ToBoss(loop: 2);
        Player.CurrentHp = 0;
        Engine.Run(2);
        Assert.Equal("scene GameResult", printed.Last(line => line.StartsWith("scene")));
        Assert.NotNull(GameObject.Find("GameOver"));
    }

    [Fact]
    public void GameStatsAndUIAudioManagerStayOneObjectAcrossScenes()
    {
        StartGame();
        var audio = UIAudioManager.Instance;
        var stats = GameStats.Instance;
        Engine.Click("Restart");
        Engine.Run(1);
        Load("GameResult");

        Assert.Same(audio, Assert.Single(UnityEngine.Object.FindObjectsOfType<UIAudioManager>()));
        Assert.Same(stats, Assert.Single(UnityEngine.Object.FindObjectsOfType<GameStats>()));
    }
}
