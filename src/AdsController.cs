/*
 * Shows a Unity Ads video through static calls and pays 500 cash to staticManager when the viewer
 * watches it to the end; the object survives scene loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class AdsController : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    //call this function anywhere when you need to show an advertisement
    public static void ShowAds()
    {
        ShowOptions myOptions = new ShowOptions();

        myOptions.pause = false;
        myOptions.resultCallback = (result) =>
        {
            // Only a finished view pays; skipped or failed results are just logged.
            if (result == ShowResult.Finished)
            {
                staticManager.cash += 500;
            }
            Debug.Log(result.ToString());
        };

        Advertisement.Show(null, myOptions);
    }


    public static void HideAds()
    {

    }



    //starts ads service
    public static void InitAds()
    {
        Advertisement.Initialize("GAME_ID_PLACEHOLDER", false);
    }
}
