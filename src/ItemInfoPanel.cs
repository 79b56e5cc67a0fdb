/*
 * Groups the UI references of an item detail panel, serializable for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ItemInfoPanel
{
	public UILabel desription;
	public GameObject buyButton;
	public GameObject panel;
	public GameObject switchLevelButton;
	public UISprite itemIcon;

	public ItemInfoPanel(){}
}
