/*
 * Covers several UI components by wiring their fields by hand, calling their public methods and
 * reading back the texts, colours, children and anchors they produce. The selection window builds
 * one row per item from a button template, plus confirm, exit and custom buttons on two sides. The
 * other tests cover a styled static list, small relay and lookup components, a grid split into
 * anchored areas, and a queue of error windows timed by stepped frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
    class Move
    {
        public string name;
        public bool allowed;
    }

    /// <summary>
    /// Gets the ButtonAndText on the child at the given index, or null if that child has none.
    /// </summary>
    static ButtonAndText Child(Transform parent, int index)
    {
        return parent.GetChild(index).GetComponent<ButtonAndText>();
    }

    /// <summary>
    /// Makes a big-button template with a Text child under a fresh parent named for its side. The
    /// window adds its buttons beside the template under that parent, so the parent's child count
    /// includes the template.
    /// </summary>
    static Button BigButton(string side)
    {
        Button template = Make<Button>(new GameObject(side).transform);
        Make<Text>(template.transform);
        return template;
    }

    [Fact]
    public void TheSelectionWindowListsItemsAndConfirmsOnlyAllowedOnes()
    {
        ObjectSelectionWindow window = Make<ObjectSelectionWindow>();
        window.label = Make<Text>(window.transform);
        window.dataText = Make<Text>(window.transform);
        Transform holder = window.buttonHolder = new GameObject("holder").transform;
        window.buttonTemplate = Make<ButtonAndText>(window.transform);
        Make<Text>(window.buttonTemplate.transform);
        window.buttonTemplate.GetButtonAndText();
        window.bigButtonTemplateLeft = BigButton("left");
        window.bigButtonTemplateRight = BigButton("right");
        Transform left = window.bigButtonTemplateLeft.transform.parent, right = window.bigButtonTemplateRight.transform.parent;
        List<Move> moves = new List<Move> { new Move { name = "slam", allowed = true }, new Move { name = "flip" } };
        Move confirmed = null;
        bool exited = false;
        List<string> custom = new List<string>();
        // SetUp runs twice, and the counts below are those of a single call, so a second call
        // replaces the rows and side buttons instead of adding to them.
        for (int i = 0; i < 2; i++)
        {
            // The arguments in order are: title, items, a test for which items can be confirmed,
            // the confirm callback, the row label, the exit callback, and the text shown for a
            // selected item. Then come the extra buttons for the left and right sides. NamedAction
            // accepts its name and action in either order.
            window.SetUp("moves", moves, m => m.allowed, m => confirmed = m, m => m.name, () => exited = true, m => m.name + "!",
                new List<NamedAction> { new NamedAction("west", () => custom.Add("west")) },
                new List<NamedAction> { new NamedAction(() => custom.Add("east"), "east") });
        }

        Assert.Equal("moves", window.label.text);
        Assert.Equal(2, holder.childCount);
        ButtonAndText slam = Child(holder, 0), flip = Child(holder, 1);
        Assert.Equal(new[] { "slam", "flip" }, new[] { slam.text.text, flip.text.text });
        // Items that fail the test are grey, and the others are black.
        Assert.Equal(Color.black, slam.text.color);
        Assert.Equal(Color.gray, flip.text.color);
        // Each side holds its template, then Confirm or Exit at index 1, then its custom button at
        // index 2.
        Assert.Equal(3, left.childCount);
        Assert.Equal(3, right.childCount);
        ButtonAndText confirm = Child(left, 1);
        Assert.Equal(new[] { "Confirm", "west", "Exit", "east" }, new[] { confirm.text.text, Child(left, 2).text.text, Child(right, 1).text.text, Child(right, 2).text.text });

        // Confirm is enabled only while the last selected item passes the test. Selecting flip
        // disables it again, and confirming sends the selected item, slam.
        Assert.False(confirm.button.interactable);
        slam.SendData();
        Assert.Equal("slam!", window.dataText.text);
        Assert.True(confirm.button.interactable);
        flip.SendData();
        Assert.Equal("flip!", window.dataText.text);
        Assert.False(confirm.button.interactable);
        slam.SendData();
        confirm.SendData();
        Assert.Same(moves[0], confirmed);
        Child(right, 1).SendData();
        Assert.True(exited);
        Child(left, 2).SendData();
        Child(right, 2).SendData();
        Assert.Equal(new[] { "west", "east" }, custom);
    }

    [Fact]
    public void AStaticListMakesOneStyledRowAString()
    {
        ListSpawner spawner = Make<ListSpawner>();
        Font font = new Font();
        spawner.settings = new ListSpawner.ListSpawnerSettings { font = font, fontColor = Color.gray, minimunHeight = 30, fontSize = 20 };
        // The second MakeStaticList destroys the rows from the first call, so listItems holds only
        // the new row.
        spawner.MakeStaticList(new List<string> { "a", "b" });
        List<RectTransform> first = spawner.listItems.ToList();
        spawner.MakeStaticList(new List<string> { "c" });

        Assert.True(first.All(row => row == null));
        RectTransform only = spawner.listItems.Single();
        // Each row sits under a container that is the spawner's child. The container's layout
        // group does not force child heights, so the row keeps the minHeight of 30 taken from
        // minimunHeight.
        Assert.Same(spawner.transform, only.parent.parent);
        Assert.False(only.parent.GetComponent<VerticalLayoutGroup>().childForceExpandHeight);
        Assert.Equal(30, only.GetComponent<LayoutElement>().minHeight);
        Text text = only.GetComponentInChildren<Text>();
        Assert.Equal("c", text.text);
        Assert.Same(font, text.font);
        Assert.Equal(Color.gray, text.color);
        Assert.Equal(20, text.fontSize);
        // The text stretches to fill its row, with anchorMax at (1,1).
        Assert.Equal(Vector2.one, text.GetComponent<RectTransform>().anchorMax);
    }

    [Fact]
    public void SmallComponentsRelayToggleAndLookUp()
    {
        ButtonAndText relay = Make<ButtonAndText>();
        object sent = null;
        bool noArgs = false;
        relay.someData = 5;
        relay.onSendData = x => sent = x;
        relay.noArgsSendData = () => noArgs = true;
        // SendData passes someData, 5, to onSendData, and with that set, noArgsSendData is not
        // called.
        relay.SendData();
        Assert.Equal(5, sent);
        Assert.False(noArgs);

        ComponentHolder holder = Make<ComponentHolder>();
        Text title = Make<Text>(holder.transform), body = Make<Text>(holder.transform);
        Image image = Make<Image>(holder.transform);
        holder.components = new List<Component> { title, image, body };
        // Without a key, the lookup returns body rather than title, the later of the two Texts in
        // the list.
        Assert.Same(body, holder.GetCachedComponent<Text>());
        ComponentHolder.ComponentWithStringKey entry = new ComponentHolder.ComponentWithStringKey { key = "title", componentType = ComponentHolder.ComponentType.Text };
        // The entry's text field is private, so the test sets it by reflection.
        typeof(ComponentHolder.ComponentWithStringKey).GetField("text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(entry, title);
        holder.componentsWithKeys.Add(entry);
        // A keyed lookup returns the entry's component when the requested type matches its
        // componentType, and null for another type.
        Assert.Same(title, holder.GetCachedComponent<Text>("title"));
        Assert.Null(holder.GetCachedComponent<Image>("title"));
        holder.data = "data";
        holder.onDataSend = x => sent = x;
        holder.SendData();
        Assert.Equal("data", sent);

        // setItNotActiveOnStart hides the target on the first frame. Each SetIt call then flips
        // its active state, and the event fires once over the two calls.
        SetSomethingActive toggler = Make<SetSomethingActive>();
        GameObject thing = toggler.something = new GameObject("thing");
        toggler.setItNotActiveOnStart = true;
        int fired = 0;
        toggler.onSetActiveEvent.AddListener(() => fired++);
        Host.Step();
        Assert.False(thing.activeSelf);
        toggler.SetIt();
        Assert.True(thing.activeSelf);
        toggler.SetIt();
        Assert.False(thing.activeSelf);
        Assert.Equal(1, fired);

        // Value returns the option at selectedIndex. An index past the end makes ToString return
        // an empty string and write a message to standard error, which is captured here and then
        // restored.
        PopUpString popUp = new PopUpString("a", "b") { selectedIndex = 1 };
        Assert.Equal("b", popUp.Value);
        popUp.selectedIndex = 2;
        StringWriter errors = new StringWriter();
        TextWriter console = Console.Error;
        Console.SetError(errors);
        Assert.Equal("", popUp.ToString());
        Console.SetError(console);
        Assert.Contains("popupstring exception", errors.ToString());
    }

    [Fact]
    public void SplitMakesOneAreaAGroup()
    {
        SplitLayout layout = Make<SplitLayout>();
        // The grid has 2 rows of 3 area ids. Area 1 takes cells (0,0) and (1,0), so x runs along a
        // row and y picks the row.
        SplitLayoutSplit split = new SplitLayoutSplit(2, 3, new[] { new[] { 1, 1, 2 }, new[] { 3, 3, 2 } });
        Assert.Equal(new[] { (0, 0), (1, 0) }, split.splitLayoutAreas[1].Select(c => (c.x, c.y)));
        // Split makes one child per area, named by its id. Area 1 covers columns 0 to 1 of 3 and
        // row 0 of 2, giving anchors (0,0) to (2/3,0.5); row 1 lies above, at y 0.5 to 1. The size
        // delta and position are zero, so each area fills its anchors exactly.
        layout.Split(split);

        Assert.Equal(3, layout.transform.childCount);
        Dictionary<string, RectTransform> areas = Enumerable.Range(0, 3).Select(i => (RectTransform)layout.transform.GetChild(i)).ToDictionary(a => a.gameObject.name);
        Assert.Equal((new Vector2(0, 0), new Vector2(2f / 3, 0.5f)), (areas["1"].anchorMin, areas["1"].anchorMax));
        Assert.Equal((new Vector2(2f / 3, 0), new Vector2(1, 1)), (areas["2"].anchorMin, areas["2"].anchorMax));
        Assert.Equal((new Vector2(0, 0.5f), new Vector2(2f / 3, 1)), (areas["3"].anchorMin, areas["3"].anchorMax));
        Assert.Equal((Vector2.zero, Vector2.zero), (areas["3"].sizeDelta, areas["3"].anchoredPosition));

        // When the rows differ in length, only area 1 comes out; the value in the shorter second
        // row gives no area.
        Assert.Equal(new[] { 1 }, new SplitLayoutSplit(2, 2, new[] { new[] { 1, 1 }, new[] { 2 } }).splitLayoutAreas.Keys);
    }

    [Fact]
    public void ErrorWindowsComeOneByOneAndANewBatchWaitsForAllResolved()
    {
        GiveErrors errors = Make<GiveErrors>();
        errors.errorCanvas = Make<Canvas>();
        errors.errorGo = new GameObject("error");
        errors.errorGo.AddComponent<RectTransform>();
        errors.errorGo.SetActive(false);
        Transform canvas = errors.errorCanvas.transform;

        // One Give puts up one window at once. After 3.1 s and a second Give, the canvas holds
        // thirty windows by 3.6 s, with the newest active and the template still hidden.
        errors.Give();
        Assert.Equal(1, canvas.childCount);
        StepFor(3.1f);
        errors.Give();
        StepFor(0.5f);
        Assert.Equal(30, canvas.childCount);
        Assert.True(canvas.GetChild(29).gameObject.activeSelf);
        Assert.False(errors.errorGo.activeSelf);
        // Resolved windows stay on the canvas. Once all thirty are resolved, the next Give adds a
        // window at once, placed at (-150,-150).
        for (int i = 0; i < 30; i++)
        {
            errors.ResolveError();
        }
        errors.Give();
        Assert.Equal(31, canvas.childCount);
        Assert.Equal(new Vector2(-150, -150), canvas.GetChild(30).GetComponent<RectTransform>().anchoredPosition);
    }
}
