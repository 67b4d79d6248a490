// GamePlay's shops, warehouse and bag: the art of their windows (each button's style names it on
// the printed screen), the titles that the windows load, the gift mail list that a bought gift
// queues, and the decorations on the farm that the tool shop sells.
using System;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Shops()
        {
            Type[] windows = { typeof(ShopMall), typeof(ShopItemMall), typeof(BuyingItem), typeof(ShopTools), typeof(BuyingTools), typeof(GiftShop),
                typeof(BuyingGift), typeof(PlayerWarehouse), typeof(SellingItem), typeof(PlayerBag), typeof(PlayerTools) };
            foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
                if (Array.IndexOf(windows, c.GetType()) >= 0) Styled(c);
            foreach (string title in new[] { "ShopSeedTitle", "ShopToolsTitle", "WarehouseTitle", "GiftShopTitle" })
            {
                var t = Get<GUITexture>(Asset(title, "Untagged", typeof(GUITexture)));
                t.transform.position = new Vector3(0.5f, 1, 0);
                t.pixelInset = new Rect(-150, -70, 300, 60);
                t.texture = new Texture2D(1, 1) { name = title };
                Resources.Register(title, t.gameObject);
            }
            GiftMail();
            // Shown by Decoration once bought; hidden until then.
            var decor = Get<Decoration>(Obj("Decoration", typeof(Decoration)));
            GameObject[] shown = Each(new[] { "Flower1", "Flower2", "HayStack", "Cart", "WindMill" }, (i, n) =>
            {
                var g = Obj(n, "Untagged", new Vector3(16, 1, 2 * i), typeof(Renderer));
                g.SetActive(false);
                return g;
            });
            decor.Flower1 = shown[0]; decor.Flower2 = shown[1]; decor.HayStack = shown[2]; decor.Cart = shown[3]; decor.WindMill = shown[4];
        }

        // The list that a bought gift is queued on, which the mailbox turns into letters.
        static void GiftMail()
        {
            var mailList = Asset("GiftMailList", "GiftMailList", typeof(GiftMailList));
            Get<BuyingGift>(GameObject.Find("GiftShop")).giftMailListPrefab = mailList;
            Get<MailBox>(GameObject.Find("MailBox")).giftMailListPrefab = mailList;
        }
    }
}
