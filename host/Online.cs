// The online parts: the friend's farm scene, and blank art for the buttons of the in-game menu
// and the friend list, so that the screen tells them apart.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The visit: the GamePlay scene, whose scripts, while DataManager.IsViewFriend is set, build
        // the farm and the tool shop from the friend's profile that DataManagerInter downloaded;
        // without the warps, so that the way out is the way home.
        static void FriendGamePlay()
        {
            GamePlay();
            foreach (WarpPoint warp in Object.FindObjectsOfType(typeof(WarpPoint))) Object.DestroyImmediate(warp.gameObject);
        }

        static void Online()
        {
            Styled<ControlPanel>(GameObject.Find("Player"));
            Styled<FriendListGUI>(GameObject.Find("FriendList"));
        }
    }
}
