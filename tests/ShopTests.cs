/*
 * Checks the shop levels. MoneyManager lays out notes adding up to a random bill, accepts each
 * only on the slot of its own value and pays when the last lands; Drop feeds it through OnDrag and
 * HitTest. Shop builds an inactive PurchaseManager, so each test sets CommonManager.isPaid and
 * PlayerPrefs before enabling it. isPaid decides whether the level opens with shopping or with the
 * bill.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static GameObject Ui(string name, float x = 0f, float y = 0f) { return SceneKit.Ui(name, null, x, y); }

    static void Drop(MoneyManager m, GameObject piece, GameObject at)
    {
        SceneKit.PointAt(at);
        m.OnDrag(piece);
        m.HitTest(piece);
    }

    [Fact]
    public void PiecesAddUpToTheBillSnapOnlyIntoTheirOwnSlotAndTheLastOnePays()
    {
        SceneKit.New();
        CommonManager.isPaid = false;
        MoneyManager m = SceneKit.Script<MoneyManager>();
        m.myCamera = Camera.main;
        m.settingsMngr = SceneKit.Settings;
        m.rsVals = new[] { 1, 2, 5, 10, 20, 50 };
        // Slot i takes rsVals[i], 100 units apart at y = -300; e.g. the 20 slot is moneyies[4] at
        // (400, -300).
        m.moneyies = Enumerable.Range(0, 6).Select(i => Ui("slot" + i, i * 100f, -300f)).ToArray();
        m.moeneySprs = m.rsVals.Select(v => SceneKit.Blank(name: "rs" + v)).ToArray();
        m.moneyObj = Ui("note");
        m.moneyObj.AddComponent<ObjManager>();
        m.moneyObj.SetActive(false);
        m.parentObj = Ui("wallet", 0f, 200f).transform;
        m.partcle = SceneKit.Particle();
        m.nextBtn = Ui("next");
        m.nextBtn.SetActive(false);
        m.gameObject.SetActive(true);
        EngineHost.Run(0.04f);

        GameObject[] pieces = Enumerable.Range(0, m.parentObj.childCount).Select(i => m.parentObj.GetChild(i).gameObject).ToArray();
        // Each piece's name is its value; the values sum to 50 to 99, come largest first and show
        // their own sprite.
        int[] vals = pieces.Select(p => int.Parse(p.name)).ToArray();
        Assert.InRange(vals.Sum(), 50, 99);
        Assert.Equal(vals.OrderByDescending(v => v), vals);
        Assert.All(pieces, p => Assert.Equal("rs" + p.name, p.GetComponent<Image>().sprite.name));

        Vector3 start = pieces[0].transform.position;
        // The largest piece dropped on slot 0 (value 1) jumps back to its start and stays
        // draggable.
        Drop(m, pieces[0], m.moneyies[0]);
        Assert.Equal(start, pieces[0].transform.position);
        Assert.True(SceneKit.Draggable(pieces[0]));

        foreach (GameObject p in pieces)
        {
            Assert.False(CommonManager.isPaid);
            // Each piece goes to the slot of its own value, snaps onto it and stops taking
            // raycasts and input; isPaid turns true only with the last.
            GameObject slot = m.moneyies[System.Array.IndexOf(m.rsVals, int.Parse(p.name))];
            Drop(m, p, slot);
            Assert.Equal(slot.transform.position, p.transform.position);
            Assert.False(SceneKit.Draggable(p) || p.GetComponent<CanvasGroup>().interactable);
        }
        Assert.True(m.nextBtn.activeSelf);
        Assert.True(CommonManager.isPaid);
        Assert.Equal("finish", SceneKit.LastSound);
        // Particles add 30 per piece, e.g. 6 pieces give 180.
        Assert.Equal(30 * pieces.Length, m.partcle.particleCount);
    }

    static PurchaseManager Shop(bool paid)
    {
        SceneKit.New();
        CommonManager.isPaid = paid;
        PurchaseManager s = SceneKit.Script<PurchaseManager>();
        s.isBgMove = false;
        s.NoOfItemsToBuy = 2;
        // Prices come out in 5 to 9, so maxPrice 10 is never reached.
        s.minPrice = 5;
        s.maxPrice = 10;
        s.PurchaseItemsGroup = Ui("shelf", 0f, 100f);
        for (int i = 0; i < 3; i++) { SceneKit.Ui("item", s.PurchaseItemsGroup, i * 20f, 100f).GetComponent<Image>().sprite = SceneKit.Blank(name: "item" + i); }
        s.priceTagPrefab = Ui("tag");
        new GameObject("price", typeof(RectTransform), typeof(Text)).transform.SetParent(s.priceTagPrefab.transform);
        s.priceTagPrefab.SetActive(false);
        s.basket = Ui("basket");
        s.Girl = Ui("girl");
        s.charStartPos = Ui("charStart", -50f);
        s.charMidPos = Ui("charMid", 30f, -20f);
        s.charEndPos = Ui("charEnd", 90f);
        s.dreamPopup = Ui("dream");
        s.dreamItem = Ui("dreamItem");
        s.Trolley = Ui("trolley", -40f, -40f);
        s.trolleyParent = Ui("inTrolley", -40f, -40f);
        s.StarParticle = SceneKit.Particle();
        s.machine = Ui("machine");
        s.machine.EnableDrag(false);
        s.arrow1 = Ui("arrow");
        s.arrow1.SetActive(false);
        s.printer = Ui("printer");
        s.printer.SetActive(false);
        s.printer.EnableDrag(false);
        s.hand = Ui("hand");
        s.hand.SetActive(false);
        s.nextBtn = Ui("next");
        s.nextBtn.SetActive(false);
        return s;
    }

    /// <summary>
    /// The item's first child is its tag, whose first child holds the price text such as '$7'.
    /// </summary>
    static string Tag(GameObject item) { return item.transform.GetChild(0).GetChild(0).GetComponent<Text>().text; }

    [Fact]
    public void OnlyTheAskedItemGoesIntoTheTrolleyWithItsPriceAndTheLastOneUnlocksTheMachine()
    {
        PurchaseManager s = Shop(false);
        int finished = 0;
        s.onFinishedPurchase = new UnityEvent();
        s.onFinishedPurchase.AddListener(() => finished++);
        s.gameObject.SetActive(true);
        EngineHost.Frame();
        GameObject[] items = s.purchaseItems.ToArray();
        for (int i = 0; i < 3; i++)
        {
            // Each shelf item i gets a price saved as 'DressPrice' + i and shown as '$' plus it.
            int price = PlayerPrefs.GetInt("DressPrice" + i);
            Assert.InRange(price, 5, 9);
            Assert.Equal("$" + price, Tag(items[i]));
        }
        Assert.All(items, i => Assert.True(SceneKit.Draggable(i)));
        EngineHost.Run(2f);
        Assert.Equal(s.Girl.transform.position, s.charMidPos.transform.position);

        int expected = 0;
        for (int n = 0; n < 2; n++)
        {
            int ask = s.curAskItem;
            Assert.Equal("item" + ask, s.dreamItem.GetComponent<Image>().sprite.name);
            // A shelf item other than the asked one, dropped first, goes back to its parent,
            // sibling index and position.
            GameObject wrong = items.First(i => i.activeSelf && i != items[ask]);
            int slot = wrong.transform.GetSiblingIndex();
            Vector3 at = wrong.transform.position;
            foreach (GameObject item in new[] { wrong, items[ask] })
            {
                s.beginDragItems(item);
                SceneKit.PointAt(s.Trolley);
                s.onDragItems();
                s.EndDragItems();
            }
            Assert.Same(s.PurchaseItemsGroup.transform, wrong.transform.parent);
            Assert.Equal(slot, wrong.transform.GetSiblingIndex());
            Assert.Equal(at, wrong.transform.position);
            Assert.False(items[ask].activeSelf);
            Assert.Equal("item" + ask, s.trolleyParent.transform.GetChild(n).GetComponent<Image>().sprite.name);
            // TotalPrice sums the tag prices of the items bought, e.g. $6 then $9 give 15.
            expected += int.Parse(Tag(items[ask]).Substring(1));
            Assert.Equal(expected, s.TotalPrice);
            Assert.Equal("reveal", SceneKit.LastSound);
            EngineHost.Run(1f);
            // 1 s later the girl asks for a new item after the first purchase, not after the
            // second.
            Assert.Equal(n == 0, ask != s.curAskItem);
        }
        Assert.Equal(2, s.trolleyParent.transform.childCount);
        // The second purchase fires onFinishedPurchase once, unlocks the machine with its arrow
        // and locks every shelf item.
        Assert.Equal(1, finished);
        Assert.True(SceneKit.Draggable(s.machine));
        Assert.True(s.arrow1.activeSelf);
        Assert.All(items, i => Assert.False(SceneKit.Draggable(i)));
    }

    [Fact]
    public void AfterPayingTheStoredPricesStayAndTheBillHandedToTheGirlEndsTheLevel()
    {
        PurchaseManager s = Shop(true);
        // A price already saved is kept: item 1 shows '$7'.
        PlayerPrefs.SetInt("DressPrice1", 7);
        s.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal("$7", Tag(s.purchaseItems[1]));
        // With isPaid set the level opens at the bill: no basket, items locked, girl at charMid,
        // printer shown but locked for 1 s, then the hand hint.
        Assert.False(s.basket.activeSelf);
        Assert.False(SceneKit.Draggable(s.purchaseItems[0]));
        Assert.Equal(s.charMidPos.transform.position, s.Girl.transform.position);
        Assert.True(s.printer.activeSelf);
        Assert.False(SceneKit.Draggable(s.printer));
        EngineHost.Run(1f);
        Assert.True(SceneKit.Draggable(s.printer));
        Assert.True(s.hand.activeSelf);

        Vector3 start = s.printer.transform.position;
        s.beginDragBill();
        Assert.False(s.hand.activeSelf);
        // A bill dropped at charEnd, away from the girl, returns to its start and keeps the
        // printer shown.
        SceneKit.PointAt(s.charEndPos);
        s.onDragBill();
        s.dropBill();
        Assert.Equal(start, s.printer.transform.position);
        Assert.True(s.printer.activeSelf);
        Assert.False(s.nextBtn.activeSelf);

        s.beginDragBill();
        // Dropped on the girl, the bill hides the printer, shows next, plays 'finish' then
        // 'reveal', and the girl walks to charEnd within 3.1 s.
        SceneKit.PointAt(s.Girl);
        s.onDragBill();
        s.dropBill();
        Assert.False(s.printer.activeSelf);
        Assert.True(s.nextBtn.activeSelf);
        Assert.Equal(new[] { "finish", "reveal" }, SceneKit.Settings.effectSource.oneShots.TakeLast(2).Select(c => c.name));
        EngineHost.Run(3.1f);
        Assert.Equal(s.charEndPos.transform.position, s.Girl.transform.position);
    }
}
