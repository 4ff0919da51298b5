/*
 * Runs the shop panel, which offers gold for a rewarded video and eleven Google Play in-app
 * products. Show opens the panel and calls Init, which registers the SKUs, subscribes the static
 * billing handlers once and connects. When setup succeeds, product details are fetched, any
 * product still owned is consumed, and _isInited is set. Update then fills in prices and enables
 * the buy buttons once per Show. A purchase goes from Purchase to OnProductPurchased, which
 * consumes it, to OnProductConsumed, which grants the reward. The static handlers reach the live
 * panel only through FInstance, because they can fire when no panel exists.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

//----------------------------------------------------------------------
//! 商店UI
//----------------------------------------------------------------------
public class TShop_Plane : MonoBehaviour
{

    /// <summary>
    /// Placement id passed to Advertisement.Show for the gold-for-video offer on Buy_Button0.
    /// </summary>
    static readonly string UNITY3D_ADS_ID = "rewardedVideo";

    /// <summary>
    /// SKU strings registered with the billing client in Init. The same strings are matched in the
    /// switches of Update and OnProductConsumed, so a new product needs an entry in all three
    /// places.
    /// </summary>
    public const string ITEM1 = "item1"; // 商品1(広告削除)
    public const string ITEM2 = "item2"; // 商品2(10,000坊)
    public const string ITEM3 = "item3"; // 商品4(50,000坊)
    public const string ITEM4 = "item4"; // 商品4(好きなときにセーブ)
    public const string ITEM5 = "item5"; // 商品5(セット商品1)
    public const string ITEM6 = "item6"; // 商品3(30,000坊)
    public const string ITEM7 = "item7"; // 商品7(100,000坊)
    public const string ITEM8 = "item8"; // 商品8(経験値UPブースター)
    public const string ITEM9 = "item9"; // 商品9(エナジーブースト)
    public const string ITEM10 = "item10"; // 商品10(アーツブースト)
    public const string ITEM11 = "item11"; // 商品11(回復薬ブースト)

    //--------------

    Button Cancel_Button;

    /// <summary>
    /// Selectable item tiles. Update_Item_Item marks the chosen tile by making it non-interactable.
    /// </summary>
    Button Item_Image0;
    Button Item_Image1;
    Button Item_Image2;
    Button Item_Image3;
    Button Item_Image4;
    Button Item_Image5;
    Button Item_Image6;
    Button Item_Image7;
    Button Item_Image8;
    Button Item_Image9;
    Button Item_Image10;
    Button Item_Image11;

    Text Name_Text0;
    Text Name_Text1;
    Text Name_Text2;
    Text Name_Text3;
    Text Name_Text4;
    Text Name_Text5;
    Text Name_Text6;
    Text Name_Text7;
    Text Name_Text8;
    Text Name_Text9;
    Text Name_Text10;
    Text Name_Text11;

    /// <summary>
    /// Buy_Button0 starts the rewarded video. Buttons 1 to 11 start the in-app purchase of ITEM1 to
    /// ITEM11 with the same number.
    /// </summary>
    Button Buy_Button0;
    Button Buy_Button1;
    Button Buy_Button2;
    Button Buy_Button3;
    Button Buy_Button4;
    Button Buy_Button5;
    Button Buy_Button6;
    Button Buy_Button7;
    Button Buy_Button8;
    Button Buy_Button9;
    Button Buy_Button10;
    Button Buy_Button11;

    Text Buy_Text0;
    Text Buy_Text1;
    Text Buy_Text2;
    Text Buy_Text3;
    Text Buy_Text4;
    Text Buy_Text5;
    Text Buy_Text6;
    Text Buy_Text7;
    Text Buy_Text8;
    Text Buy_Text9;
    Text Buy_Text10;
    Text Buy_Text11;

    /// <summary>
    /// Shows the remaining experience-booster time in days, or is left empty when none is active.
    /// </summary>
    Text Exp_Booster_DateTime_Text;

    //------

    static bool ListnersAdded = false;
    /// <summary>
    /// Set only by OnRetrieveProductsFinised after product details arrive. Update reads it through
    /// isInited before touching the inventory.
    /// </summary>
    static bool _isInited = false;

    /// <summary>
    /// Both are used in Start to size the scroll content so that six rows fit at a quarter of the
    /// viewport height each.
    /// </summary>
    RectTransform Scroll_View_RectTransform;
    RectTransform Shop_Menu_Contect_RectTransform;

    //----------------------------------------------------------------------
    //! インスタンス取得
    //! @return このUI
    //----------------------------------------------------------------------
    static TShop_Plane FInstance = null;
    public static TShop_Plane Instance
    {
        get{
            return FInstance;
        }
    }

    //------
    public static bool isInited
    {
        get {
            return _isInited;
        }
    }

    //! Inapp課金処理更新フラグ
    bool FUpdate_Product = false;

    //----------------------------------------------------------------------
    //! Awakeイベント
    //----------------------------------------------------------------------
    void Awake()
    {
        // Publishes this panel before any listener is wired, so the static callbacks and other UI
        // can reach it.
        FInstance = this;

        // Each lookup passes true as the third argument for every child. The buttons and texts
        // found here are used by Start and later methods without null checks.
        Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
        // Closing the shop restores the control and status panels, fades the map, resumes map
        // music at 0.5 and hides this panel.
        Cancel_Button.onClick.AddListener(() => {
            TControl_Plane.Instance.Show();
            TStatus_Plane.Instance.Show();
            TMap_Contect.Instance.FaderOut();
            TMap_Manger.Instance.PlayBgm(0.5f);
            Hiden();
        });


        Item_Image0 = THelper.GetChild_Component<Button>(gameObject, "Item_Image0", true);
        Item_Image1 = THelper.GetChild_Component<Button>(gameObject, "Item_Image1", true);
        Item_Image2 = THelper.GetChild_Component<Button>(gameObject, "Item_Image2", true);
        Item_Image3 = THelper.GetChild_Component<Button>(gameObject, "Item_Image3", true);
        Item_Image4 = THelper.GetChild_Component<Button>(gameObject, "Item_Image4", true);
        Item_Image5 = THelper.GetChild_Component<Button>(gameObject, "Item_Image5", true);
        Item_Image6 = THelper.GetChild_Component<Button>(gameObject, "Item_Image6", true);
        Item_Image7 = THelper.GetChild_Component<Button>(gameObject, "Item_Image7", true);
        Item_Image8 = THelper.GetChild_Component<Button>(gameObject, "Item_Image8", true);
        Item_Image9 = THelper.GetChild_Component<Button>(gameObject, "Item_Image9", true);
        Item_Image10 = THelper.GetChild_Component<Button>(gameObject, "Item_Image10", true);
        Item_Image11 = THelper.GetChild_Component<Button>(gameObject, "Item_Image11", true);

        // Each tile passes its own fixed index. The lambdas capture constants, not a loop
        // variable, so each tile keeps its own number.
        Item_Image0.onClick.AddListener(() => {
            Update_Item_Item(0);
        });
        Item_Image1.onClick.AddListener(() => {
            Update_Item_Item(1);
        });
        Item_Image2.onClick.AddListener(() => {
            Update_Item_Item(2);
        });
        Item_Image3.onClick.AddListener(() => {
            Update_Item_Item(3);
        });
        Item_Image4.onClick.AddListener(() => {
            Update_Item_Item(4);
        });
        Item_Image5.onClick.AddListener(() => {
            Update_Item_Item(5);
        });
        Item_Image6.onClick.AddListener(() => {
            Update_Item_Item(6);
        });
        Item_Image7.onClick.AddListener(() => {
            Update_Item_Item(7);
        });
        Item_Image8.onClick.AddListener(() => {
            Update_Item_Item(8);
        });
        Item_Image9.onClick.AddListener(() => {
            Update_Item_Item(9);
        });
        Item_Image10.onClick.AddListener(() => {
            Update_Item_Item(10);
        });
        Item_Image11.onClick.AddListener(() => {
            Update_Item_Item(11);
        });


        Name_Text0 = THelper.GetChild_Component<Text>(gameObject, "Name_Text0", true);
        Name_Text1 = THelper.GetChild_Component<Text>(gameObject, "Name_Text1", true);
        Name_Text2 = THelper.GetChild_Component<Text>(gameObject, "Name_Text2", true);
        Name_Text3 = THelper.GetChild_Component<Text>(gameObject, "Name_Text3", true);
        Name_Text4 = THelper.GetChild_Component<Text>(gameObject, "Name_Text4", true);
        Name_Text5 = THelper.GetChild_Component<Text>(gameObject, "Name_Text5", true);
        Name_Text6 = THelper.GetChild_Component<Text>(gameObject, "Name_Text6", true);
        Name_Text7 = THelper.GetChild_Component<Text>(gameObject, "Name_Text7", true);
        Name_Text8 = THelper.GetChild_Component<Text>(gameObject, "Name_Text8", true);
        Name_Text9 = THelper.GetChild_Component<Text>(gameObject, "Name_Text9", true);
        Name_Text10 = THelper.GetChild_Component<Text>(gameObject, "Name_Text10", true);
        Name_Text11 = THelper.GetChild_Component<Text>(gameObject, "Name_Text11", true);



        Buy_Button0 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button0", true);
        // Disables the button at once to block repeated taps. Show sets it back to interactable
        // the next time the panel opens.
        Buy_Button0.onClick.AddListener(() => {
            Buy_Button0.interactable = false;
            // If an ad is ready, the reward is decided later by HandleShowResult. If not, a banner
            // is shown and 200 gold is granted through the toast callback instead.
            if (Advertisement.IsReady()) {
                var options = new ShowOptions {
                    resultCallback = HandleShowResult
                };
                Advertisement.Show(UNITY3D_ADS_ID, options);
            }
            else
            {
                THelper.ShowBanner(true);
                TMessage_Toast.Instance.Show(string.Format(TText_Datas.Instance.Get_Menu_Text(89), 200), () => {
                    TGameData.Instance.Gold += 200;
                    TStatus_Plane.Instance.Update_Gold();
                }, 5.0f);
            }
            // The panel is hidden in both cases, so the reward toast appears over the map rather
            // than over the shop.
            gameObject.SetActive(false);
        });

        Buy_Button1 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button1", true);
        Buy_Button1.onClick.AddListener(() => {
            // Only starts the purchase. The button stays disabled until the next Show and price
            // refresh, and the reward comes through OnProductPurchased and OnProductConsumed.
            Buy_Button1.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM1);
        });

        Buy_Button2 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button2", true);
        Buy_Button2.onClick.AddListener(() => {
            Buy_Button2.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM2);
        });
        Buy_Button3 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button3", true);
        Buy_Button3.onClick.AddListener(() => {
            Buy_Button3.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM3);
        });
        Buy_Button4 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button4", true);
        Buy_Button4.onClick.AddListener(() => {
            Buy_Button4.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM4);
        });
        Buy_Button5 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button5", true);
        Buy_Button5.onClick.AddListener(() => {
            Buy_Button5.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM5);
        });
        Buy_Button6 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button6", true);
        Buy_Button6.onClick.AddListener(() => {
            Buy_Button6.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM6);
        });
        Buy_Button7 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button7", true);
        Buy_Button7.onClick.AddListener(() => {
            Buy_Button7.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM7);
        });
        Buy_Button8 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button8", true);
        Buy_Button8.onClick.AddListener(() => {
            Buy_Button8.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM8);
        });
        Buy_Button9 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button9", true);
        Buy_Button9.onClick.AddListener(() => {
            Buy_Button9.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM9);
        });
        Buy_Button10 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button10", true);
        Buy_Button10.onClick.AddListener(() => {
            Buy_Button10.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM10);
        });
        Buy_Button11 = THelper.GetChild_Component<Button>(gameObject, "Buy_Button11", true);
        Buy_Button11.onClick.AddListener(() => {
            Buy_Button11.interactable = false;
            AndroidInAppPurchaseManager.Client.Purchase(ITEM11);
        });

        Exp_Booster_DateTime_Text = THelper.GetChild_Component<Text>(gameObject, "Exp_Booster_DateTime_Text", true);

        Buy_Text0 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text0", true);
        Buy_Text1 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text1", true);
        Buy_Text2 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text2", true);
        Buy_Text3 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text3", true);
        Buy_Text4 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text4", true);
        Buy_Text5 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text5", true);
        Buy_Text6 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text6", true);
        Buy_Text7 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text7", true);
        Buy_Text8 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text8", true);
        Buy_Text9 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text9", true);
        Buy_Text10 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text10", true);
        Buy_Text11 = THelper.GetChild_Component<Text>(gameObject, "Buy_Text11", true);


        // Looked up by name like the other children. Start reads their sizes, so they must exist
        // before the first frame.
        Scroll_View_RectTransform = THelper.GetChild_Component<RectTransform>(gameObject, "Scroll_View", true);
        Shop_Menu_Contect_RectTransform = THelper.GetChild_Component<RectTransform>(gameObject, "Shop_Menu_Contect", true);
    }

    //------
    public static void Init()
    {
        if (ListnersAdded) {
            return;
        }
        // Every SKU has to be registered before Connect. Product details and inventory later come
        // back only for registered SKUs, and Update's switch then has entries to match.
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM1);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM2);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM3);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM4);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM5);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM6);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM7);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM8);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM9);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM10);
        AndroidInAppPurchaseManager.Client.AddProduct(ITEM11);

        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        // OnBillingConnected removes itself after the first call, so this subscription fires once
        // per Init.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.Client.Connect();

        ListnersAdded = true;
    }

    //----------------------------------------------------------------------
    //! OnDestroyイベント
    //----------------------------------------------------------------------
    void OnDestroy()
    {
        FInstance = null;

        // Detaches the instance-independent static handlers so that no further billing events
        // reach them after the panel is destroyed.
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
    }

    /// <summary>
    /// Called by the ad system when the video ends. Only a fully watched video gives 500 gold. A
    /// skip or failure shows a message and grants nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
        case ShowResult.Finished:
            // The gold change and the status refresh are passed to the toast as its callback, so
            // the grant depends on that toast running its action.
            TMessage_Toast.Instance.Show(string.Format(TText_Datas.Instance.Get_Menu_Text(89), 500), () => {
                TGameData.Instance.Gold += 500;
                TStatus_Plane.Instance.Update_Gold();
            }, 5.0f);
            break;
        case ShowResult.Skipped:
            TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(90), null, 5.0f);
            break;
        case ShowResult.Failed:
            TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(91), null, 5.0f);
            break;
        }
    }

    //------------------------
    //! アイテム更新
    //! @id aItem index
    void Update_Item_Item(int _no)
    {
        Item_Image0.interactable = (_no != 0);
        Item_Image1.interactable = (_no != 1);
        Item_Image2.interactable = (_no != 2);
        Item_Image3.interactable = (_no != 3);
        Item_Image4.interactable = (_no != 4);
        Item_Image5.interactable = (_no != 5);
        Item_Image6.interactable = (_no != 6);
        Item_Image7.interactable = (_no != 7);
        Item_Image8.interactable = (_no != 8);
        Item_Image9.interactable = (_no != 9);
        Item_Image10.interactable = (_no != 10);
        Item_Image11.interactable = (_no != 11);
    }

    //----------------------------------------------------------------------
    //! Startイベント
    //----------------------------------------------------------------------
    void Start()
    {
        // Only the ad offer works before billing is ready. The paid buttons stay off until Update
        // has received their prices.
        Buy_Button0.interactable = true;
        Buy_Button1.interactable = false;
        Buy_Button2.interactable = false;
        Buy_Button3.interactable = false;
        Buy_Button4.interactable = false;
        Buy_Button5.interactable = false;
        Buy_Button6.interactable = false;
        Buy_Button7.interactable = false;
        Buy_Button8.interactable = false;
        Buy_Button9.interactable = false;
        Buy_Button10.interactable = false;
        Buy_Button11.interactable = false;

        // Entries 0, 2, 3, 6 and 7 format the same template with a gold amount. The others use
        // fixed texts.
        Name_Text0.text = string.Format(TText_Datas.Instance.Get_Menu_Text(84), 500);
        Name_Text1.text = TText_Datas.Instance.Get_Menu_Text(86);
        Name_Text2.text = string.Format(TText_Datas.Instance.Get_Menu_Text(84), 10000);
        Name_Text3.text = string.Format(TText_Datas.Instance.Get_Menu_Text(84), 50000);
        Name_Text4.text = TText_Datas.Instance.Get_Menu_Text(87);
        Name_Text5.text = TText_Datas.Instance.Get_Menu_Text(88);
        Name_Text6.text = string.Format(TText_Datas.Instance.Get_Menu_Text(84), 30000);
        Name_Text7.text = string.Format(TText_Datas.Instance.Get_Menu_Text(84), 100000);
        Name_Text8.text = TText_Datas.Instance.Get_Menu_Text(101);
        Name_Text9.text = TText_Datas.Instance.Get_Menu_Text(102);
        Name_Text10.text = TText_Datas.Instance.Get_Menu_Text(103);
        Name_Text11.text = TText_Datas.Instance.Get_Menu_Text(104);


        // Paid buttons show a placeholder text until Update replaces it with the store's localized
        // price.
        Buy_Text0.text = TText_Datas.Instance.Get_Menu_Text(85);
        Buy_Text1.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text2.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text3.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text4.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text5.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text6.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text7.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text8.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text9.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text10.text = TText_Datas.Instance.Get_Menu_Text(92);
        Buy_Text11.text = TText_Datas.Instance.Get_Menu_Text(92);

        // Each row is a quarter of the viewport plus 4 units, and the content is six rows tall.
        // For an 800-unit viewport that gives 204 per row and 1224 in total.
        float heit = Scroll_View_RectTransform.rect.height/4.0f + 4;
        Shop_Menu_Contect_RectTransform.sizeDelta = new Vector2(Shop_Menu_Contect_RectTransform.sizeDelta.x, heit*6.0f);

        Scrollbar vs = THelper.GetChild_Component<Scrollbar>(gameObject, "Scrollbar", true);
        // Sets the scrollbar to the end of its range marked by value 1 on every Start.
        vs.value = 1;
    }

    //----------------------------------------------------------------------
    //! Updateイベント
    //----------------------------------------------------------------------
    void Update()
    {
        // Runs once after each Show, and only after OnRetrieveProductsFinised has set _isInited.
        // Frames before that do nothing.
        if (!FUpdate_Product && isInited) {
            FUpdate_Product = true;

            // Only SKUs the store returned details for are visited. A product missing from the
            // inventory keeps its disabled button and placeholder text.
            List<GoogleProductTemplate> products = AndroidInAppPurchaseManager.Client.Inventory.Products;
            foreach(GoogleProductTemplate i in products) {
                switch(i.SKU) {
                    case ITEM1:
                        // The ad-removal product is offered only while the ad-removal flag is off.
                        // Item 4 follows the same rule with the save flag.
                        Buy_Button1.interactable = !THelper.Remove_AD_Flag;
                        Buy_Text1.text = i.LocalizedPrice;
                        break;
                    case ITEM2:
                        Buy_Button2.interactable = true;
                        Buy_Text2.text = i.LocalizedPrice;
                        break;
                    case ITEM3:
                        Buy_Button3.interactable = true;
                        Buy_Text3.text = i.LocalizedPrice;
                        break;
                    case ITEM4:
                        Buy_Button4.interactable = !THelper.AnyTime_Save_Flag;
                        Buy_Text4.text = i.LocalizedPrice;
                        break;
                    case ITEM5:
                        // The set item is blocked if either of its parts is already owned, which
                        // prevents buying one of the two flags twice.
                        Buy_Button5.interactable = !(THelper.Remove_AD_Flag || THelper.AnyTime_Save_Flag);
                        Buy_Text5.text = i.LocalizedPrice;
                        break;
                    case ITEM6:
                        Buy_Button6.interactable = true;
                        Buy_Text6.text = i.LocalizedPrice;
                        break;
                    case ITEM7:
                        Buy_Button7.interactable = true;
                        Buy_Text7.text = i.LocalizedPrice;
                        break;
                    case ITEM8:
                        Buy_Button8.interactable = true;
                        Buy_Text8.text = i.LocalizedPrice;
                        break;
                    case ITEM9:
                        Buy_Button9.interactable = true;
                        Buy_Text9.text = i.LocalizedPrice;
                        break;
                    case ITEM10:
                        Buy_Button10.interactable = true;
                        Buy_Text10.text = i.LocalizedPrice;
                        break;
                    case ITEM11:
                        Buy_Button11.interactable = true;
                        Buy_Text11.text = i.LocalizedPrice;
                        break;
                }
            }
        }
    }

    //------
    //! UIを表示する
    public void Show()
    {
        // Stretches the panel to fill its parent: anchors 0 to 1 with zero offsets.
        // SetAsLastSibling after activation draws it above its siblings.
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.anchorMax = new Vector3(1.0f, 1.0f);
        rectTransform.anchorMin = new Vector3(0f, 0f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        gameObject.SetActive(true);
        rectTransform.SetAsLastSibling();

        TMap_Contect.Instance.FaderIn();
        THelper.PlayMusic("bgm/loadgame", 0.5f, 0.5f, true);

        // Clearing the flag makes Update re-read prices and the owned flags for this opening.
        FUpdate_Product = false;

        Buy_Button0.interactable = true;

        // The booster value is divided by 86400, the number of seconds in a day. The format "#.#"
        // keeps one decimal. 129600 gives "1.5", and 43200 gives ".5" because the leading # drops
        // the zero.
        if(TGameData.Instance.Exp_Booster_Day == 0) {
            Exp_Booster_DateTime_Text.text = String.Empty;
        }
        else {
            Exp_Booster_DateTime_Text.text = String.Format(TText_Datas.Instance.Get_Menu_Text(109), (string.Format("{0:#.#}", TGameData.Instance.Exp_Booster_Day/86400.0)));
        }
        // Safe to call on every Show. Only the first call does any work, because of the
        // ListnersAdded guard.
        Init();
    }

    //! UIを消す
    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    //------
	static void OnProductPurchased(BillingResult result) 
    {
        if (result.IsSuccess) {
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        }else{
			AndroidMessage.Create("Product Purchase Failed", result.Response.ToString() + " " + result.Message);
		}
    }

    //! 商品消費報告
	static void OnProductConsumed(BillingResult result) {

        if (result.IsSuccess) {
            int gold = 0;
            switch(result.Purchase.SKU) {
            case ITEM1: // 広告削除
                // Each grant is the toast's callback. The flag is sent to the server through
                // Req_Set_GameFlag and also set locally, so the UI and later Update checks reflect
                // it at once.
                TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(93), () => {
                    TLoadGame_Client.Instance.Req_Set_GameFlag("Remove_AD_Flag", 1);
                    THelper.Remove_AD_Flag = true;
                    THelper.AdMob_Banner_Hiden();
                    TAD_Plane.Instance.Hiden();
                    TMap_Contect.Instance.Update_Size();
                }, 5.0f);
                break;
            case ITEM4: // セーブ許可
                TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(94), () => {
                    TLoadGame_Client.Instance.Req_Set_GameFlag("AnyTime_Save_Flag", 1);
                    THelper.AnyTime_Save_Flag = true;
                }, 5.0f);
                break;
            case ITEM5: // セット
                TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(95), () => {
                    TLoadGame_Client.Instance.Req_Set_GameFlag("Remove_AD_Flag", 1);
                    TLoadGame_Client.Instance.Req_Set_GameFlag("AnyTime_Save_Flag", 1);
                    THelper.AnyTime_Save_Flag = true;
                    THelper.Remove_AD_Flag = true;
                    TAD_Plane.Instance.Hiden();
                }, 5.0f);
                break;
            case ITEM8: // 経験値UP
                TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(105), () => {
                    TLoadGame_Client.Instance.Req_Set_GameFlag("Exp_Booster_DateTime", 1);
                    TGameData.Instance.Add_Exp_Booster_DateTime(7.0f);
                    // The panel may be gone by now. The day text is refreshed only if an instance
                    // exists, while the map indicator is switched on either way.
                    if (FInstance != null) {
                        FInstance.Exp_Booster_DateTime_Text.text = String.Format(TText_Datas.Instance.Get_Menu_Text(109), (string.Format("{0:#.#}", TGameData.Instance.Exp_Booster_Day/86400.0)));
                    }
                    TMap_Contect.Instance.Exp_Booster_Image.gameObject.SetActive(true);
                }, 5.0f);
                break;
            case ITEM9: // エナジーブースト
                TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(106), () => {
                    TGameData.Instance.Add_Item_CC(4, 20);
                }, 5.0f);
                break;
            case ITEM10: // アーツブースト
                TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(107), () => {
                    TGameData.Instance.Add_Arms_CC(2, 1);
                    TGameData.Instance.Add_Arms_CC(25, 1);
                    TGameData.Instance.Add_Item_CC(3, 10);
                    TGameData.Instance.Add_Item_CC(6, 30);
                }, 5.0f);
                break;
            case ITEM11: // 回復ブースト
                    TMessage_Toast.Instance.Show(TText_Datas.Instance.Get_Menu_Text(107), () => {
                        TGameData.Instance.Add_Item_CC(7, 10);
                        TGameData.Instance.Add_Item_CC(9, 5);
                    }, 5.0f);
                    break;

            // The gold SKUs only choose an amount here. A gold value of 0 means a non-gold
            // product, so no gold toast is shown for it.
            case ITEM2: // 1万円
                gold = 10000;
                break;
            case ITEM3: // 5万円
                gold = 50000;
                break;
            case ITEM6: // 3万円
                gold = 30000;
                break;
            case ITEM7: // 10万円
                gold = 100000;
                break;
            }

            if (gold > 0) {
                TMessage_Toast.Instance.Show(string.Format(TText_Datas.Instance.Get_Menu_Text(89), gold), () => {
                    // Gold is stored as an ObscuredInt, so it is converted to int, added to and
                    // converted back. 12,345 plus ITEM6's 30,000 gives 42,345. The server save is
                    // sent the added amount, not the new total.
                    TGameData.Instance.Gold = (ObscuredInt)((int)TGameData.Instance.Gold+gold);
                    TStatus_Plane.Instance.Update_Gold();
                    TLoadGame_Client.Instance.Req_Save_Gold(TGameData.Instance.Slot, gold);
                }, 5.0f);
            }

            // Hides the shop after any successful consume, including leftovers consumed at
            // startup, so the toast is seen over the map.
            if (FInstance != null) {
                FInstance.Hiden();
            }
        }else{
			AndroidMessage.Create("Product Cousume Failed", result.Response.ToString() + " " + result.Message);
		}
        // Logs every consume response, whether it succeeded or failed.
        Debug.Log ("Cousume Responce: " + result.Response.ToString() + " " + result.Message);
    }

	/// <summary>
	/// Removes itself first, so this runs once per Init. On success it chains to product retrieval
	/// through OnRetrieveProductsFinised. On failure _isInited is never set and the paid buttons
	/// stay disabled.
	/// </summary>
	static void OnBillingConnected( BillingResult result ) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
		}else{
			AndroidMessage.Create("Connection Responce Fault", result.Response.ToString() + " " + result.message);
		}
		Debug.Log ("Connection Responce: " + result.Response.ToString() + " " + result.Message);
    }

    /// <summary>
    /// Consumes any product the inventory still reports as purchased. Each consume then goes
    /// through OnProductConsumed and grants its reward. _isInited is set only on success, which is
    /// what lets Update fill in prices.
    /// </summary>
    static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.IsSuccess) {
            AndroidInventory iv = AndroidInAppPurchaseManager.Client.Inventory;
			List<GoogleProductTemplate> products = iv.Products;
			foreach(GoogleProductTemplate p in products) {
				if(iv.IsProductPurchased(p.SKU)) {
					AndroidInAppPurchaseManager.Client.Consume(p.SKU);
				}

			}
            _isInited = true;
		} else {
			AndroidMessage.Create("OnRetrieveProductsFinised Fault", result.Response.ToString() + " " + result.Message);
		}
    }
}
