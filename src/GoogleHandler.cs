/*
 * Keeps one Google Play handler alive across scenes and passes play-services events into the
 * game's shared state and on-screen messages. Awake keeps the first instance, registers listeners
 * on the plugin's connection and manager singletons and starts billing; Start then connects, so
 * connection results reach handlers that are already registered. Public methods connect,
 * disconnect, show or submit to the leaderboard, and start purchases by product id. Handlers write
 * status-bar text and show popups or dialogs. Connecting and disconnecting also set
 * staticManager.logined, and connecting saves a flag to PlayerPrefs as well.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;
using System.Security.Cryptography;



public class GoogleHandler : MonoBehaviour {

     /// <summary>
     /// The name is used to submit scores and label status text, while LEADERBOARD_ID is used to
     /// show and look up the board.
     /// </summary>
     private const string LEADERBOARD_NAME = "Highscore";
     private const string PIE_GIFT_ID = "Pie";
     private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
     /// <summary>
     /// Set by the first Awake and kept for the rest of the session, so other scripts can reach the
     /// handler without searching the scene.
     /// </summary>
     public static GoogleHandler instance;

    void Awake() {


        // Only the first handler to wake is kept; a copy from a later load of its scene goes before it
        // adds the listeners again.
        if (instance == null) { 
            instance = this;
        } else {
            Destroy(gameObject);
            return;
        }

        // Moves the handler's object out of scene unloading, so the listeners registered below
        // stay attached across scene loads.
        DontDestroyOnLoad(this);




        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);

        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;


        SA_Singleton<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchievementUpdated); 
        SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
        SA_Singleton<GooglePlayManager>.instance.addEventListener("score_request_received", OnScoreUpdated);


        SA_Singleton<GooglePlayManager>.instance.addEventListener("send_gift_result_received", OnGiftResult);
        SA_Singleton<GooglePlayManager>.instance.addEventListener("pending_game_requests_detected", OnPendingGiftsDetected);
        SA_Singleton<GooglePlayManager>.instance.addEventListener("game_requests_accepted", OnGameRequestAccepted);

        GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;

        SA_Singleton<GooglePlayManager>.instance.addEventListener("achievements_loaded", OnAchievmnetsLoadedInfoListner);


        // If the connection was made before these listeners existed, no "player_connected" event
        // would reach this handler, so it is called directly to set the logged-in state.
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		}

        // Only the instance that is kept reaches this line, so billing is initialised once per
        // session.
        GameBillingManagerExample.init();
    }
	
	// Use this for initialization
	void Start () {

        // Start runs after Awake, so the connect call is made only once every listener is
        // registered.
        Login();
    }



    public void Login () {
        SA_Singleton<GooglePlayConnection>.instance.connect();
    }

    public void Logout() {
        SA_Singleton<GooglePlayConnection>.instance.disconnect();
    }



    public void LoadLeaderBoard () {
        // Opens the leaderboard UI for LEADERBOARD_ID.
        SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(LEADERBOARD_ID);

    }

    public void SubmitScore (int score) {

        // When the "score_submited" event comes back, OnScoreSubmited shows the result message and
        // opens the leaderboard.
        SA_Singleton<GooglePlayManager>.instance.SubmitScore(LEADERBOARD_NAME, score);
    }

    //Coin Packet

    public void AddCoins() { 
 
        // The product id string is passed unchanged to the billing helper.
        GameBillingManagerExample.purchase("moneypack10000");
    }

    public void Boost() { 

        GameBillingManagerExample.purchase("doubletimer");
    }

    void ActionAdvertisingIdLoaded (GP_AdvertisingIdLoadResult res) {
        // The handler unsubscribes itself, so each subscription gets at most one callback.
        GooglePlayUtils.ActionAdvertisingIdLoaded -= ActionAdvertisingIdLoaded;
    }


    void  OnAchievmnetsLoadedInfoListner ()
    {
    }
    
    /// <summary>
    /// Removes itself before handling the result, so one load gives one callback. On success it
    /// logs every field of each achievement and reports the total; otherwise it shows the plugin's
    /// message.
    /// </summary>
    void OnAchievementsLoaded(CEvent e) {
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchievementsLoaded);
        GooglePlayResult result = e.data as GooglePlayResult;
        
        if(result.isSuccess) {
            
            foreach(string id in SA_Singleton<GooglePlayManager>.instance.achievements.Keys) {
                GPAchievement ach = SA_Singleton<GooglePlayManager>.instance.GetAchievement(id);
                
                Debug.Log(ach.id);
                Debug.Log(ach.name);
                Debug.Log(ach.description);
                Debug.Log(ach.type);
                Debug.Log(ach.state);
                Debug.Log(ach.currentSteps);
                Debug.Log(ach.totalSteps);
            }
            
            
            SA_StatusBar.text = "Total Achievement: " + SA_Singleton<GooglePlayManager>.instance.achievements.Count.ToString();
            AN_PoupsProxy.showMessage("Achievments Loaded", "Total Achievements: " + SA_Singleton<GooglePlayManager>.instance.achievements.Count.ToString());
        } else {
            SA_StatusBar.text = result.message;
            AN_PoupsProxy.showMessage("Achievments Loaded error: ", result.message);
        }
    }
    
    void OnAchievementUpdated(CEvent e) {
        
        
        GP_GamesResult result = e.data as GP_GamesResult;
        SA_StatusBar.text = "Achievment Updated: Id: " + result.achievementId + "\n status: " + result.message ;
        AN_PoupsProxy.showMessage("Achievment Updated ", "Id: " + result.achievementId + "\n status: " + result.message);
    }

    void OnLeaderBoardsLoaded(CEvent e) {
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("leaderboards_loaded", OnLeaderBoardsLoaded);
        GooglePlayResult result = e.data as GooglePlayResult;

        if(result.isSuccess) {
            // A missing board shows a popup and returns early, which also skips UpdateBoardInfo.
            if(SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID) == null) {
                AN_PoupsProxy.showMessage("Leader boards loaded", LEADERBOARD_ID + " not found in leader boards list");
                return;
            } else {
                // Reads the current player's all-time score from the global collection.
                SA_StatusBar.text = LEADERBOARD_NAME + "  score  " + SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score.ToString(); 
                AN_PoupsProxy.showMessage(LEADERBOARD_NAME + "  score", SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score.ToString());
            }
            
        } else {
            SA_StatusBar.text = result.message;
            AN_PoupsProxy.showMessage("Leader-Boards Loaded error: ", result.message);
        }
        
        UpdateBoardInfo();
    }
    
    void UpdateBoardInfo() {
        GPLeaderBoard leaderboard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);

    }
    
    void OnScoreSubmited(CEvent e) {
        GooglePlayResult result = e.data as GooglePlayResult;
        SA_StatusBar.text = "Score Submited:  " + result.message;
        // The leaderboard opens after any submit result, whether it succeeded or failed.
        SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }


    void OnScoreUpdated() {
        UpdateBoardInfo();
    }
    
    
    /*
     *  Play Services Core Listners
     */
    void OnPlayerDisconnected() {
        // Only the shared flag is cleared here; the "logined" PlayerPrefs value set on connect
        // stays as it was.
        staticManager.logined = false;
        SA_StatusBar.text = "Player Disconnected";
    }

    void OnPlayerConnected() {
        staticManager.logined = true;
        // Saves 1 under "logined" so the connected state is also stored between sessions.
        PlayerPrefs.SetInt("logined", 1);
        

        SA_StatusBar.text = "Player Connected";

    }
    
    
    void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
        if(result.IsSuccess) {
            Debug.Log("Connected!");
        } else {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
        }
        // The status bar shows the result code on both success and failure.
        SA_StatusBar.text = "ConnectionResul:  " +  result.code.ToString();
    }

    void OnGiftResult(CEvent e) {
        
        GooglePlayGiftRequestResult result = e.data as GooglePlayGiftRequestResult;
        SA_StatusBar.text = "Gift Send Result:  " +  result.code.ToString();
    }
    
    
    
    
    void OnPendingGiftsDetected (CEvent e) {
        AndroidDialog dialog = AndroidDialog.Create("Pending Gifts Detected", "You got few gifts from your friends, do you whant to take a look?");   
        // The answer is handled in OnPromtGiftDialogClose once the dialog fires "complete".
        dialog.addEventListener("complete", OnPromtGiftDialogClose);
    }
    
    
    void OnPromtGiftDialogClose (CEvent e) {
        AndroidDialog dialog = e.dispatcher as AndroidDialog;
        // Detaches from the dialog first, so a later "complete" from it cannot run this handler
        // again.
        dialog.removeEventListener("complete", OnPromtGiftDialogClose);
        
        AndroidDialogResult res = (AndroidDialogResult) e.data;
        
        // YES opens the plugin's request-accept dialog; NO and any other result do nothing.
        switch(res) {
        case AndroidDialogResult.YES:
            SA_Singleton<GooglePlayManager>.instance.ShowRequestsAccepDialog();
            break;
            
        case AndroidDialogResult.NO:
            break;
        }
    }
    
    void OnGameRequestAccepted(CEvent e) {
        
        List<GPGameRequest> requests = e.data as List<GPGameRequest>;
        
        // Shows one popup for each accepted request, using its payload as the text.
        foreach(GPGameRequest req in requests) {
            AN_PoupsProxy.showMessage("Gfit Accepted", req.playload + " is excepted");
        }
    }
    
    
    void ActionAvailableDeviceAccountsLoaded(List<string> accounts) {
        
        string msg = "Device contains following google accounts:\n";
        
        // The list is read from the manager's deviceGoogleAccountList, not from the accounts
        // parameter.
        foreach(string account in SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList) {
            msg+= account + "\n";
        }
        
        
        // The first button counts as YES in SighDialogComplete and signs in with the first listed
        // account.
        AndroidDialog pDialog = AndroidDialog.Create("Accounts Loaded",  msg, "Sign With Fitst one", "Do Nothing");
        pDialog.OnComplete += SighDialogComplete; 
    }
    
    void SighDialogComplete(AndroidDialogResult res) {
        switch(res) {
        case AndroidDialogResult.YES:
            // With no account on the device there is none to sign in with.
            if (SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList.Count > 0)
                SA_Singleton<GooglePlayConnection>.instance.connect(SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList[0]);
            break;
        }
    }
    
    void ActionOAuthTokenLoaded(string token) {
        // Shows the token stored on the manager, not the token parameter.
        AN_PoupsProxy.showMessage("Token Loaded", SA_Singleton<GooglePlayManager>.instance.loadedAuthToken);
    }
}
