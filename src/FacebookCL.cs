/*
 * Wraps the Prime31 Facebook plugin in static methods for login, loading the player's profile and
 * friends, and posting to the player's wall. Connect logs in with read permissions. When the
 * session opens, LoggedInSucceeded swaps its event handlers and asks for publish permissions. Only
 * success of that second step stores LogInFB in PlayerPrefs and calls the caller's success
 * callback. PostStartGame, PostAchievement and PostScreenshot first check IsReadyToPost, which
 * needs that key and a reachable network. Callbacks and the pending message and icon live in
 * static fields shared between the request methods and their handlers.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Prime31;

[System.Serializable]
public class FacebookCL : MonoBehaviour
{
    /// <summary>
    /// Used only as the app_id query parameter of the feed dialog URL that RedirectShare builds.
    /// </summary>
    [System.NonSerialized]
    private static string APPID = "YOUR_FACEBOOK_APP_ID";
    [System.NonSerialized]
    private static string[] READ_PERMISSION = new string[] { "" };
    [System.NonSerialized]
    private static string[] PUBLISH_PERMISSION = new string[] { "publish_actions" };
    [System.NonSerialized]
    private static string LINK = "https://www.countrylife.example/facebook";
    [System.NonSerialized]
    private static string LINKNAME = "Country Life | Game on iOS/Android";
    [System.NonSerialized]
    private static string CAPTION = "Get into Thai-style country love story! If you are impressed with the way "
                                    + "Thai people live in countryside, this is the first time you will really get involved.";
    /// <summary>
    /// A file name relative to Application.persistentDataPath that PostScreenshot reads; it is
    /// public, so other code can read or change it.
    /// </summary>
    [System.NonSerialized]
    public static string screenshot = "screenshot.png";
    /// <summary>
    /// message and iconURL are set by PostStartGame and PostAchievement just before PostToWall
    /// reads them; each post overwrites the previous values.
    /// </summary>
    [System.NonSerialized]
    private static string message;
    [System.NonSerialized]
    private static string iconURL;
    /// <summary>
    /// Stored by Connect and called by the login or reauthorization handlers: failure callbacks get
    /// the P31Error as their only argument, and the success callback gets none.
    /// </summary>
    [System.NonSerialized]
    private static Boo.Lang.ICallable callBackSucceeded;
    [System.NonSerialized]
    private static Boo.Lang.ICallable callBackFailed;
    [System.NonSerialized]
    private static Boo.Lang.ICallable meAndFriendCallback;
    /// <summary>
    /// Set true only after meAndFriendCallback has returned, and never reset to false by this
    /// class.
    /// </summary>
    [System.NonSerialized]
    public static bool meAndFriendReady = false;
    /// <summary>
    /// Created by Init; FriendsHandler clears and refills it, so Init must run before any friends
    /// response arrives.
    /// </summary>
    [System.NonSerialized]
    public static List<FacebookUser> friends;
    /// <summary>
    /// Filled by MeHandler from the me response; a failed me request leaves the previous value in
    /// place.
    /// </summary>
    [System.NonSerialized]
    public static FacebookUser me;

    /// <summary>
    /// Must run before Connect or any request. The list is replaced, so calling Init again drops
    /// friends that were already loaded.
    /// </summary>
    public static void Init()
    {
        friends = new List<FacebookUser>();
        FacebookAndroid.init(true);
    }

    /// <summary>
    /// Detaches all four handlers this class may have attached. Removing a handler that is not
    /// subscribed has no effect, so this can run at any stage of the login flow.
    /// </summary>
    public static void Destroy()
    {
        FacebookManager.sessionOpenedEvent -= LoggedInSucceeded;
        FacebookManager.loginFailedEvent -= LoggedInFailed;
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
    }

    //Function Connecting to Facebook
    public static bool Connect(Boo.Lang.ICallable succeeded, Boo.Lang.ICallable failed)
    {
        // Returns false only when there is no network. If a session is already valid it returns
        // true without calling either callback; otherwise it returns true once login has started,
        // and the outcome arrives later through the handlers.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //Need internet connection to login							
            if (FacebookAndroid.isSessionValid())
            {
                Debug.Log("SessionValid");
                return true;
            }
            else
            {
                Debug.Log("SessionInvalid");
                // These are attached for each attempt and removed again in both LoggedInSucceeded
                // and LoggedInFailed, so a finished attempt leaves no login handlers attached.
                FacebookManager.sessionOpenedEvent += LoggedInSucceeded;
                FacebookManager.loginFailedEvent += LoggedInFailed;
                callBackSucceeded = succeeded;
                callBackFailed = failed;
                Debug.Log("Login");
                FacebookAndroid.loginWithReadPermissions(READ_PERMISSION);
                return true;
            }
        }
        else
            return false;
    }

    //Function Getting Friends User
    public static void GetMeAndFriends(Boo.Lang.ICallable callback)
    {
        // The callback is stored after the request is sent. It is called only after both the "me"
        // and the friends requests have finished, or the "me" request has failed.
        GetMe();

        meAndFriendCallback = callback;
    }

    //Function Posting Game to Wall Face
    public static void PostStartGame()
    {
        // Posts at most once per device: HavePlayedOnce is stored as soon as the post is
        // requested, without waiting for its result, so a failed post is not retried.
        if (IsReadyToPost() && !PlayerPrefs.HasKey("HavePlayedOnce"))
        {
            message = "I have started playing Country Life on iOS/Android. Why don't you come and join us!";
            iconURL = @"http://www.countrylife.example/download/icon-256.jpg";
            PostToWall();
            PlayerPrefs.SetInt("HavePlayedOnce", 1);
        }
    }

    /// <summary>
    /// Opens the plugin's stream.publish dialog with the fixed link, name, picture and caption.
    /// Unlike the wall posts, it does not check IsReadyToPost or the network first.
    /// </summary>
    public static void ShowShare()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["link"] = LINK;
        data["name"] = LINKNAME;
        data["picture"] = @"http://www.countrylife.example/download/icon-256.jpg";
        data["caption"] = CAPTION;
        FacebookAndroid.showDialog("stream.publish", data);
    }

    /// <summary>
    /// Builds a feed dialog URL by plain concatenation and opens it with Application.OpenURL, so it
    /// needs no plugin session.
    /// </summary>
    public static void RedirectShare()
    {
        string REDIRECTURL = string.Empty;
        // name and caption are written already percent-escaped, because nothing below encodes the
        // query string.
        string name = "Country%20Life%20%7C%20Game%20on%20iOS%2FAndroid";
        string caption = "Get%20into%20Thai-style%20country%20love%20story!%20If%20you%20are%20impressed%20with%20the%20way%20Thai%20"
            + "people%20live%20in%20countryside%2C%20this%20is%20the%20first%20time%20you%20will%20really%20get%20involved.";
        REDIRECTURL = REDIRECTURL + "https://www.facebook.com/dialog/feed?";
        REDIRECTURL = REDIRECTURL + "app_id=" + APPID + "&";
        REDIRECTURL = REDIRECTURL + "link=" + LINK + "&";
        REDIRECTURL = REDIRECTURL + "picture=http://www.countrylife.example/download/icon-256.jpg&";
        REDIRECTURL = REDIRECTURL + "name=" + name + "&";
        REDIRECTURL = REDIRECTURL + "caption=" + caption + "&";
        REDIRECTURL = REDIRECTURL + "description=&";
        REDIRECTURL = REDIRECTURL + "redirect_uri=https://www.facebook.com";
        Application.OpenURL(REDIRECTURL);
    }

    /// <summary>
    /// Returns false when posting is not allowed or the file is missing, and true once the upload
    /// has been requested; the upload's result only reaches CompleteHandler's log.
    /// </summary>
    public static bool PostScreenshot()
    {
        if (!IsReadyToPost())
            return false;

        string filePath = Application.persistentDataPath + "/" + screenshot;
        if (!File.Exists(filePath))
        {
            Debug.LogError("there is no screenshot avaialable at path: " + filePath);
            return false;
        }
        byte[] imageData = File.ReadAllBytes(filePath);
        Facebook.instance.postImage(imageData, "This is my farm in Country Life for iOS/Android. Wanna have one? Download now!", CompleteHandler);
        return true;
    }

    // 1: corn [Master of Corn]
    // 2: long bean [Master of Long Bean]
    // 3: calabash [Master of Calabash]
    // 4: chilli [Master of Chilli]
    // 5: eggplant [Master of Eggplant]
    // 6: kale [Master of Kale]
    // 7: carrot [Master of Carrot]
    // 8: lettuce [Master of Lettuce]
    // 9: tomato [Master of Tomato]

    // 10: harvest [Master of Harvest]
    // 11: seller [Master of Seller]
    // 12: order [Master of Order]
    // 13: friendly [Friendly]
    // 14: richman [Rich Man]
    // 15: millionaire [Millionaire]
    // 16: goldenegg [Golden Egg Collector]
    // 17: couple [Lovely Couple]
    public static bool PostAchievement(int achievementID)
    {
        if (!IsReadyToPost())
            return false;

        string achievementName = null;
        string achievementImage = null;
        // The image key becomes part of the icon file name: for example, ID 16 sets the name
        // Golden Egg Collector and an icon named icon-goldenegg.jpg.
        switch (achievementID)
        {
            case 1: achievementName = "Master of Corn"; achievementImage = "corn"; break;
            case 2: achievementName = "Master of Long Bean"; achievementImage = "longbean"; break;
            case 3: achievementName = "Master of Calabash"; achievementImage = "calabash"; break;
            case 4: achievementName = "Master of Chilli"; achievementImage = "chilli"; break;
            case 5: achievementName = "Master of Eggplant"; achievementImage = "eggplant"; break;
            case 6: achievementName = "Master of Kale"; achievementImage = "kale"; break;
            case 7: achievementName = "Master of Carrot"; achievementImage = "carrot"; break;
            case 8: achievementName = "Master of Lettuce"; achievementImage = "lettuce"; break;
            case 9: achievementName = "Master of Tomato"; achievementImage = "tomato"; break;
            case 10: achievementName = "Master of Harvest"; achievementImage = "harvest"; break;
            case 11: achievementName = "Master of Seller"; achievementImage = "seller"; break;
            case 12: achievementName = "Master of Order"; achievementImage = "order"; break;
            case 13: achievementName = "Friendly"; achievementImage = "friendly"; break;
            case 14: achievementName = "Rich Man"; achievementImage = "richman"; break;
            case 15: achievementName = "Millionaire"; achievementImage = "millionaire"; break;
            case 16: achievementName = "Golden Egg Collector"; achievementImage = "goldenegg"; break;
            case 17: achievementName = "Lovely Couple"; achievementImage = "couple"; break;
        }
        message = "I have completed " + achievementName + " achievement. Come and see could you achieve this as well!";
        iconURL = @"http://www.countrylife.example/download/icon-" + achievementImage + ".jpg";
        PostToWall();
        return true;
    }
    #region Callback Function
    ///////////Connect/////////////
    private static void LoggedInSucceeded()
    {
        // Read login is only the first step. The login handlers are swapped for reauthorization
        // handlers before the publish request, so its reply has a listener, and callBackSucceeded
        // waits for reauthorizationSucceededEvent.
        Debug.Log("LoggedInSucceeded");
        FacebookManager.sessionOpenedEvent -= LoggedInSucceeded;
        FacebookManager.loginFailedEvent -= LoggedInFailed;
        FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
        FacebookAndroid.reauthorizeWithPublishPermissions(PUBLISH_PERMISSION, FacebookSessionDefaultAudience.Everyone);
    }

    //////Logged In Failed/////////////
    private static void LoggedInFailed(P31Error error)
    {
        Debug.Log("LoggedInFailed");
        FacebookManager.sessionOpenedEvent -= LoggedInSucceeded;
        FacebookManager.loginFailedEvent -= LoggedInFailed;
        // Relies on the callbacks stored by Connect; the error is passed as the only element of
        // the argument array.
        callBackFailed.Call(new object[] { error });
    }

    ///////////Reauthorization Succeeded/////////////
    private static void reauthorizationSucceededEvent()
    {
        Debug.Log("reauthorizationSucceededEvent");
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
        // LogInFB is set only after publish permission is granted, before the callback, whose
        // first post IsReadyToPost allows by this key. The day-14 bonus also depends on it.
        PlayerPrefs.SetInt("LogInFB", 1);
        callBackSucceeded.Call(new object[0]);
    }

    //////Reauthorization Failed/////////////
    private static void reauthorizationFailedEvent(P31Error error)
    {
        Debug.Log("reauthorizationFailedEvent");
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
        // A refused publish permission reports failure even though the read session is open, and
        // LogInFB is not set here.
        callBackFailed.Call(new object[] { error });
    }

    /////////// Get Me /////////////
    private static void GetMe()
    {
        // Starts the chain: the response goes to MeHandler, which on success starts the friends
        // request, and FriendsHandler then finishes the chain.
        Facebook.instance.graphRequest("me", HTTPVerb.GET, null, MeHandler);
    }
    private static void MeHandler(string error, object data)
    {
        // A failed "me" request skips the friends request and finishes with no friends.
        if (error != null)
        {
            FriendsHandler(error, null);
            return;
        }
        // The me response is treated as an already parsed dictionary, while FriendsHandler parses
        // its data from text with MiniJSON.
        Dictionary<string, object> me = data as Dictionary<string, object>;
        string name = me["name"] as string;
        string id = me["id"] as string;
        FacebookCL.me = new FacebookUser(null, name, id);
        GetFriends();
    }
    private static void GetFriends()
    {
        Facebook.instance.getFriends(FriendsHandler);
    }
    private static void FriendsHandler(string error, object data)
    {
        // The list is rebuilt from scratch on every response, so calling this again does not
        // create duplicates. A failed request leaves it empty.
        friends.Clear();
        if (error == null)
        {
            // Expects an object whose data entry is a list of objects, each with name and id; a
            // data list of two users yields two FacebookUser entries.
            IDictionary dict = MiniJSONDecode.Json.Deserialize(data.ToString()) as IDictionary;
            IList dataList = dict["data"] as IList;
            foreach (IDictionary userInfo in dataList)
            {
                string name = userInfo["name"] as string;
                string id = userInfo["id"] as string;
                friends.Add(new FacebookUser(null, name, id));
            }
        }
        // The callback runs before meAndFriendReady is set, so on the first fetch code inside the
        // callback still sees the flag as false.
        meAndFriendCallback.Call(new object[0]);
        meAndFriendReady = true;
    }

    /// <summary>
    /// Reads the shared message and iconURL fields, so callers must set both first.
    /// </summary>
    private static void PostToWall()
    {
        Facebook.instance.postMessageWithLinkAndLinkToImage(message, LINK, LINKNAME, iconURL, CAPTION, CompleteHandler);
    }

    /// <summary>
    /// Shared completion handler: failures go to the error log and results are written through
    /// ResultLogger, and no caller is told the outcome.
    /// </summary>
    private static void CompleteHandler(string error, object obj)
    {
        if (error != null)
            Debug.LogError(error);
        else
            ResultLogger.logObject(obj);
    }

    /// <summary>
    /// Sends its own fixed texts to me/feed as a Graph API POST and ignores the message and iconURL
    /// fields.
    /// </summary>
    private static void PostToWallWithGraph()
    {
        Dictionary<string, object> PostData = new Dictionary<string, object>();
        PostData["message"] = "I has started playing Country Life on iOS/Android. Why don't you come and join us!";
        PostData["link"] = "https://www.countrylife.example/facebook";
        PostData["name"] = "Country Life | Game on iOS/Android";
        PostData["picture"] = @"http://www.countrylife.example/download/icon-256.jpg";
        PostData["caption"] = "Get into Thai-style country love story! If you are impressed with the way Thai people live in countryside";
        Facebook.instance.graphRequest("me/feed", HTTPVerb.POST, PostData, CompleteHandler);
    }
    #endregion
    #region Common
    /// <summary>
    /// Both conditions must hold: the network must be reachable now, and LogInFB must have been
    /// stored by a successful publish reauthorization; this class never deletes that key.
    /// </summary>
    private static bool IsReadyToPost()
    {
        return (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.HasKey("LogInFB"));
    }
    #endregion
    public virtual void Main()
    {

    }
}
