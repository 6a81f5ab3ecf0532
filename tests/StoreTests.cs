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
        Game.Run("click Canvas/UsualMiddle_UI/Store", "wait 2");
        Steor steor = Game.Obj("Canvas/UsualUp_UI").GetComponent<Steor>();
        Assert.Equal(6, Game.Rc.Steor_cos.transform.childCount);
        Assert.DoesNotContain(0, steor.goods_id);
        int id = steor.goods_id[1];
        Items item = ItemInfo._instance.GetItemInfoById(id);
        Assert.Equal(id, Game.Obj(Goods + "[1]").GetComponent<CardShow>().cardid);
        float money = Game.Pl.money, price = int.Parse(item.itemmoney);
        int owned = Owned(id), stock = item.num;

        Game.Run("click " + Goods + "[1]");
        Assert.Equal("购买该卡牌需要花费￥" + price, Game.Text("Canvas/Selectbox/Text"));
        Game.Run("click Canvas/Selectbox/Yes");
        Assert.Equal(money - price, Game.Pl.money);
        Assert.Equal(owned + 1, Owned(id));
        Assert.Equal(stock - 1, item.num);
        Assert.Equal(-1, steor.goods_id[1]);

        Game.Run("click Canvas/UsualUp_UI/Back", "wait 2", "click Canvas/UsualMiddle_UI/Store", "wait 1");
        Assert.Equal(-1, steor.goods_id[1]);
        Assert.False(Game.Rc.Steor_cos.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Game.Rc.Steor_cos.transform.GetChild(0).gameObject.activeSelf);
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
        Game.Run("click Canvas/Xinxi_UI/Close", "click " + Goods, "click Canvas/Selectbox/No");
        Assert.False(Game.Rc.Selectbox.activeSelf);
        Assert.Equal(1000, Game.Pl.money);
        Assert.Equal(owned, Owned(id));
        Assert.Equal(id, steor.goods_id[0]);
        Assert.True(Game.Obj(Goods).activeSelf);
    }
}
