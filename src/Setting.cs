/*
 * Binds one settings row to either a toggle button or a slider. SetUp(GenericSetting) chooses the
 * toggle form when the setting has onToggle, and the slider form otherwise. The slider form shows
 * "name: text" from onSettingChange on every SliderChange. OnToggle shows the toggle's returned
 * text and clears it two seconds later through InvokeAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VelriTo;

public class Setting : MonoBehaviour {
    public Text text;
    public Text buttonText;
    public Slider slider;
    public Button button;
    string settingName;
    Func<float, string> onSettingChange;
    Func<string> onToggle;

    public GenericSetting mySetting;
    public void SetUp(GenericSetting s) {
        mySetting = s;
        if (s.onToggle != null) {
            SetUp(s.name, s.onToggle);
        }
        else {
            slider.value = s.startValue;
            SetUp(s.name, s.onSettingChange);
        }
    }

    public void SetUp(string settingName, Func<string> onToggle) {
        this.onToggle = onToggle;
        this.settingName = settingName;

        this.button.gameObject.SetActive(true);
        this.slider.gameObject.SetActive(false);
        this.buttonText.text = settingName;
        this.text.text = string.Empty;

    }

    public void SetUp(string settingName, Func<float, string> onSettingChange) {
        this.onSettingChange = onSettingChange;
        this.settingName = settingName;

        this.button.gameObject.SetActive(false);
        this.slider.gameObject.SetActive(true);
        // This reads mySetting, so mySetting must be assigned before this overload runs, as
        // SetUp(GenericSetting) does.
        slider.value = mySetting.startValue;


        // Called once here so the label shows the starting value before the slider is moved.
        SliderChange();
    }

    public void SliderChange() {
        if (onSettingChange != null) {
            text.text = settingName + ": " + onSettingChange(slider.value);
        }
    }

    public void OnToggle() {
        Debug.Log("click");
        text.text = onToggle();
        InvokeAction.Invoke(() => {
            // Unity's null check also catches a destroyed Text, for when the row is removed within
            // the two seconds.
            if (text != null) {
                text.text = string.Empty;
            }
        }, 2f);

    }

}
