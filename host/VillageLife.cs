// Village life in GamePlay: blank art for the buttons of the factory, the cooperative, the mailbox
// and the dialog box, so that the screen tells them apart.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void VillageLife()
        {
            Styled<Factory>(GameObject.Find("Factory"));
            Styled<Cooperative>(GameObject.Find("Cooperative"));
            Styled<MailBox>(GameObject.Find("MailBox"));
            Styled<DialogBox>(GameObject.Find("DialogBox"));
        }
    }
}
