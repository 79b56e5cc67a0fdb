/*
 * Runs the menu scene and checks what it restores and offers: saved cash, cars, high scores and
 * statistics, the choice between tutorial and game on Play, rewarded ads, Google login and
 * billing, plug-in events, and buying and selecting store items. NewRun clears the statics but
 * keeps PlayerPrefs, so a second StartMenu shows only what was saved.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuRestoresWhatTheGameSavedAndPlayOpensTheTutorialFirst()
    {
        StartMenu();
        // On a fresh install only car0 is owned, since there is one character per car, and car1
        // shows its price instead.
        Assert.Equal("100", staticManager.carsBought);
        Assert.Equal("Owned", Find<UILabel>("car0").text);
        Assert.Equal("1500", Find<UILabel>("car1").text);
        Find<MainMenuController>("mainMenu").Play();
        Engine.Frame();
        // With no tutorial flag saved, Play opens scene 2, the tutorial; once StartGame has saved
        // the flag, Play opens scene 1.
        Assert.Equal(2, Application.loadedLevel);

        NewRun();
        StartGame();
        staticManager.cash = 4321;
        staticManager.carsBought = "110";
        staticManager.highScores = new[] { 900, 700, 500, 300, 100 };
        staticManager.player.statistic.combos = 3;
        Find<GameMenuController>("gameMenu").MainMenu();
        NewRun();
        StartMenu();
        Assert.Equal(4321 + 500, staticManager.cash); // MainMenu's ad paid out before the save
        Assert.Equal("110", staticManager.carsBought);
        Assert.Equal(new[] { 900, 700, 500, 300, 100 }, staticManager.highScores);
        Assert.Equal(3, staticManager.player.statistic.combos);
        Find<MainMenuController>("mainMenu").Play();
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void RewardedAdPaysOnlyOnceTheServiceIsStarted()
    {
        // Before the menu has started the ad service, a rewarded ad pays nothing; after that, it
        // pays 500.
        AdsController.ShowAds();
        Assert.Equal(1000, staticManager.cash);
        StartMenu();
        AdsController.ShowAds();
        Assert.Equal(1500, staticManager.cash);
    }

    [Fact]
    public void GoogleHandlerLogsInAndOutAndBillingAnswersUnpaid()
    {
        StartMenu();
        // Loading the menu logs the player in and saves the flag as 1.
        Assert.True(staticManager.logined);
        Assert.Equal(1, PlayerPrefs.GetInt("logined"));
        GoogleHandler handler = Find<GoogleHandler>("googleHandler");
        handler.Logout();
        Assert.False(staticManager.logined);
        handler.AddCoins();
        Assert.Contains("billing: moneypack10000 not paid", output.ToString());
        Assert.Equal(1000, staticManager.cash);
    }

    // The plug-in's events reach GoogleHandler's status text, popups and dialogs, once each after
    // the menu is loaded again.
    [Fact]
    public void PluginEventsShowStatusPopupsAndDialogs()
    {
        StartGame();
        Find<GameMenuController>("gameMenu").MainMenu();
        Engine.Frame();
        Engine.Frame();
        SA_Singleton<GooglePlayManager>.instance.dispatch("achievement_updated", new GP_GamesResult { achievementId = "a1", message = "ok" });
        Assert.Equal("Achievment Updated: Id: a1\n status: ok", SA_StatusBar.text);
        SA_Singleton<GooglePlayManager>.instance.dispatch("pending_game_requests_detected");
        // Split gives one more part than there are matches, so a length of 2 means the dialog was
        // printed exactly once.
        Assert.Equal(2, output.ToString().Split("dialog: Pending Gifts Detected").Length);
    }

    [Fact]
    public void StoreShowsAndBuysItemsWithCash()
    {
        StartMenu();
        MainMenuController menu = Find<MainMenuController>("mainMenu");
        Engine.Send(GameObject.Find("car2"), "OnClick");
        Assert.Equal("car 3", Find<UILabel>("description").text);
        Assert.True(menu.itemInfoPanel.buyButton.activeInHierarchy);
        Assert.False(menu.itemInfoPanel.switchLevelButton.activeInHierarchy);
        // With 1000 cash the purchase fails; with 5000 it costs 3000 and leaves 2000, and car2's
        // ownership is saved as "101".
        menu.Buy();
        Assert.Equal(1000, staticManager.cash);
        Assert.Equal("100", staticManager.carsBought);

        staticManager.cash = 5000;
        menu.Buy();
        Assert.Equal(2000, staticManager.cash);
        Assert.Equal("Owned", Find<UILabel>("car2").text);
        Assert.False(menu.itemInfoPanel.buyButton.activeSelf);
        NewRun();
        StartMenu();
        Assert.Equal("101", staticManager.carsBought);
        Assert.Equal("Owned", Find<UILabel>("car2").text);
    }

    [Fact]
    public void OwnedLevelCanBeSelected()
    {
        StartMenu();
        staticManager.cash = 2000;
        Engine.Send(GameObject.Find("level1"), "OnClick");
        Find<MainMenuController>("mainMenu").Buy();
        Engine.Send(GameObject.Find("level1"), "OnClick");
        Assert.True(Find<MainMenuController>("mainMenu").itemInfoPanel.switchLevelButton.activeInHierarchy);
        Find<MainMenuController>("mainMenu").SwitchLevel();
        // SwitchLevel saves 1 under RandomV for level1, and a later menu load selects level1 again
        // from it.
        Assert.Equal(1, PlayerPrefs.GetInt("RandomV"));
        NewRun();
        StartMenu();
        Assert.Same(Find<BuingItem>("level1"), MainMenuController.instance.selectedLevel);
    }
}
