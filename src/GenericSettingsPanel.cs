/*
 * Builds a settings panel from a static list of GenericSetting entries. Each entry is either a
 * slider callback taking a 0..1 value or a no-argument callback returning a status string. Entries
 * arrive through AddSetting, either directly or via reflection over attributed fields and methods,
 * and any stored PlayerPrefs float is applied when an entry registers. Refresh clones the Setting
 * template once per entry. Slider values are saved under each setting's name, and the names are
 * kept in one semicolon-separated string for ClearPrefs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VelriTo;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

public class GenericSettingsPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest panel; the static AddSetting uses it to redraw.
    /// </summary>
    public static GenericSettingsPanel instance;
    public Text settingLabel;
    public Setting settingTemplate;
    public List<Setting> clones = new List<Setting>();
    public bool autoSaveToPlayerPref = false;
    public bool createStandardButtons;
    public bool useKeyToggle = true;
    public KeyCode key = KeyCode.F10;
    public bool closeOnStart = true;

    /// <summary>
    /// Stays null until CheckKeyLogger fills it, so the null check stops Start and Refresh from
    /// making a second InvokeAction.Invoke registration.
    /// </summary>
    VelriTo.ActionTaskHandler keyLogger;
    
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Static, so settings survive scene loads and accumulate until RemoveSettings; a destroyed
    /// panel's standard buttons go with it.
    /// </summary>
    static List<GenericSetting> genericSettings = new List<GenericSetting>();

    // Start is called before the first frame update
    void Start()
    {
        if (createStandardButtons)
        {
            // Added on every Start; OnDestroy removes them, so a re-created panel has one set.
            AddSetting(new GenericSetting("Tehdas asetukset", ClearPrefs));
            AddSetting(new GenericSetting("Peruuta muutokset", ResetSettings));
            AddSetting(new GenericSetting("Tallenna", SaveSettings));
        }
        Refresh();

        if (closeOnStart)
        {
            gameObject.SetActive(false);
        }

        CheckKeyLogger();
    }

    public void RemoveSettings()
    {
        genericSettings.Clear();
    }

    void CheckKeyLogger()
    {
        if (keyLogger == null && useKeyToggle)
        {
            Debug.Log("olen täällä");
            // Rebuilds after toggling, once OnDisable has kept the current values, so reopened
            // panels show them.
            keyLogger = InvokeAction.Invoke(() => Input.GetKeyUp(key), () => 
            {
                gameObject.SetActive(!gameObject.activeSelf);
                Refresh();
                Debug.Log("toimin");
            }, true, true);
        }
    }

    public string SaveSettings()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GenericSetting genericSetting in genericSettings)
        {
            if (genericSetting.onSettingChange != null)
            {
                // Finds the clone built for this entry by reference, so saving reads the live
                // slider rather than startValue.
                Slider s = clones
                .Find(x => x.mySetting == genericSetting).slider;

                PlayerPrefs.SetFloat(genericSetting.name, s.value);
                sb.Append(genericSetting.name);
                sb.Append(";");
                Debug.Log("tallennettiin " + genericSetting.name);
            }
        }

        // Overwritten on each save, so ClearPrefs only knows the names from the latest save.
        PlayerPrefs.SetString("genericSettingsPanelSettings", sb.ToString());
        return "tallennettu";
    }

    public void Refresh()
    {
        CheckKeyLogger();
        RandomUtils.DestroyGameObjectsAndClear(clones);
        settingTemplate.gameObject.SetActive(true);
        foreach (GenericSetting setting in genericSettings)
        {
            RandomUtils.DoTheStandardCloningThing(settingTemplate, clones, settingTemplate.transform.parent)
            .SetUp(setting);
        }
        settingTemplate.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        if (autoSaveToPlayerPref)
        {
            SaveSettings();
        }

        // Captures each slider position as its setting's startValue, which is the value
        // ResetSettings reverts to.
        foreach (Setting s in clones)
        {
            GenericSetting set = s.mySetting;
            set.startValue = s.slider.value;
        }
    }

    private void OnDestroy()
    {
        if (autoSaveToPlayerPref)
        {
            SaveSettings();
        }
        // Compares each delegate's Target with this panel, so only toggles bound to this panel's
        // methods are removed, i.e. the standard entries added in Start. Sliders and toggles bound
        // elsewhere stay in the list.
        genericSettings.RemoveAll(s => s.onToggle != null && s.onToggle.Target == this);
    }

    [ContextMenu("clear prefs")]
    public string ClearPrefs()
    {
        // Deletes every key named in the list that SaveSettings wrote. Names with no stored value
        // are only logged, and the list key itself is kept.
        string[] prefKeys = PlayerPrefs.GetString("genericSettingsPanelSettings").Split(';');

        foreach (string prefKey in prefKeys)
        {
            if (PlayerPrefs.HasKey(prefKey))
            {
                PlayerPrefs.DeleteKey(prefKey);
            }
            else
            {
                Debug.Log("no saved settings for " + prefKey);
            }
        }

        return "tyhjennetty";
    }

    public string ResetSettings()
    {
        // startValue holds the constructor's value, the PlayerPrefs value loaded at registration,
        // or the value captured at the last OnDisable, whichever came last, so this reverts to
        // that point.
        foreach (Setting t in clones)
        {
            t.slider.value = t.mySetting.startValue;
            t.SliderChange();
        }

        return "muutokset peruttu";
    }

    public static void AddSetting(GenericSetting s, bool redraw = true)
    {
        // Restores only slider settings: a stored float is passed to the callback and overrides
        // the constructor's startValue. Names are not checked for duplicates, so each call adds an
        // entry.
        if (PlayerPrefs.HasKey(s.name) && s.onSettingChange != null)
        {
            Debug.Log("löyty asetus " + s.name);

            float val = PlayerPrefs.GetFloat(s.name);
            s.onSettingChange(val);
            s.startValue = val;
        }

        genericSettings.Add(s);

        // Without a panel, the entry waits in the static list until a panel's Start or Refresh
        // draws it.
        if (instance != null && redraw)
        {
            instance.Refresh();
        }
    }

    public static void AddSettings(bool doNotRedraw = false, params GenericSetting[] s)
    {
        foreach (GenericSetting setting in s)
        {
            // Unless doNotRedraw is set, only the last element redraws, e.g. three settings cause
            // one Refresh rather than three. An empty array adds nothing.
            AddSetting(setting, doNotRedraw ? false : setting == s[s.Length-1]);
        }
    }

    public static void MakeClassAdjustableFromSettings<T>(T adjustable) where T : ISettingsClass
    {
        FieldInfo[] genericSettingFields = adjustable.GetType().GetFields();
        MethodInfo[] methods = adjustable.GetType().GetMethods();
        List<GenericSetting> settings = new List<GenericSetting>();
        List<string> settingMethodNames = new List<string>();

        foreach (MethodInfo m in methods)
        {
            object[] attributes = m.GetCustomAttributes(typeof(SettingMethod), false);
            if (attributes.Length > 0)
            {
                if(m.ReturnType != typeof(string))
                {
                    // Thrown before AddSettings runs, so one bad method means no setting from this
                    // object is added.
                    throw new Exception("generic setting panel methods must return string output. I.E \"on / off\" type of  thing. also no parameters");
                }

                settingMethodNames.Add(m.Name);

                settings.Add(new GenericSetting((attributes[0] as SettingMethod).name, () =>
                {
                    string result = m.Invoke(adjustable, null) as string;
                    Debug.Log(m.Name);
                    return result;
                }));
            }
        }

        foreach (FieldInfo s in genericSettingFields)
        {
            object[] attributes = s.GetCustomAttributes(typeof(SettingRange), false);
            if (attributes.Length > 0)
            {
                SettingRange attribute = attributes[0] as SettingRange;

                // The slider starts at the field's value mapped into 0..1 and clamped, e.g. 30 in
                // a 10..50 range gives 0.5. The cast unboxes, so the field must be a float.
                settings.Add(new GenericSetting(attribute.settingName, (float amount) =>
                {
                    // Maps the 0..1 slider linearly onto the range, e.g. 0.25 in 10..50 sets the
                    // field to 20.
                    s.SetValue(adjustable, Mathf.Lerp(attribute.minAmount, attribute.maxAmount, amount));
                    return s.GetValue(adjustable).ToString();
                }, Mathf.InverseLerp(attribute.minAmount, attribute.maxAmount, (float)s.GetValue(adjustable))));
            }
        }

        // Redraw is suppressed, so these entries appear only at the panel's next Refresh.
        AddSettings(true, settings.ToArray());
    }
}

/// <summary>
/// Marks a float field as a slider setting whose 0..1 position maps onto the range from minAmount
/// to maxAmount.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class SettingRange : System.Attribute
{
    public float maxAmount;
    public float minAmount;
    public string settingName;

    public SettingRange(float minAmount, float maxAmount, string settingName)
    {
        this.minAmount = minAmount;
        this.maxAmount = maxAmount;
        this.settingName = settingName;
    }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class SettingMethod : System.Attribute
{
    public string name;

    public SettingMethod(string name)
    {
        this.name = name;
    }
}

/// <summary>
/// One panel entry: the float constructor makes a slider with onSettingChange, and the other
/// constructor makes a toggle with onToggle. SaveSettings and OnDestroy tell the two apart by which
/// delegate is non-null.
/// </summary>
public class GenericSetting
{
    public string name;
    public Action onSetUp;
    public float startValue;

    public GenericSetting(string name, Func<float, string> onSettingChange, float startVal)
    {
        this.name = name;
        this.onSettingChange = onSettingChange;
        startValue = startVal;
    }

    public GenericSetting(string name, Func<string> onToggle)
    {
        this.name = name;
        this.onToggle = onToggle;
    }

    public Func<float, string> onSettingChange;
    public Func<string> onToggle;
}
