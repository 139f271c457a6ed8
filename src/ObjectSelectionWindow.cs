/*
 * Drives a selection dialog. SetUp builds a list button for each selectable item, adds big action
 * buttons on either side, and wires each list button to Select. Select stores the chosen
 * SelectionWindowItem, shows its description, and enables Confirm only when its prerequisite
 * passes. Confirm then passes the stored value back, cast to T. SelectionWindowItem<T> wraps an
 * item and its name, description and prerequisite delegates behind the untyped
 * ISelectionWindowItem, and NamedAction pairs a label with a callback for custom buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VelriTo;

public class ObjectSelectionWindow : MonoBehaviour {
    public Text label;
    public Text dataText;
    public Transform buttonHolder;
    public ButtonAndText buttonTemplate;
    public Image image;
    public Button bigButtonTemplateLeft;
    public Button bigButtonTemplateRight;
    private ISelectionWindowItem selected;
    private List<ButtonAndText> clones = new List<ButtonAndText>();
    private List<Button> bigButtonLeftClones = new List<Button>();
    private List<Button> bigButtonRightClones = new List<Button>();
    private Button confirmation;

    public void SetUp<T>(string title,
    List<T> selectable,
    Func<T, bool> comfirmationPresquisities,
    Action<T> onConfirm,
    Func<T, string> nameOfTheObject,
    Action onExit,
    Func<T, string> description,
    List<NamedAction> customButtonsLeft = null,
    List<NamedAction> customButtonsRight = null) {
        // Side buttons from an earlier SetUp are destroyed first, so calling SetUp again does not
        // stack Exit and Confirm buttons; the list clones are cleared further down.
        RandomUtils.DestroyGameObjectsAndClear(bigButtonLeftClones);
        RandomUtils.DestroyGameObjectsAndClear(bigButtonRightClones);

        gameObject.SetActive(true);

        AddButton(false, "Exit", onExit);

        if (onConfirm != null) {
            // The lambda reads selected when it is clicked, not when it is built. Confirm starts
            // disabled and only Select enables it, so selected has been set before this can run.
            confirmation = AddButton(true, "Confirm", () => {
                onConfirm((T) selected.value);
            }
            );
            confirmation.interactable = false;
        }
        // Custom buttons are created after Exit and Confirm, so they follow them on their side.
        customButtonsLeft?.ForEach(x => AddButton(true, x.name, x.action));
        customButtonsRight?.ForEach(x => AddButton(false, x.name, x.action));
        label.text = title;

        foreach (var item in clones) {
            Destroy(item.gameObject);
        }
        clones.Clear();
        // The template is shown only while it is being cloned, so the clones come out active; it
        // is hidden again once the loop ends.
        buttonTemplate.gameObject.SetActive(true);
        for (int i = 0; i < selectable.Count; i++) {
            var item = new SelectionWindowItem<T>(selectable[i], comfirmationPresquisities, nameOfTheObject, description);
            var clone = RandomUtils.DoTheStandardCloningThing(buttonTemplate, clones, buttonHolder);
            clone.text.text = nameOfTheObject(selectable[i]);
            var canBeActivated = true;
            if (comfirmationPresquisities != null) {
                canBeActivated = comfirmationPresquisities(selectable[i]);

            }
            // An item that fails its prerequisite is only greyed out. It can still be selected,
            // and Select then keeps Confirm disabled.
            if (!canBeActivated) {
                clone.text.color = Color.gray;
            }
            // Each closure captures its own loop-local item, so every button selects its own
            // wrapper; the argument x is ignored.
            clone.onSendData = (x) => {
                Select(item);
            };
            clone.someData = item;

        }
        buttonTemplate.gameObject.SetActive(false);
    }
    Button AddButton(bool leftSide, string name, Action onClick) {
        var buttonAndText = MakeBasicButton(leftSide, name);
        buttonAndText.noArgsSendData = onClick;
        return buttonAndText.button;
    }
    ButtonAndText MakeBasicButton(bool leftSide, string name) {
        Button clone;
        if (leftSide) {
            // The same show, clone, hide pattern as the list template, so the cloned big buttons
            // come out active.
            bigButtonTemplateLeft.gameObject.SetActive(true);
            clone = RandomUtils.DoTheStandardCloningThing(bigButtonTemplateLeft, bigButtonLeftClones);
            bigButtonTemplateLeft.gameObject.SetActive(false);
        }
        else {
            bigButtonTemplateRight.gameObject.SetActive(true);
            clone = RandomUtils.DoTheStandardCloningThing(bigButtonTemplateRight, bigButtonRightClones);
            bigButtonTemplateRight.gameObject.SetActive(false);
        }
        var cloneText = clone.gameObject.GetOrAddComponent<ButtonAndText>();
        cloneText.GetButtonAndText();
        cloneText.text.text = name;
        return cloneText;
    }

    public void Select(ISelectionWindowItem windowItem) {
        if (confirmation != null) {
            // The prerequisite is checked again on each selection, not taken from SetUp, so it
            // reflects the item's state at click time.
            confirmation.interactable = windowItem.ConfirmationPrequisities;
        }
        dataText.text = windowItem.Description;
        selected = windowItem;
    }

}

public class SelectionWindowItem<T> : ISelectionWindowItem {
    public T item;
    Func<T, bool> comfirmationPresquisities;
    Func<T, string> nameOfTheObject;
    Func<T, string> description;

    public string Description {
        get {
            return description(item);
        }
    }

    public SelectionWindowItem(T item, Func<T, bool> comfirmationPresquisities, Func<T, string> nameOfTheObject, Func<T, string> description) {
        this.item = item;
        this.comfirmationPresquisities = comfirmationPresquisities;
        this.nameOfTheObject = nameOfTheObject;
        this.description = description;
    }

    /// <summary>
    /// With no prerequisite delegate, every item can be confirmed.
    /// </summary>
    public bool ConfirmationPrequisities {
        get {
            if (comfirmationPresquisities != null) {
                return comfirmationPresquisities(item);
            }
            else
                return true;
        }
    }

    public string Name {
        get {
            return nameOfTheObject(item);
        }
    }

    /// <summary>
    /// Returns the item boxed as object; SetUp's Confirm lambda casts it back to T.
    /// </summary>
    public object value {
        get {
            return item;
        }
    }
}

public class NamedAction {
    public Action action;
    public string name;

    public NamedAction() {
    }

    /// <summary>
    /// Both constructors take the same two values in swapped order and set the same fields.
    /// </summary>
    public NamedAction(string buttonName, Action action) {
        this.action = action;
        this.name = buttonName;
    }

    public NamedAction(Action action, string buttonName) {
        this.action = action;
        this.name = buttonName;
    }


}
