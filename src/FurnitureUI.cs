/*
 * Overlay panel for one furniture, positioned by ObjectUI. It shows the troop label and a
 * durability slider, tints the slider fill with the owner color and shows a highlight while
 * selected. Its two button handlers only forward clicks to delegates that Furniture subscribes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class FurnitureUI : ObjectUI {

    public Text label;
    public Slider furnitureHealth;
    public Slider productionQueue;
    public Image background;
    public GameObject selectedUI;

    public delegate void OnNewUnitButtonClickedDelegate();
    public delegate void OnMoveUnitsButtonClickedDelegate();

    public OnNewUnitButtonClickedDelegate OnNewUnitButtonClicked;
    public OnMoveUnitsButtonClickedDelegate OnMoveUnitsButtonClicked;

    // Use this for initialization
    void Start () {
        // ObjectUI.Start is not virtual, so this Start hides it and must call it to set up
        // positioning.
        base.Start();
    }
	
    public void SetOwnerColor(Color color)
    {
        furnitureHealth.fillRect.gameObject.GetComponent<Image>().color = color;
    }
	
    public void Select(Color color)
    {
        selectedUI.SetActive(true);
    }

    public void UnSelect()
    {
        if (selectedUI != null)
        {
            selectedUI.SetActive(false);
        }
    }

    public void NewUnitButtonClicked()
    {
        if (OnNewUnitButtonClicked != null)
        {
            OnNewUnitButtonClicked();
        }
    }

    public void AttackButtonClicked()
    {
        if (OnMoveUnitsButtonClicked != null)
        {
            OnMoveUnitsButtonClicked();
        }
    }
}
