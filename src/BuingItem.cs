/*
 * A shop entry that, on Start, labels itself by checking the staticManager ownership string that
 * matches its type: cars, levels or pedestrians, each indexed by id. Owned entries show an owned
 * label and others show their cost. Clicking hands the entry to MainMenuController to show its
 * details.
 */
using UnityEngine;

public class BuingItem : MonoBehaviour
{
    public int cost;
    public int type;
    public int id;
    public string description;
    public string rusDescription;
    public UISprite icon;
    public UILabel statusLabel;

    public void Start()
    {
        if (type == 0)
        {                       //if car
            // Ownership strings hold one character per item, and '1' at index id means owned, so
            // id must lie within the string's length.
            if (staticManager.carsBought[id] == '1')
            {
                if (staticManager.language == "Russian")
                {
                    statusLabel.text = "Owned";
                }
                else
                {
                    statusLabel.text = "Owned";
                }
            }
            else
            {
                // Unowned entries show the cost as text, so a cost of 250 shows "250".
                statusLabel.text = string.Empty + cost;
            }
        }
        else if (type == 1)
        {                    //if level
            if (staticManager.levelsOwned[id] == '1')
            {
                // An owned level whose id equals the stored RandomV preference gets no label and
                // becomes the menu's selected level instead.
                if (id != PlayerPrefs.GetInt("RandomV"))
                {
                    if (staticManager.language == "Russian")
                    {
                        statusLabel.text = "Owned";
                    }
                    else
                    {
                        statusLabel.text = "Owned";
                    }
                }
                else
                {
                    MainMenuController.instance.selectedLevel = this;
                }
            }
            else
            {
                statusLabel.text = string.Empty + cost;
            }
        }
        else if (type == 2)
        {               //if pedestrian
            if (staticManager.pedsOwned[id] == '1')
            {
                if (staticManager.language == "Russian")
                {
                    statusLabel.text = "Owned";
                }
                else
                {
                    statusLabel.text = "Owned";
                }
            }
            else
            {
                statusLabel.text = string.Empty + cost;
            }
        }
        else if (type == 3)
        {             //if ads
 
        }

    }




    public void OnClick()
    {
        MainMenuController.instance.ShowItemInfo(this);
    }


}
