/*
 * Drives one car row of the store. Start caches the row's child widgets by path and wires the coin
 * and video buttons. InitItem then fills the row from the saved player data and the config for
 * itemID. A locked car shows "???" and a black image with no button; an unlocked one shows its
 * stats, its price and exactly one buy button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ixreVel;

/// <summary>
/// 商店中汽车购买栏的成员脚本
/// </summary>
public class StoreItemsCol : MonoBehaviour
{
    /// <summary>
    /// 当前栏中应该发售的汽车ID
    /// </summary>
    public int itemID;

    /// <summary>
    /// 当前栏中的物品图片
    /// </summary>
    private Image plantImg;

    /// <summary>
    /// 该栏中的汽车名字
    /// </summary>
    private Text txtName;

    /// <summary>
    /// 该栏中的汽车攻击频率
    /// </summary>
    private Text intervalTxt;

    /// <summary>
    /// 该栏中的汽车攻击力
    /// </summary>
    private Text attackTxt;

    /// <summary>
    /// 该栏中的汽车售价
    /// </summary>
    private Text txtPrice;

    /// <summary>
    /// 等级框中的文本内容
    /// </summary>
    private Text txtLv;

    /// <summary>
    /// 金币购买按钮
    /// </summary>
    private Button btnGetByCoin;

    /// <summary>
    /// 看视频购买按钮
    /// </summary>
    private Button btnGetByAd;

    /// <summary>
    /// 存储游戏数据的本地存储成员类模型
    /// </summary>
    private GameData data;

    /// <summary>
    /// 当前栏中获得钻石类型货币数量
    /// </summary>
    private ulong price;

    /// <summary>
    /// 初始化当前成员栏
    /// </summary>
    public void InitItem()
    {
        // Uses the fields that Start fills, so it must run after Start.
        __InitItem();
    }

    private void Start()
    {
        data = DataManager.Instance.data;
        // Child paths are fixed; a renamed or missing child makes Find return null and
        // GetComponent throw.
        plantImg = transform.Find("Img/img").GetComponent<Image>();
        txtName = transform.Find("txtName").GetComponent<Text>();
        intervalTxt = transform.Find("intervalTxt").GetComponent<Text>();
        attackTxt = transform.Find("attackTxt").GetComponent<Text>();
        txtPrice = transform.Find("btnBuy/byCoins/txtCount").GetComponent<Text>();
        txtLv = transform.Find("Img/Lv/LvTxt").GetComponent<Text>();

        btnGetByCoin = transform.Find("btnBuy/byCoins").GetComponent<Button>();
        btnGetByAd = transform.Find("btnBuy/byAds").GetComponent<Button>();


        // Listeners are added only here, so repeated InitItem calls do not stack handlers.
        btnGetByCoin.onClick.AddListener(__BuyCarByCoin);
        btnGetByAd.onClick.AddListener(__BuyCarByAds);

    }

    private void __InitItem()
    {
        // itemID is 1-based: item 3 loads sprite index 2 and reads currentPriceList[2].
        plantImg.sprite = ResManager.Instance.LoadPlantSprits(itemID - 1);
        txtLv.text = itemID.ToString();
        //如果玩家最高等级解锁了该汽车
        if (data.currentPlayerLV >= BinDataReader.Instance.GetPlantConfigData(itemID).StoreUnlockID)
        {
            plantImg.color = Color.white;
            txtName.text = BinDataReader.Instance.GetPlantConfigData(itemID).Name;
            intervalTxt.text = BinDataReader.Instance.GetPlantConfigData(itemID).AttackInterval + "s";
            attackTxt.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetPlantConfigData(itemID).AttackValue);

            // A stored price of 0 falls back to the config's BasicCoins; any other value is shown
            // as stored.
            if (Convert.ToUInt64(data.currentPriceList[itemID - 1]) == 0)
            {
                txtPrice.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetPlantConfigData(itemID).BasicCoins);
            }
            else
            {
                txtPrice.text = NumberCol.Instance.NumberFormat(Convert.ToUInt64(data.currentPriceList[itemID - 1]));
            }

            // Video purchase needs the car's StoreUnlockID to equal the player level, and that
            // level must be above 4. Level 5 with unlock 5 shows the ad button, while level 6 or
            // level 4 with unlock 4 shows coins.
            if (data.currentPlayerLV == BinDataReader.Instance.GetPlantConfigData(itemID).StoreUnlockID && data.currentPlayerLV > 4)
            {
                if (btnGetByCoin.gameObject.activeSelf)
                {
                    btnGetByCoin.gameObject.SetActive(false);
                }
                if (!btnGetByAd.gameObject.activeSelf)
                {
                    btnGetByAd.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!btnGetByCoin.gameObject.activeSelf)
                {
                    btnGetByCoin.gameObject.SetActive(true);
                }
                if (btnGetByAd.gameObject.activeSelf)
                {
                    btnGetByAd.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Locked rows hide both buttons, so no purchase can start from them.
            txtName.text = "???";
            plantImg.color = Color.black;
            intervalTxt.text = "???";
            attackTxt.text = "???";
            txtPrice.text = "???";
            if (btnGetByCoin.gameObject.activeSelf)
            {
                btnGetByCoin.gameObject.SetActive(false);
            }
            if (btnGetByAd.gameObject.activeSelf)
            {
                btnGetByAd.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 通过金币购买对应汽车
    /// </summary>
    private void __BuyCarByCoin()
    {
        // PanelMain.__BtnBuy performs the purchase. The price is then read back, and InitItem
        // rewrites that text, falling back to BasicCoins if the entry is 0.
        UIManager.Instance.GetPanel<PanelMain>().__BtnBuy(itemID);
        txtPrice.text = NumberCol.Instance.NumberFormat(Convert.ToUInt64(data.currentPriceList[itemID - 1]));
        InitItem();
    }

    /// <summary>
    /// 通过观看视频获得汽车
    /// </summary>
    private void __BuyCarByAds()
    {
        // The first callback reports whether an ad could open and shows a toast if none is
        // available. The second reports whether the reward was earned.
        lygame.LyAds.openAd(Const.Instance.AdList[2], isSuccess =>
        {
            if (!isSuccess)
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
            }

        }, (isRewarded =>
        {
            // 广告播放完毕回调
            if (isRewarded)
            {
                // Only a rewarded view records the video, grants the car through UIManager.GetCar
                // and refreshes the row.
                HB_DataManager.Instance.UpdateVedioData();
                UIManager.Instance.GetCar(itemID);
                InitItem();
            }


        }));
    }
}
