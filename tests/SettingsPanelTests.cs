/*
 * Tests the generic settings panel. Settings added through the static
 * GenericSettingsPanel.AddSetting become rows cloned from a Setting template, and the tests drive
 * those rows through their sliders and toggles. They also cover the standard save, cancel and
 * factory-reset buttons, the F10 key and classes marked with setting attributes. Slider values
 * reach each setting's callback, and saved values go to PlayerPrefs under the setting's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsPanelTests : SceneTest
{
    /// <summary>
    /// Builds a panel that stays open, with a template row holding a text, a slider and a button
    /// with its own text. One frame is stepped before any test adds settings.
    /// </summary>
    static GenericSettingsPanel Panel(bool standardButtons = false)
    {
        GenericSettingsPanel panel = Make<GenericSettingsPanel>();
        panel.RemoveSettings();
        panel.closeOnStart = false;
        panel.createStandardButtons = standardButtons;
        Setting template = panel.settingTemplate = Make<Setting>(panel.transform);
        template.text = Make<Text>(template.transform);
        template.slider = Make<Slider>(template.transform);
        template.button = Make<Button>(template.transform);
        template.buttonText = Make<Text>(template.button.transform);
        Host.Step();
        return panel;
    }

    /// <summary>
    /// Finds the cloned row showing the named setting, or null if there is none.
    /// </summary>
    static Setting Row(GenericSettingsPanel panel, string name)
    {
        return panel.clones.Find(x => x.mySetting.name == name);
    }

    static void Slide(Setting row, float value)
    {
        row.slider.value = value;
        row.SliderChange();
    }

    [Fact]
    public void EachSettingGetsARowThatAnswers()
    {
        GenericSettingsPanel panel = Panel();
        float got = -1;
        // A setting whose callback takes a float and has a start value becomes a slider row with
        // its button hidden. A parameterless callback becomes a button row labelled with the
        // setting's name, with its slider hidden.
        GenericSettingsPanel.AddSetting(new GenericSetting("volume", v => { got = v; return "loud"; }, 0.2f));
        GenericSettingsPanel.AddSetting(new GenericSetting("mute", () => "muted"));

        Assert.Equal(2, panel.clones.Count);
        Assert.False(panel.settingTemplate.gameObject.activeSelf);
        Setting volume = Row(panel, "volume"), mute = Row(panel, "mute");
        Assert.Same(panel.transform, volume.transform.parent);
        Assert.False(volume.button.gameObject.activeSelf);
        Assert.False(mute.slider.gameObject.activeSelf);
        Assert.Equal("mute", mute.buttonText.text);
        // Moving the slider passes the slider value to the callback and shows "name: result".
        Slide(volume, 0.7f);
        Assert.Equal(0.7f, got);
        Assert.Equal("volume: loud", volume.text.text);

        // A button row shows its callback's result for about two seconds: it is still there at 1.9
        // s and gone by 2.1 s.
        mute.OnToggle();
        StepFor(1.9f);
        Assert.Equal("muted", mute.text.text);
        StepFor(0.2f);
        Assert.Equal("", mute.text.text);
    }

    [Fact]
    public void TheStandardButtonsSaveCancelAndClear()
    {
        GenericSettingsPanel panel = Panel(true);
        float got = -1;
        // The standard buttons appear as rows named Tallenna, Peruuta muutokset and Tehdas
        // asetukset. Pressing Tallenna stores the slider value, 0.6, in PlayerPrefs.
        GenericSettingsPanel.AddSetting(new GenericSetting("volume", v => { got = v; return ""; }, 0.2f));
        Slide(Row(panel, "volume"), 0.6f);
        Row(panel, "Tallenna").OnToggle();
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("volume"));

        Slide(Row(panel, "volume"), 0.9f);
        // Cancel puts the start value, 0.2, back on the slider and calls the callback with it,
        // discarding the unsaved 0.9.
        Row(panel, "Peruuta muutokset").OnToggle();
        Assert.Equal(0.2f, Row(panel, "volume").slider.value);
        Assert.Equal(0.2f, got);

        float saved = -1;
        // A new setting named after a saved key picks up the saved 0.6 as its startValue and
        // passes it to its callback straight away.
        GenericSetting added = new GenericSetting("volume", v => { saved = v; return ""; }, 0);
        GenericSettingsPanel.AddSetting(added, false);
        Assert.Equal(0.6f, saved);
        Assert.Equal(0.6f, added.startValue);

        // The factory-reset button deletes the saved key.
        Row(panel, "Tehdas asetukset").OnToggle();
        Assert.False(PlayerPrefs.HasKey("volume"));

        // A copy of the panel, refreshed after the original is destroyed, holds exactly one
        // Tallenna row, so the standard buttons are not added twice.
        GenericSettingsPanel again = UnityEngine.Object.Instantiate(panel);
        UnityEngine.Object.Destroy(panel.gameObject);
        Host.Step();
        again.Refresh();
        Assert.Single(again.clones, x => x.mySetting.name == "Tallenna");
    }

    [Fact]
    public void TheKeyClosesAndOpensThePanelKeepingTheValue()
    {
        GenericSettingsPanel panel = Panel();
        List<float> values = new List<float>();
        GenericSettingsPanel.AddSetting(new GenericSetting("volume", v => { values.Add(v); return ""; }, 0.2f));
        Slide(panel.clones[0], 0.8f);

        // Each F10 release followed by one frame flips the panel's active state, and reopening
        // keeps the slider at 0.8.
        Host.ReleaseKey(KeyCode.F10);
        Host.Step();
        Assert.False(panel.gameObject.activeSelf);
        Host.ReleaseKey(KeyCode.F10);
        Host.Step();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(0.8f, panel.clones[0].slider.value);
        // After the 0.2 from adding and the 0.8 from the slide, the two F10 presses bring the
        // callback 0.8 twice more.
        Assert.Equal(new[] { 0.2f, 0.8f, 0.8f, 0.8f }, values);
    }

    class Tunables : ISettingsClass
    {
        /// <summary>
        /// Marks the field as a slider row named Speed over the range 10 to 20.
        /// </summary>
        [SettingRange(10, 20, "Speed")]
        public float speed = 15;
        public int pressed;

        public string SettingsID { get { return "tunables"; } }

        /// <summary>
        /// Marks the method as a button row whose returned string is the row's result.
        /// </summary>
        [SettingMethod("Press")]
        public string Press()
        {
            pressed++;
            return "pressed";
        }
    }

    class Broken : ISettingsClass
    {
        public string SettingsID { get { return "broken"; } }

        /// <summary>
        /// A marked method that returns void is refused, so registering this class throws.
        /// </summary>
        [SettingMethod("Broken")]
        public void Nothing()
        {
        }
    }

    [Fact]
    public void AClassBecomesSlidersAndButtons()
    {
        GenericSettingsPanel panel = Panel();
        Tunables tunables = new Tunables();
        GenericSettingsPanel.MakeClassAdjustableFromSettings(tunables);
        panel.Refresh();

        Setting speed = Row(panel, "Speed");
        // The slider covers 0 to 1 mapped onto 10 to 20, so 15 shows as 0.5. A slide to 2 would
        // map to 30 but sets speed to 20, so values outside the range are clamped.
        Assert.Equal(0.5f, speed.slider.value);
        Slide(speed, 2);
        Assert.Equal(20, tunables.speed);
        Assert.Equal("Speed: 20", speed.text.text);
        Row(panel, "Press").OnToggle();
        Assert.Equal(1, tunables.pressed);
        Assert.Throws<Exception>(() => GenericSettingsPanel.MakeClassAdjustableFromSettings(new Broken()));
    }
}
