/*
 * Exercises the cheat console and the log panel. Each test wires the components' child fields by
 * hand, registers cheats through the static CurrentCheatInput and logs through the static
 * CurrentCustomLog, then steps frames with Host and reads back the texts and active states the
 * components set.
 */
using MiviRix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsoleTests : SceneTest
{
    /// <summary>
    /// Builds the console with an input field and a result text as children. Run reads the field
    /// and writes its answer to the result text.
    /// </summary>
    static CheatInput CheatConsole()
    {
        CheatInput cheats = Make<CheatInput>();
        cheats.input = Make<InputField>(cheats.transform);
        cheats.result = Make<Text>(cheats.transform);
        return cheats;
    }

    static CustomDebugLog LogPanel()
    {
        CustomDebugLog log = Make<CustomDebugLog>();
        log.logText = Make<Text>(log.transform);
        log.dynamic = Make<Text>(log.transform);
        return log;
    }

    /// <summary>
    /// Simulates typing. The field's text must be set before Run, because Run reads the command
    /// from the field.
    /// </summary>
    static void Type(CheatInput cheats, string typed)
    {
        cheats.input.text = typed;
        cheats.Run();
    }

    [Fact]
    public void TypedCommandsRunTheirCheats()
    {
        CheatInput cheats = CheatConsole();
        CustomDebugLog log = LogPanel();
        Host.Step();
        bool ran = false;
        string got = null;
        CurrentCheatInput.AddCheat("God", () => ran = true);
        CurrentCheatInput.AddReturningCheat("Speed", typed => { got = typed; CurrentCheatInput.SetResultText("fast"); });

        // Matching ignores case, so gOD runs God and a plain cheat answers OK!. A returning cheat
        // receives the typed text in lower case and sets its own result, here fast.
        Type(cheats, "gOD");
        Assert.True(ran);
        Assert.Equal("OK!", cheats.result.text);
        Type(cheats, "SPEED");
        Assert.Equal("speed", got);
        Assert.Equal("fast", cheats.result.text);

        // A prefix such as tog is not run. It is completed in the field to toggledebugconsoles and
        // echoed back as a question. Text that matches no command stays in the field and gets an
        // error.
        Type(cheats, "tog");
        Assert.Equal("toggledebugconsoles", cheats.input.text);
        Assert.Equal("did you mean toggledebugconsoles?", cheats.result.text);
        Type(cheats, "nothing");
        Assert.Equal("nothing", cheats.input.text);
        Assert.Equal("no command matches nothing", cheats.result.text);

        // The toggle command hides both the console and the log panel, and a second run shows both
        // again.
        Type(cheats, "toggleDebugConsoles");
        Assert.False(cheats.gameObject.activeSelf || log.gameObject.activeSelf);
        Type(cheats, "toggleDebugConsoles");
        Assert.True(cheats.gameObject.activeSelf && log.gameObject.activeSelf);
    }

    [Fact]
    public void TheLogPanelShowsLinesNewestFirstAndHighlightsNewValues()
    {
        // The first two lines are logged before the panel exists, yet they appear on it. Lines
        // come out newest first.
        CurrentCustomLog.Log("first");
        CurrentCustomLog.Log("second");
        CustomDebugLog log = LogPanel();
        // Without this flag, the F12 checks at the end of the test would have nothing to toggle.
        log.pressF12ToToggle = true;
        CurrentCustomLog.Log("third");
        string text = log.logText.text;
        Assert.True(text.IndexOf("third") < text.IndexOf("second") && text.IndexOf("second") < text.IndexOf("first"));

        Host.Step();
        // A new dynamic value is wrapped in yellow. The same value is still yellow after 0.5 s and
        // plain after about 1.1 s. A changed value, 9, is yellow again at once.
        CurrentCustomLog.LogDynamic("hp", 10);
        Assert.Equal("\n<color=yellow>hp\t10</color>", log.dynamic.text);
        StepFor(0.5f);
        CurrentCustomLog.LogDynamic("hp", 10);
        Assert.Equal("\n<color=yellow>hp\t10</color>", log.dynamic.text);
        StepFor(0.6f);
        CurrentCustomLog.LogDynamic("hp", 10);
        Assert.Equal("\nhp\t10", log.dynamic.text);
        CurrentCustomLog.LogDynamic("hp", 9);
        Assert.Equal("\n<color=yellow>hp\t9</color>", log.dynamic.text);

        // Each F12 release followed by one frame flips the panel's active state.
        Host.ReleaseKey(KeyCode.F12);
        Host.Step();
        Assert.False(log.gameObject.activeSelf);
        Host.ReleaseKey(KeyCode.F12);
        Host.Step();
        Assert.True(log.gameObject.activeSelf);
    }
}
