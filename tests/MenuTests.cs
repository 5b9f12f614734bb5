// The main menu through MenuScript in the example's scene 0, and the wheel scene, against the event
// service stand-in.
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so deleting all PlayerPrefs here means each test
    /// starts with no stored participant or event code.
    /// </summary>
    public MenuTests() => PlayerPrefs.DeleteAll();

    [Fact]
    public void PanelsLinksAndQuit()
    {
        // Load opens scene "0" and replays the commands in order. The first ToggleMenu 1 shows
        // Credits, and the second one, run in the same scene, hides it again.
        Load("0", "click Menu ToggleMenu 1");
        Assert.NotNull(Find("Credits"));
        Run("click Menu ToggleMenu 1");
        Assert.Null(Find("Credits"));
        // Five link clicks must print exactly four OpenURL lines, and the first and last addresses
        // are the same. The prefix is stripped and the output is split on newlines before the
        // comparison.
        string links = Output("click Menu OpenLink 0", "click Menu OpenLink 1", "click Menu OpenLink 2", "click Menu OpenLink 3", "click Menu OpenLink 4");
        Assert.Equal(new[] { "http://www.game-studio.example/game", "https://m.facebook.com/examplegame/?locale2=es_ES", "https://www.instagram.com/examplegame/", "http://www.game-studio.example/game" },
            links.Replace("OpenURL ", "").Trim().Split('\n'));
        Run("click Menu QuitGame");
        // Host.quit records that QuitGame asked the application to quit.
        Assert.True(Host.quit);
    }

    /// <summary>
    /// Each row gives a code, the refusal text (null when the code is accepted) and the status at
    /// the start of the GET line. Three codes get an OK status and are still refused, so those
    /// refusals come from the event's state, not from a failed request.
    /// </summary>
    [Theory]
    [InlineData("Participant01", null, "OK")]
    [InlineData("Nobody", "Este código no es válido", "NotFound")]
    [InlineData("ParticipantDisabled", "El evento no se encuentra disponible", "OK")]
    [InlineData("ParticipantFuture", "El evento aún no ha empezado", "OK")]
    [InlineData("ParticipantEnded", "El evento ha acabado", "OK")]
    public void SendUserCodeStoresAnOpenEventAndRefusesTheRest(string code, string refusal, string status)
    {
        Load("0", "click Menu CheckForCode", "type UsernameField " + code, "click Menu SendUserCode");
        Assert.StartsWith("GET Status: " + status, Text("ErrDisplay"));
        if (refusal == null)
        {
            Assert.Equal(code, PlayerPrefs.GetString("ParticipantCode"));
            Assert.Equal("5J2019DiaInternacionalMedioAmbiente", PlayerPrefs.GetString("EventCode"));
            Assert.NotNull(Find("InEvent"));
            Assert.Null(Find("EventPanel"));
            Assert.Null(Find("Main"));
        }
        else
        {
            // A refused code leaves ParticipantCode unset and shows the refusal in ErrorText.
            Assert.False(PlayerPrefs.HasKey("ParticipantCode"));
            Assert.Equal(refusal, Text("ErrorText"));
        }
    }

    [Fact]
    public void CheckForCodeOpensCodeEntryOrGoesStraightToTheEvent()
    {
        // With no stored code, CheckForCode opens the code entry. With a stored code, reloading
        // and clicking goes straight to InEvent and closes Main and EventPanel.
        Load("0", "click Menu CheckForCode");
        Assert.NotNull(Find("EventPanel"));
        Assert.NotNull(Find("Main"));
        PlayerPrefs.SetString("ParticipantCode", "Participant01");
        Load("0", "click Menu CheckForCode");
        Assert.NotNull(Find("InEvent"));
        Assert.Null(Find("Main"));
        Assert.Null(Find("EventPanel"));
    }

    [Fact]
    public void TryLoadEventLevelChecksTheCodeAgainThenLoadsSceneTwo()
    {
        PlayerPrefs.SetString("ParticipantCode", "ParticipantEnded");
        PlayerPrefs.SetString("EventCode", "5J2019DiaInternacionalMedioAmbiente");
        // The code is checked again before loading. An ended event shows its refusal, and after a
        // wait the scene is still "0".
        Load("0", "click Menu TryLoadEventLevel 2", "wait 1");
        Assert.Equal("El evento ha acabado", Text("ErrorText"));
        Assert.Equal("0", Scene);

        // Run keeps the loaded scene, so the new prefs are read on the next click. The Loading
        // panel appears first, and only after the wait does scene "2" load.
        PlayerPrefs.SetString("ParticipantCode", "Participant01");
        Run("click Menu TryLoadEventLevel 2");
        Assert.NotNull(Find("Loading"));
        Run("wait 1");
        Assert.Equal("2", Scene);
        // LoadLevel loads its scene without any code check.
        Load("0", "click Menu LoadLevel 1", "wait 1");
        Assert.Equal("1", Scene);
    }

    [Fact]
    public void FixedUpdateUnlocksTheEventButtonOnceTheCodeIsStored()
    {
        // The wait lets FixedUpdate run. Before any code is stored, the event button stays locked.
        Load("0", "click Menu ToggleMenu 4", "wait 1");
        Assert.NotNull(Find("EventLocked"));
        Assert.Null(Find("EventCodeButton"));
        // After a code is accepted, the next FixedUpdate removes the lock, makes the level button
        // interactable, and the code button then shows when the panel reopens.
        Run("click Menu CheckForCode", "type UsernameField Participant01", "click Menu SendUserCode", "wait 1");
        Assert.Null(Find("EventLocked"));
        Assert.True(Find("EventLevelButton").GetComponent<Button>().interactable);
        Run("click Menu ToggleMenu 4", "wait 1");
        Assert.NotNull(Find("EventCodeButton"));
    }

    [Fact]
    public void F1FlushesPrefsF2SendsTheTestScoreAndDoTestGetStoresTheCodes()
    {
        // DoTestGet false stores both the participant and event codes without typing them.
        Load("0", "click Menu DoTestGet false");
        Assert.Equal("Participant01", PlayerPrefs.GetString("ParticipantCode"));
        Assert.Equal("5J2019DiaInternacionalMedioAmbiente", PlayerPrefs.GetString("EventCode"));
        Run("key f1");
        Assert.False(PlayerPrefs.HasKey("ParticipantCode"));

        // The score is read from the event service before F2 so the test can check that F2 adds
        // exactly 3 to it.
        int score = Participant("Participant01").GetProperty("score").GetInt32();
        Run("key f2");
        Assert.StartsWith("PUT Status: OK", Text("ErrDisplay"));
        Assert.Equal(score + 3, Participant("Participant01").GetProperty("score").GetInt32());
    }

    [Fact]
    public void WheelTorqueReachesTheMotionAmountClamped()
    {
        // Holding up for 3 gives 0.15. Twenty more stops at the 0.25 cap, and forty down passes
        // zero and stops at -0.25. The value is read from the material's text.
        Load("wheel", "key up 3");
        Material material = Find("Wheel").GetComponent<MeshRenderer>().material;
        Assert.Contains("_MotionAmount=0.15", material.ToString());
        Run("key up 20");
        Assert.Contains("_MotionAmount=0.25", material.ToString());
        Run("key down 40");
        Assert.Contains("_MotionAmount=-0.25", material.ToString());
    }
}
