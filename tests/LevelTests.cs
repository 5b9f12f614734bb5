// The levels, the example's scenes 1 and 2, played against the event service stand-in, then the
// rules that the container game and the endings rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// xUnit builds a new instance for each test, so PlayerPrefs is cleared before every test and codes
/// set by one test do not leak into the next.
/// </summary>
public class LevelTests
{
    public LevelTests() => PlayerPrefs.DeleteAll();

    static PlayerScript Player => Find("Player").GetComponent<PlayerScript>();
    static CanvasScript Canvas => Find("Canvas").GetComponent<CanvasScript>();
    static void Teleport(float x) => Find("Player").transform.position = new Vector3(x, 0, 0);
    static void InEvent(string participant = "Participant01")
    {
        PlayerPrefs.SetString("EventCode", "5J2019DiaInternacionalMedioAmbiente");
        PlayerPrefs.SetString("ParticipantCode", participant);
    }

    [Fact]
    public void PlayerRunsJumpsDoubleJumpsDashesAndStopsUnderACeiling()
    {
        // After one waited frame, ten frames of right take the player to x 1.6 and turn the model,
        // the player's first child, to face right.
        Load("1", "wait 1", "key right 10");
        Transform model = Find("Player").transform.GetChild(0);
        Animator anim = model.GetChild(0).GetComponent<Animator>();
        Assert.Equal(1.6f, Position("Player").x, 3);
        Assert.True(anim.GetBool("Run"));
        Assert.Equal(Vector3.right, model.forward);
        Run("key left 2");
        Assert.Equal(new Vector3(-1, 0, 0), model.forward);

        Run("key up", "wait 5");
        Assert.True(Position("Player").y > 1);
        Assert.True(anim.GetBool("Jump"));
        Run("wait 22");
        float falling = Position("Player").y;
        Run("key up", "wait 3");
        Assert.True(Position("Player").y > falling);
        Run("wait 100");
        Assert.Equal(0, Position("Player").y, 3);
        Assert.False(anim.GetBool("Jump"));

        float x = Position("Player").x;
        // The model faces left since key left, so the six-frame dash has to carry the player more
        // than 3 units toward smaller x.
        Run("key space", "wait 6");
        Assert.True(Position("Player").x < x - 3);

        Teleport(-6);
        Run("wait 10", "key up");
        // Steps 20 frames and keeps the highest y; teleported to x -6, the jump has to top out
        // between 0.5 and 0.81, where in the open it rose above 1.
        float top = Enumerable.Range(0, 20).Max(_ => { Host.Step(); return Position("Player").y; });
        Assert.InRange(top, 0.5f, 0.81f);
    }

    [Fact]
    public void OnScreenControlsMoveThePlayer()
    {
        // Touch 1 acts as the right control: held for ten frames it gives the same x 1.6 as the
        // key, after release the player stays put, and touch 2 jumps.
        Load("1", "wait 1", "touch 1 down", "wait 10");
        Assert.Equal(1.6f, Position("Player").x, 3);
        Run("touch 1 up", "wait 10");
        Assert.Equal(1.6f, Position("Player").x, 3);
        Run("touch 2 down", "wait 5");
        Assert.True(Position("Player").y > 1);
    }

    [Fact]
    public void AttackKillsAnEnemyWhichDropsItsLoot()
    {
        Load("1", "wait 1");
        Teleport(34);
        Run("key z");
        // Move returns at once on a disabled controller, so the player stays at x 34 while the ten
        // frames let the enemy die and drop its loot.
        Find("Player").GetComponent<CharacterController>().enabled = false;
        Run("wait 10");
        Assert.Null(Find("CartroBox"));
        Assert.NotNull(Find("LootCaixa(Clone)"));
        Assert.NotNull(Find("EnemyParts(Clone)"));
        Assert.Contains(Player.deadEnemies, e => e.name == "CartroBox");
    }

    [Fact]
    public void EnemiesShootAndOneFallenBelowTheLevelIsDead()
    {
        Load("1", "wait 1");
        Teleport(61);
        Find("Player").GetComponent<CharacterController>().enabled = false;
        Run("wait 3");
        GameObject shot = Find("ClinexShot(Clone)");
        float x = shot.transform.position.x;
        Run("wait 22");
        Assert.True(shot.transform.position.x > x + 4);
        Assert.Equal(5, Host.Active.Count(o => o.name == "PlasticShotL(Clone)" && o.transform.position.x < 75));
        Run("wait 55");
        // A destroyed object converts to false, so this checks that the shot was destroyed within
        // the 77 frames since it was first found.
        Assert.False(shot);

        GameObject cartro = Find("CartroBox");
        // Dropped far below the level, the enemy is switched off and counted among the dead after
        // a single frame.
        cartro.transform.position = new Vector3(35, -150, 0);
        Run("wait 1");
        Assert.False(cartro.activeSelf);
        Assert.Contains(cartro, Player.deadEnemies);
    }

    [Fact]
    public void DeathReturnsToTheCheckpointWithEnemiesAndLootRestored()
    {
        // Thirty frames of right pick up CollectLata1; tempScore is then set by hand, so its reset
        // to 0 shows that unbanked points are lost on death.
        Load("1", "key right 30");
        Assert.Null(Find("CollectLata1"));
        Canvas.tempScore = 100;
        Teleport(55);
        // At x 55 one frame costs Heart2; the player then has to be back at the start, x below 1,
        // within 300 steps, with loot, enemies and hearts back.
        Run("wait 1");
        Assert.Null(Find("Heart2"));
        Assert.NotNull(Find("Heart1"));
        Until(() => Position("Player").x < 1, 300);
        Assert.Equal(0, Canvas.tempScore);
        Assert.NotNull(Find("CollectLata1"));
        Assert.NotNull(Find("ClinexBox"));
        Assert.True(new[] { "Heart0", "Heart1", "Heart2" }.All(h => Find(h) != null));

        Load("1");
        // With the start checkpoint switched off, the player still has to come back near x 0.
        Find("Checkpoint Start").SetActive(false);
        Run("wait 1");
        Teleport(55);
        Until(() => Position("Player").x < 1, 300);
    }

    [Fact]
    public void PickUpsAreBankedAtACheckpointAndTheHallwayMovesThePlayer()
    {
        Load("1", "wait 1");
        Teleport(34);
        // Kills the enemy at x 34, waits for the loot and walks right to take it; it counts as
        // unbanked points until the checkpoint at x 88 moves the 100 into score.
        Run("key z", "wait 10", "key right 20");
        Assert.Null(Find("LootCaixa(Clone)"));
        Assert.Equal("100pts.", Text("HudScore"));
        Teleport(88);
        Run("key right 15");
        Assert.Equal(100, Canvas.score);
        Assert.Equal(0, Canvas.tempScore);
        Assert.Equal(new[] { "LootCaixa(Clone)" }, Player.lootList);
        Assert.NotNull(Find("Blockback"));
        Assert.NotNull(Find("CheckpointParticles(Clone)"));
        Run("key right 40");
        Assert.InRange(Position("Player").x, 102, 105);
    }

    /// <summary>
    /// Loot names are added by hand, then x 107.4 puts the player where the container game starts
    /// and control is taken away.
    /// </summary>
    static void StartSorting(params string[] loot)
    {
        Load("1", "wait 1");
        Player.lootList.AddRange(loot);
        Teleport(107.4f);
        Run("wait 1");
    }

    [Fact]
    public void ContainerGameScoresEachItemThenGivesControlBack()
    {
        StartSorting("CollectLata1", "CollectBotella");
        Assert.False(Player.canMove);
        Until(() => Find("ContainerButtons") != null);
        Assert.Equal("Lata", Text("LootName"));
        Assert.Equal("Image10", Find("LootImage").GetComponent<Image>().sprite.name);
        // Container 2 is right for the can and raises the score from 0 to 240; container 5 is
        // wrong for the glass bottle and drops it to 40, 200 less, with a flash.
        Run("click Canvas Assess 2");
        Assert.Equal(240, Canvas.score);
        Assert.Equal("Botella de cristal", Text("LootName"));
        Run("click Canvas Assess 5");
        Assert.Equal(40, Canvas.score);
        Assert.NotNull(Find("FailureFlash"));
        Until(() => Find("Summary") != null);
        Until(() => Find("ContainerPanel") == null);
        Assert.True(Player.canMove);
    }

    [Theory]
    [InlineData("2 1", "¡Excelente!\nAcertaste todos los contenedores")]
    [InlineData("2 -", "¡Bien hecho!\nAcertaste 1 de los 2 residuos.")]
    [InlineData("2 5", "¡Uy!\nAcertaste 1, pero fallaste 1.")]
    [InlineData("5 5", "¡Hay que mejorar!\nFallaste 2.")]
    [InlineData("- -", "¡Hay que ser más rápido!")]
    [InlineData("", "¡Oye, que hay que reciclar! Acuérdate de recojer los residuos.")]
    public void SortingEndsWithASummaryOfRightWrongAndTimedOutItems(string answers, string summary)
    {
        // Each word is the container chosen for one item and "-" lets that item run out of time;
        // the number of words sets how many items are sorted, so an empty string sorts none.
        string[] given = answers.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        StartSorting(new[] { "CollectLata1", "CollectBotella" }.Take(given.Length).ToArray());
        foreach (string answer in given)
        {
            Until(() => Find("ContainerButtons") != null);
            int left = Canvas.loot.Count, score = Canvas.score;
            if (answer == "-")
            {
                // A timed-out item leaves the list without changing the score.
                Until(() => Canvas.loot.Count < left);
                Assert.Equal(score, Canvas.score);
            }
            else
            {
                Run("click Canvas Assess " + answer);
            }
        }
        Until(() => Find("Summary") != null);
        Assert.Equal(summary, Text("Summary"));
    }

    [Fact]
    public void TutorialPausesThePlayerSelectsItsButtonAndClosesAgain()
    {
        // Seventy frames of right bring the player to the tutorial, which hides the controls and
        // stops the player; 25 frames later its close button is selected.
        Load("1", "key right 70");
        Assert.NotNull(Find("BoxTutorialPanel"));
        Assert.Null(Find("Controls"));
        Assert.False(Player.canMove);
        Run("wait 25");
        Assert.Equal(Find("CloseButton"), EventSystem.current.currentSelectedGameObject);
        Run("click Canvas ToggleUI BoxTutorial", "key right 5");
        Assert.Null(Find("BoxTutorialPanel"));
        Assert.True(Player.canMove);
        Assert.True(Position("Player").x > 10);
    }

    [Theory]
    [InlineData(false, "0")]
    [InlineData(true, "2")]
    public void SceneOneEndsWithTheBossThenGoesToTheEventLevelOrTheMenu(bool eventCode, string next)
    {
        // Without an event code the game goes to scene 0 after the boss; with one it goes to scene
        // 2.
        if (eventCode)
        {
            InEvent();
        }
        Load("1", "wait 1");
        Teleport(114.5f);
        Run("wait 1");
        Assert.True(Find("Main Camera").GetComponent<CameraScript>().cinematic);
        Assert.NotNull(Find("EncapuchadoPanel"));
        Run("click Canvas ToggleUI Encapuchado2", "wait 45");
        GameObject boss = Find("Boss");
        // 45 frames after the first panel closes, the boss has grown taller than 0.6 and its
        // particles have stopped.
        Assert.True(boss.transform.localScale.y > 0.6f);
        Assert.False(Find("EncParticles0").GetComponent<ParticleSystem>().emission.enabled);
        Assert.NotNull(Find("Encapuchado2Panel"));
        Run("click Canvas ToggleUI Encapuchado3");
        Assert.True(boss.GetComponent<Animator>().GetBool("fistAnim"));
        Until(() => Find("ScoreBox") != null);
        Assert.Equal("0pts.", Text("Score"));
        Run("click Canvas GraciasMessage", "wait 1");
        Assert.Equal(next, Scene);
    }

    [Fact]
    public void SceneTwoSendsTheScoreAndShowsTheParticipantsAverage()
    {
        InEvent();
        Load("2", "wait 1");
        // The service keeps its data for the whole run, so attempts are read first and checked
        // relative to that; the expected average is the total score divided by attempts in integer
        // division, e.g. 1000 over 3 shows 333pts.
        int attempts = Participant("Participant01").GetProperty("attempts").GetInt32();
        Canvas.score = 500;
        Teleport(114.5f);
        Run("wait 1");
        var participant = Participant("Participant01");
        Assert.Equal(attempts + 1, participant.GetProperty("attempts").GetInt32());
        Assert.Equal("500pts.", Text("EventScore"));
        Assert.Equal(participant.GetProperty("score").GetInt32() / (attempts + 1) + "pts.", Text("Average"));
        Run("click Canvas GraciasMessage");
        Assert.NotNull(Find("ThanksPanel"));
        Assert.Null(Find("ScorePanel"));
    }

    [Fact]
    public void ExitMenuOffersToSendTheScoreOnlyInAnOpenEvent()
    {
        Load("2", "wait 1", "click Canvas ExitMenu");
        Assert.NotNull(Find("ExitPanel"));
        Run("click Canvas CancelExit 0");
        Assert.Null(Find("ExitPanel"));
        Assert.NotNull(Find("Controls"));

        InEvent();
        Load("2", "wait 1", "click Canvas ExitMenu");
        Assert.Equal("Puntuación: 0", Text("SubmitScore"));
        Run("click Canvas CancelExit 1");
        Assert.Null(Find("SubmitExitPanel"));
        // An unknown participant code makes sending fail: the scene stays 2 and the submit panel
        // stays open; the known code then sends, counts one attempt and goes to scene 0.
        PlayerPrefs.SetString("ParticipantCode", "Nobody");
        Run("click Canvas ExitMenu", "click Canvas SendScoreAnd 1", "wait 1");
        Assert.Equal("2", Scene);
        Assert.NotNull(Find("SubmitExitPanel"));
        PlayerPrefs.SetString("ParticipantCode", "Participant01");
        int attempts = Participant("Participant01").GetProperty("attempts").GetInt32();
        Run("click Canvas SendScoreAnd 1", "wait 1");
        Assert.Equal("0", Scene);
        Assert.Equal(attempts + 1, Participant("Participant01").GetProperty("attempts").GetInt32());

        Load("1", "wait 1");
        // In scene 1, x -11.6 leads back to scene 0 within two frames.
        Teleport(-11.6f);
        Run("wait 2");
        Assert.Equal("0", Scene);
    }

    [Fact]
    public void KeysReloadScenesAndQuit()
    {
        Load("2", "wait 1", "key t");
        Assert.Equal("1", Scene);
        Run("wait 1", "key r");
        Assert.Equal("0", Scene);
        Load("1", "wait 1", "key escape");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SceneryFollowsThePlayerAndPicksItsLook()
    {
        Load("1", "key right 20");
        // The background sits at about half the player's x, at most 0.1 behind, and the facade
        // takes one of two materials.
        Assert.InRange(Position("Background").x, Position("Player").x * 0.5f - 0.1f, Position("Player").x * 0.5f);
        Assert.Contains(Find("Facade").GetComponent<MeshRenderer>().material.name, new[] { "FacadeRed", "FacadeBlue" });
    }
}
