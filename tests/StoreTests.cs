/*
 * Drives the store panel: which cards the six shelf slots offer, buying through the confirm box,
 * and the refusals. Owned sums a card's copies across library entries, and each test compares it,
 * the gold and the item's stock before and after a purchase. goods_id holds each slot's card id,
 * with -1 for a sold slot and 0 for a slot with nothing to offer, as the tests expect.
 */
using System.Linq;
using Xunit;

public class StoreTests
{
    const string Goods = "Canvas/UsualUp_UI/Goods/items(Clone)";

    static int Owned(int id) => Game.Rc.librarys.Where(c => c.cardid == id).Sum(c => c.num);

    [Fact]
    public void BuyingACardTakesItsPriceAndEmptiesItsSlot()
    {
        Game.Start();
        Game.ToMenu();
        Game.Pl.money = 1000;
        Game.Run("click Canvas/UsualMiddle_UI/Role", "wait 1.5", "click Canvas/UsualLeft_UI/Back", "wait 1.5");  // the panel has shown its figures once
        Game.Run("click Canvas/UsualMiddle_UI/Store", "wait 2");
        Steor steor = Game.Obj("Canvas/UsualUp_UI").GetComponent<Steor>();
        Assert.Equal(6, Game.Rc.Steor_cos.transform.childCount);
        Assert.DoesNotContain(0, steor.goods_id);
        // Slot 1 is bought first; its price is the item's itemmoney text parsed as a number.
        int id = steor.goods_id[1];
        UnityEngine.Transform slot4 = Game.Rc.Steor_cos.transform.GetChild(4);
        Items item = ItemInfo._instance.GetItemInfoById(id);
        Assert.Equal(id, Game.Obj(Goods + "[1]").GetComponent<CardShow>().cardid);
        float money = Game.Pl.money, price = int.Parse(item.itemmoney);
        int owned = Owned(id), stock = item.num;

        // A purchase shows the price, then takes it from the gold, adds one owned copy, takes one
        // from stock and marks the slot -1.
        Game.Run("click " + Goods + "[1]");
        Assert.Equal("购买该卡牌需要花费￥" + price, Game.Text("Canvas/Selectbox/Text"));
        Game.Run("click Canvas/Selectbox/Yes");
        Assert.Equal(money - price, Game.Pl.money);
        Assert.Equal(owned + 1, Owned(id));
        Assert.Equal(stock - 1, item.num);
        Assert.Equal(-1, steor.goods_id[1]);

        int[] before = steor.goods_id.ToArray();
        // Clicks address goods by their current index among siblings, so slot 4's position is
        // looked up again after the first sale.
        int slot4At = Game.Rc.Steor_cos.transform.Cast<UnityEngine.Transform>().ToList().IndexOf(slot4);
        Game.Run("click " + Goods + "[" + slot4At + "]", "click Canvas/Selectbox/Yes");  // the card of slot 4, in the same visit
        Assert.Equal(before.Select((g, i) => i == 4 ? -1 : g), steor.goods_id);
        // The role panel's gold text must match the gold left after both purchases.
        Game.Run("click Canvas/UsualUp_UI/Back", "wait 2", "click Canvas/UsualMiddle_UI/Role", "wait 1.5");
        Assert.Equal(Game.Pl.money.ToString(), Game.Text("Canvas/UsualLeft_UI/moneyplay_txt"));

        // Reopening the store keeps the same shelf, with slots 1 and 4 sold and hidden.
        Game.Run("click Canvas/UsualLeft_UI/Back", "wait 2", "click Canvas/UsualMiddle_UI/Store", "wait 1");
        Assert.Equal(before.Select((g, i) => i == 4 ? -1 : g), steor.goods_id);
        for (int i = 0; i < 6; i++)
            Assert.Equal(i != 1 && i != 4, Game.Rc.Steor_cos.transform.GetChild(i).gameObject.activeSelf);
    }

    [Fact]
    public void ShelfOffersNoMoreCopiesThanTheStock()
    {
        Game.Start();
        Game.ToMenu();
        // With a stock of 2 for item 2 and 0 for every other item, only two slots get a card and
        // the rest hold 0.
        foreach (Items item in ItemInfo._instance.IteminfoDict.Values) item.num = item.id == 2 ? 2 : 0;
        Game.Run("click Canvas/UsualMiddle_UI/Store", "wait 2");
        Assert.Equal(new[] { 2, 2, 0, 0, 0, 0 }, Game.Obj("Canvas/UsualUp_UI").GetComponent<Steor>().goods_id);
        Assert.Equal(2, Game.Rc.Steor_cos.transform.Cast<UnityEngine.Transform>().Count(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void ShortGoldIsRefusedAndCancelChangesNothing()
    {
        Game.Start();
        Game.ToMenu();
        Game.Run("click Canvas/UsualMiddle_UI/Store", "wait 2");
        Steor steor = Game.Obj("Canvas/UsualUp_UI").GetComponent<Steor>();
        int id = steor.goods_id[0];
        Items item = ItemInfo._instance.GetItemInfoById(id);
        // One gold short of the price: Yes plays the 失效 sound, shows a message and leaves gold,
        // library, stock and slot unchanged.
        Game.Pl.money = int.Parse(item.itemmoney) - 1;
        int owned = Owned(id), stock = item.num;

        string printed = Game.Run("click " + Goods, "click Canvas/Selectbox/Yes");
        Assert.Contains("sound: 失效", printed);
        Assert.Equal("金币不足", Game.Message);
        Assert.Equal(int.Parse(item.itemmoney) - 1, Game.Pl.money);
        Assert.Equal(owned, Owned(id));
        Assert.Equal(stock, item.num);
        Assert.Equal(id, steor.goods_id[0]);

        Game.Pl.money = 1000;
        // The message is closed first; then No hides the confirm box and keeps the gold, the
        // library and the slot as they were.
        Game.Run("click Canvas/Xinxi_UI/Close", "click " + Goods, "click Canvas/Selectbox/No");
        Assert.False(Game.Rc.Selectbox.activeSelf);
        Assert.Equal(1000, Game.Pl.money);
        Assert.Equal(owned, Owned(id));
        Assert.Equal(id, steor.goods_id[0]);
        Assert.True(Game.Obj(Goods).activeSelf);
    }
}
