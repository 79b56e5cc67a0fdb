using UnityEngine;

/// <summary>
/// Main menu: restores the progress, high scores and statistics that the game saves, starts the
/// ads service, opens the tutorial or the game, and shows store items in the info panel.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public static MainMenuController instance;
    public BuingItem selectedLevel;
    public ItemInfoPanel itemInfoPanel;
    private BuingItem shownItem;

    // Awake, not Start: each BuingItem.Start reads the restored progress.
    void Awake()
    {
        instance = this;
        staticManager.language = Application.systemLanguage.ToString();

        string[] data = coder.Decrypt(PlayerPrefs.GetString("string"), SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128).Split('|');
        // Buy writes eight fields each followed by '|', so a save splits into nine parts. Fewer
        // than eight parts is treated as no save.
        if (data.Length > 7)
        {
            // int.Parse throws if the first field is not an integer.
            staticManager.cash = int.Parse(data[0]);
            staticManager.carsBought = data[1];
            staticManager.pedsOwned = data[2];
            staticManager.levelsOwned = data[3];
            staticManager.psString = data[4];
            staticManager._bnr = data[5];
            staticManager._timer = data[6];
            staticManager.ads = data[7];
        }
        else
        {
            //nothing saved yet: the first car, pedestrian and level are owned
            staticManager.carsBought = "100";
            staticManager.pedsOwned = "1000";
            staticManager.levelsOwned = "100";
        }

        staticManager.hsString = PlayerPrefs.GetString("hsString");
        if (staticManager.hsString != "")
        {
            // The string needs at least highScores.Length entries, each an integer; fewer entries
            // throw.
            string[] highScores = staticManager.hsString.Split(';');
            for (int i = 0; i < staticManager.highScores.Length; i++)
            {
                staticManager.highScores[i] = int.Parse(highScores[i]);
            }
        }

        string[] stats = coder.Decrypt(PlayerPrefs.GetString("stats"), SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128).Split('|');
        // Six integer fields are needed. Anything shorter leaves the statistics unchanged.
        if (stats.Length > 5)
        {
            Statistics statistic = staticManager.player.statistic;
            statistic.pedestrianKills = int.Parse(stats[0]);
            statistic.carCrashes = int.Parse(stats[1]);
            statistic.pedestriansAlive = int.Parse(stats[2]);
            statistic.carTransfered = int.Parse(stats[3]);
            statistic.trafficSwitches = int.Parse(stats[4]);
            statistic.combos = int.Parse(stats[5]);
        }

        staticManager.logined = PlayerPrefs.GetInt("logined") == 1;
        //1 until UIController.GoToRealChallenge ends the tutorial
        staticManager.tutorial = PlayerPrefs.GetInt("tutorial", 1) == 1;

        AdsController.InitAds();
    }

    public void Play()
    {
        Application.LoadLevel(staticManager.tutorial ? 2 : 1);
    }

    public void ShowItemInfo(BuingItem item)
    {
        shownItem = item;
        itemInfoPanel.desription.text = staticManager.language == "Russian" ? item.rusDescription : item.description;
        itemInfoPanel.itemIcon.spriteName = item.icon.spriteName;
        itemInfoPanel.panel.SetActive(true);
        // Ownership strings hold one '0' or '1' per item id. For example, "100" means only item 0
        // is owned.
        itemInfoPanel.buyButton.SetActive(!Owned(item));
        itemInfoPanel.switchLevelButton.SetActive(item.type == 1 && Owned(item));
    }

    public void Buy()
    {
        // Cash equal to the cost is enough to buy.
        if (staticManager.cash < shownItem.cost)
        {
            return;
        }
        staticManager.cash -= shownItem.cost;
        if (shownItem.type == 0)
        {
            staticManager.carsBought = Own(staticManager.carsBought, shownItem.id);
        }
        else if (shownItem.type == 1)
        {
            staticManager.levelsOwned = Own(staticManager.levelsOwned, shownItem.id);
        }
        else if (shownItem.type == 2)
        {
            staticManager.pedsOwned = Own(staticManager.pedsOwned, shownItem.id);
        }
        else
        {
            staticManager.ads = "1";
        }
        shownItem.statusLabel.text = "Owned";
        itemInfoPanel.buyButton.SetActive(false);

        // The fields are in the same order Awake reads them, and the trailing '|' makes the save
        // split into nine parts.
        string data =
        staticManager.cash + "|" +
        staticManager.carsBought + "|" +
        staticManager.pedsOwned + "|" +
        staticManager.levelsOwned + "|" +
        staticManager.psString + "|" +
        staticManager._bnr + "|" +
        staticManager._timer + "|" +
        staticManager.ads + "|";

        PlayerPrefs.SetString("string", coder.Encrypt(data, SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128));
    }

    public void SwitchLevel()
    {
        selectedLevel = shownItem;
        PlayerPrefs.SetInt("RandomV", shownItem.id);
    }

    private bool Owned(BuingItem item)
    {
        if (item.type == 0)
        {
            return staticManager.carsBought[item.id] == '1';
        }
        if (item.type == 1)
        {
            return staticManager.levelsOwned[item.id] == '1';
        }
        if (item.type == 2)
        {
            return staticManager.pedsOwned[item.id] == '1';
        }
        return staticManager.ads == "1";
    }

    private static string Own(string owned, int id)
    {
        // This replaces the character at id with '1'; id must be below the string's length.
        return owned.Remove(id, 1).Insert(id, "1");
    }
}
