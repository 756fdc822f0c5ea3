/*
 * Runs the main game screen. _OnInit first looks up its buttons, texts and images by path under
 * the panel root and caches the shared game data and red-envelope data. It then starts several
 * self-rescheduling delayed calls: the red-envelope cooldown, the boss countdown, red-dot polling,
 * a free plant spawn and an item-51 drop. It also registers __Update with MainManager so the
 * counters are redrawn from GameCtrl and the saved data. _AddEvent wires buttons to handlers; most
 * of them play sound 0 and show another panel, while the buy button goes through __BtnBuy.
 * _RemoveAtAll unregisters __Update and cancels the boss, red-dot, free-spawn and drop calls
 * through their saved handles.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using lygame;

namespace ixreVel
{
    public class PanelMain : BasePanel
    {

        private Button LvBtn, HBBtn, SetBtn, AiHeChengBtn, DoubleFireBtn, BossBtn, UpBtn;
        private Text lvTxt, moneyTxt, coinTxt, doubleTimeTxt, aiTimeTxt;
        private GameObject imgBossQuan;
        public GameObject imgBossCome, imgPass, imgFail;
        private Text txtBossTime, GuanLvTxt, buyLvTxt;
        private Button SignBtn, StoreBtn, TaskBtn, BoxBtn, BuyBtn, addCoinBtn, btnWithdraw;
        private Image buyPlantImg;
        private Text buyPriceTxt;
        private Image SellImg, imgSld; private Text txtSld;
        private Text txtHBTime;
        private Image hongBaoMask;
        /// <summary>
        /// Seconds left on the red-envelope cooldown. RedPackJiShi sets it to 30 and JiShi counts
        /// it down once per second.
        /// </summary>
        private int jiShiTime;
        private GameObject m_light;

        //缓存数据 
        private GameData gameData;
        /// <summary>
        /// Red-envelope data from HB_DataManager, cached in _OnInit. It supplies TotleRedMoney, the
        /// sign date, box counts and task progress read by __Update and _UpdateRedDotTip.
        /// </summary>
        private HB_JsonData data;

        //记录点击第几个按钮
        private int butIndex;

        public void RefreshLevel()
        {
            // __RefreshLevel has an empty body, so this call has no effect.
            __RefreshLevel();
        }

        /// <summary>
        /// 判断当前包里是否有空位
        /// </summary>
        public int isHavePlace()
        {
            // Scans from slot 0 and returns the first slot holding 0, meaning empty, or -1 when no
            // slot is empty. For example, packList {3,0,0} returns 1. Every placement path below
            // uses this result as the target slot.
            int index = -1;
            for (int i = 0; i < gameData.packList.Count; i++)
            {
                if (gameData.packList[i] == 0)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }


        public void SellImgCtrl(bool isEnter)
        {
            // Sets the shared GameCtrl.isSell flag together with the icon scale. The sell icon
            // grows to 1.2 while isEnter is true and returns to 1 otherwise.
            if (isEnter)
            {
                GameCtrl.Instance.isSell = true;
                SellImg.transform.localScale = Vector3.one * 1.2f;
            }
            else
            {
                GameCtrl.Instance.isSell = false;
                SellImg.transform.localScale = Vector3.one;
            }
        }

        public void SellAndBuyBtnCtrl(bool isDown, int Selllv = 0)
        {
            // Exactly one of the buy button and the sell image is visible: the sell image while
            // isDown is true, the buy button otherwise.
            if (isDown)
            {
                BuyBtn.gameObject.SetActive(false);
                SellImg.gameObject.SetActive(true);
            }
            else
            {
                BuyBtn.gameObject.SetActive(true);
                SellImg.gameObject.SetActive(false);
            }
        }

        public void BoomImgDown()
        {
            // Forwards to the MainPenelEventTriggerCtrl on the child object named "Panel".
            m_myTran.Find("Panel").GetComponent<MainPenelEventTriggerCtrl>().BoomImgDown();
        }

        public void BtnBuyBall(int lv)
        {
            __BtnBuy(lv);
        }

        /// <summary>
        /// Seconds left on the boss countdown, driven by __bossJiShi.
        /// </summary>
        private int bossTime;
        /// <summary>
        /// Handles returned by ToolsManager.DelayCall. Keeping them lets BossJiShi, BreakBossJiShi
        /// and _RemoveAtAll cancel the pending call of each loop.
        /// </summary>
        strDelay bossDelay;
        private strDelay strDe;
        private strDelay mianFeiDelay;
        private strDelay diaoHBDelay;

        public void BreakBossJiShi()
        {
            // Hides the boss ring, locks the button and cancels any pending countdown step. Unlike
            // BossJiShi, it does not start a new countdown.
            imgBossQuan.SetActive(false);
            BossBtn.interactable = false;
            txtBossTime.text = "";
            if (bossDelay != null)
            {
                ToolsManager.Instance.RemoveAllDelay(bossDelay);
            }
        }

        private void DiaoHB()
        {
            // Item 51 is dropped only when the pack has an empty slot and holds no 51 yet. This
            // path therefore never adds a second 51 while one is present.
            int index1 = isHavePlace();
            int hbCount = 0;
            for (int i = 0; i < gameData.packList.Count; i++)
            {
                if (gameData.packList[i] == 51)
                {
                    hbCount++;
                }
            }
            if (index1 >= 0 && hbCount < 1)
            {
                GameCtrl.Instance.GetPlant(51, index1);
            }
            // Reschedules itself every 30 seconds whether or not a drop happened; _RemoveAtAll
            // cancels this loop.
            diaoHBDelay = ToolsManager.Instance.DelayCall(30, DiaoHB);
        }

        //调起离线页面
        public void OpenLiXianPanel()
        {
            UIManager.Instance.ShowPanel<PanelOutLine>(panelLevel.Window);
        }

        /// <summary>
        /// 加载boss
        /// </summary>
        private void __LoadBoss()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            // Does nothing while GameCtrl is not playing. Otherwise the ring is hidden and the
            // button locked, so the boss can't be requested again until a new BossJiShi countdown
            // reaches zero.
            if (GameCtrl.Instance.IsPlaying)
            {
                imgBossQuan.SetActive(false);
                BossBtn.interactable = false;
                GameCtrl.Instance.LoadBossBtn();
            }

        }

        /// <summary>
        /// 打开添加金币页面
        /// </summary>
        private void __OpenAddCoin()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelGetCoin>(panelLevel.Window);
        }

        /// <summary>
        /// 设置界面
        /// </summary>
        private void __OpenSetPanel()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelSetting>(panelLevel.Window);
        }

        /// <summary>
        /// 红包按钮点击事件
        /// </summary>
        private void __HongBaoBtn()
        {
            // Records daily task 5 and opens the red-envelope panel. It then credits the triple
            // amount through UIManager.GetMoney and starts the 30-second cooldown at once, so the
            // button locks on the same click.
            HB_DataManager.Instance.UpdateDailyTaskData(5);
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            float amount = HB_DataManager.Instance.GetTripleAmount();
            UIManager.Instance.GetMoney(amount, true);
            RedPackJiShi();

        }
        private void RedPackJiShi()
        {
            // Resets the cooldown to 30 with a full mask, locks the button and hides the glow. The
            // first JiShi tick runs one second later.
            jiShiTime = 30;
            hongBaoMask.fillAmount = 1;
            HBBtn.interactable = false;
            if (m_light.activeSelf)
            {
                m_light.SetActive(false);
            }

            ToolsManager.Instance.DelayCall(1, JiShi);
        }

        private void JiShi()
        {
            // The mask shows the remaining share before the decrement. At 15 seconds left it is
            // 0.5. Traced: the text reads 30 at one second and 1 at 30 seconds. At 31 seconds
            // jiShiTime is 0, so the mask is empty, the button unlocks and the glow returns.
            hongBaoMask.fillAmount = jiShiTime / 30f;
            if (jiShiTime > 0)
            {
                txtHBTime.text = NumberCol.Instance.FenMiao(jiShiTime);
                jiShiTime--;
                HBBtn.interactable = false;
                ToolsManager.Instance.DelayCall(1, JiShi);
            }
            else
            {
                txtHBTime.text = "可领取";
                HBBtn.interactable = true;
                if (!m_light.activeSelf)
                {
                    m_light.SetActive(true);
                }
            }
        }

        //刷新PlayerLevel
        private void __RefreshLevel()
        {
        }

        //控制双倍AI合成时间
        private void __Update()
        {
            // Registered in _OnInit and unregistered in _RemoveAtAll. Each timer text is blank
            // while its GameCtrl time is 0 or below.
            if (GameCtrl.Instance.DoubleTime > 0)
            {
                doubleTimeTxt.text = NumberCol.Instance.FenMiao(GameCtrl.Instance.DoubleTime);
            }
            else
            {
                doubleTimeTxt.text = "";
            }

            if (GameCtrl.Instance.AIHeChengTime > 0)
            {
                aiTimeTxt.text = NumberCol.Instance.FenMiao(GameCtrl.Instance.AIHeChengTime);
            }
            else
            {
                aiTimeTxt.text = "";
            }

            GuanLvTxt.text = "第" + gameData.currentLV + "关";
            lvTxt.text = gameData.currentPlayerLV + "";
            // TotleRedMoney is shown with two decimals followed by a percent sign.
            moneyTxt.text = data.TotleRedMoney.ToString("f2")+"%";
            //可购买最高等级植物价格刷新
            coinTxt.text = NumberCol.Instance.NumberFormat(Convert.ToUInt64(gameData.coinsCount));
            // Prices are indexed by level minus one, so the price for level n sits at index n-1. A
            // stored 0 shows the config BasicCoins as a plain number, and any other price goes
            // through NumberFormat.
            if (Convert.ToUInt64(gameData.currentPriceList[gameData.currentCanBuyCarLv - 1]) == 0)
            {
                buyPriceTxt.text = BinDataReader.Instance.GetPlantConfigData(gameData.currentCanBuyCarLv).BasicCoins.ToString();
            }
            else
            {
                buyPriceTxt.text = NumberCol.Instance.NumberFormat(Convert.ToUInt64(gameData.currentPriceList[gameData.currentCanBuyCarLv - 1]));
            }

            buyLvTxt.text = gameData.currentCanBuyCarLv + "";

            // The sprite list also uses level minus one as its index.
            buyPlantImg.overrideSprite = ResManager.Instance.LoadPlantSprits(gameData.currentCanBuyCarLv - 1);

            //刷新樱桃进度条
            if (gameData.cherryCount >= 3)
            {
                imgSld.fillAmount = 1;
            }
            else
            {
                // Below 3 cherries the bar follows CherrySld as a percentage, so 40 gives a 0.4
                // fill. At 3 or more the bar is forced full. The label caps nothing, so 4 cherries
                // would read "4/3".
                imgSld.fillAmount = GameCtrl.Instance.CherrySld / 100f;
            }
            txtSld.text = gameData.cherryCount + "/3";
        }
        /// <summary>
        /// 领取金币动画
        /// </summary>
        public void __CoinTxtShake()
        {
            // Scales the coin text up to 2 over 0.1 s, then back to 1 over another 0.1 s from the
            // completion callback.
            coinTxt.transform.DOScale(2, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                coinTxt.transform.DOScale(1, 0.1f);
            });
        }

        /// <summary>
        /// Seconds counter for __AIHeCheng. __BtnBuy, __MianFeiBtnBuy and __AdGetItem declare a
        /// local index that hides this field.
        /// </summary>
        private int index;
        /// <summary>
        /// Price growth factor that __BtnBuy sets before each purchase.
        /// </summary>
        private float xishu;
        /// <summary>
        /// 购买
        /// </summary>
        public void __BtnBuy(int lv)
        {
            ToolsManager.Instance.PlayAudio(0, false);
            int index = isHavePlace();
            if (index >= 0)
            {
                // A level-1 purchase raises the next price by 7%, every other level by 15%. Paying
                // 100 for level 1 stores 107, and paying 100 for level 3 stores 115.
                if (lv == 1)
                {
                    xishu = 1.07f;
                }
                else
                {
                    xishu = 1.15f;
                }


                // Coins and prices are kept as decimal strings and converted to ulong for every
                // comparison and subtraction. A stored 0 charges the base config price, as shown.
                ulong price = Convert.ToUInt64(gameData.currentPriceList[lv - 1]) == 0 ? BinDataReader.Instance.GetPlantConfigData(lv).BasicCoins : Convert.ToUInt64(gameData.currentPriceList[lv - 1]);
                if (Convert.ToUInt64(gameData.coinsCount) >= price)
                {
                    // The check above guarantees coinsCount is at least price, so the ulong
                    // difference cannot go below zero.
                    gameData.coinsCount = (Convert.ToUInt64(gameData.coinsCount) - price).ToString();


                    // The next price is built from the price just paid (BasicCoins when the stored
                    // price was 0); the float product is truncated to a whole number.
                    gameData.currentPriceList[lv - 1] = (ulong)(price * xishu) + "";
                    // The deduction and new price are saved before the plant is placed or the
                    // upgrade prompt opens.
                    DataManager.Instance.SaveByJson();

                    // butIndex counts normal purchases. Once it is at least 5, the player level is
                    // at least 6 and the buyable level is at most 47, the purchase resets it and
                    // goes to PanelPlantUp with the level and slot instead of placing the plant
                    // here; coins are already deducted. With all conditions met from the start,
                    // purchases one to five place plants and the sixth opens the prompt.
                    if (butIndex >= 5 && gameData.currentPlayerLV >= 6 && gameData.currentCanBuyCarLv <= 47)
                    {
                        butIndex = 0;
                        //购买植物提示
                        UIManager.Instance.ShowPanel<PanelPlantUp>(panelLevel.Window);
                        UIManager.Instance.GetPanel<PanelPlantUp>().Info(lv, index);
                    }
                    else
                    {
                        butIndex += 1;
                        GameCtrl.Instance.GetPlant(lv, index);
                    }
                }
                else
                {
                    // Not enough coins shows tip 0 and opens the get-coin panel; a full pack below
                    // shows tip 1.
                    PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(0); UIManager.Instance.ShowPanel<PanelGetCoin>(panelLevel.Window);
                }
            }
            else
            {
                PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(1);
            }
        }

        /// <summary>
        /// 每15秒在空位生成1个比玩家低5级的植物（最低1级）
        /// </summary>
        private void __MianFeiBtnBuy()
        {
            int index = isHavePlace();
            if (index >= 0)
            {
                // Free plant level is the player level minus 5 with a floor of 1. Player level 3
                // gives level 1, and player level 9 gives level 4.
                GameCtrl.Instance.GetPlant(Mathf.Max(gameData.currentPlayerLV - 5, 1), index);
            }
            // Repeats every 15 seconds even when the pack is full; _RemoveAtAll stops it.
            mianFeiDelay = ToolsManager.Instance.DelayCall(15, __MianFeiBtnBuy);
        }

        public void __AdGetItem(int lv)
        {
            // Places lv in the first empty slot after saving. A full pack shows tip 1 and gives
            // nothing.
            int index = isHavePlace();
            if (index >= 0)
            {
                DataManager.Instance.SaveByJson();
                GameCtrl.Instance.GetPlant(lv, index);
            }
            else
            {
                PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(1);
            }
        }

        /// <summary>
        /// 打开双倍开火页面
        /// </summary>
        private void _OpenDoubleFirePanel()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelDoubleFire>(panelLevel.Window);
        }

        /// <summary>
        /// AI合成提示
        /// </summary>
        private void __AIHeCheng()
        {
            // The text shows 180 minus the elapsed-second counter. Each call merges at most one
            // pair: the first occupied, non-dragged slot i that has a later non-dragged slot j of
            // the same level. RongHe is called with that level, j and i.
            aiTimeTxt.text = NumberCol.Instance.FenMiao(180 - index);
            for (int i = 0; i < gameData.packList.Count; i++)
            {
                if (gameData.packList[i] > 0 && !GameCtrl.Instance.Packs.GetChild(i).GetChild(0).GetComponent<PlantItemCtrl>().isDrag)
                {
                    for (int j = i + 1; j < gameData.packList.Count; j++)
                    {
                        if (gameData.packList[j] == gameData.packList[i] && !GameCtrl.Instance.Packs.GetChild(j).GetChild(0).GetComponent<PlantItemCtrl>().isDrag)
                        {
                            GameCtrl.Instance.RongHe(gameData.packList[i], j, i);

                            // After a merge, i becomes 20 and the inner loop breaks, so the outer
                            // loop continues from 21.
                            i = 20;
                            break;
                        }
                    }

                }
            }

            index += 1;
            // Runs every second while the counter is at most 180. Starting from 0 that is 181
            // passes; after the last one the timer text is cleared.
            if (index <= 180)
            {
                ToolsManager.Instance.DelayCall(1, __AIHeCheng);
            }
            else
            {
                aiTimeTxt.text = "";
                Debug.Log("AI 合成结束");
            }


        }

        public void __OpenAIPanel()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelAIHeCheng>(panelLevel.Window);
        }

        private void __CheckStatue()
        {
        }

        /// <summary>
        /// 打开提现界面
        /// </summary>
        private void __OpenPanelWithdraw()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelWithdraw>(panelLevel.Window);
        }

        private void __OpenPanelShop()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelShop>(panelLevel.Window);
        }

        private void __OpenSkill()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelSkillUP>(panelLevel.Window);
        }

        /// <summary>
        /// 任务
        /// </summary>
        private void __OpenPanelTask()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelTask>(panelLevel.Window);
        }

        /// <summary>
        /// 宝箱
        /// </summary>
        private void __OpenPanelBox()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelRedBox>(panelLevel.Window);
        }

        private void __OpenPanelSign()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.ShowPanel<PanelSign>(panelLevel.Window);
        }

        public void __StartGame()
        {

        }

        public void BuyCar(int carLv, int index)
        {


        }

        public void RongHeCars(int startBallLv, int firstIndex, int lastIndex)
        {


        }

        /// <summary>
        /// 售卖小球
        /// </summary>
        public void SellBall(int ballLv, int index)
        {


        }

        /// <summary>
        /// 小球位置交换
        /// </summary>
        public void ChangePos(int firstBallLv, int lastBallLv, int firstIndex, int lastIndex)
        {


        }

        private void __OpenPrivacyPolicy()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            // Opens the privacy policy through the lygame LyGames API.
            LyGames.openPrivacyPolicy();
        }


        public PanelMain() {
            // Passes this panel's asset path to ABpath.
            ABpath("Panel/PanelMain");
        }
        protected override void _OnInit()
        {
            // Both data objects and every lookup must be ready before the timers below start,
            // because RedPackJiShi, BossJiShi and __Update use them right away.
            gameData = DataManager.Instance.data;
            data = HB_DataManager.Instance.data;
            btnWithdraw = m_myGo.transform.Find("Panel/Withdraw/btnWithdraw").GetComponent<Button>();
            moneyTxt = m_myGo.transform.Find("Panel/Withdraw/moneyTxt").GetComponent<Text>();
            coinTxt = m_myGo.transform.Find("Panel/Coin/coinTxt").GetComponent<Text>();
            addCoinBtn = m_myGo.transform.Find("Panel/Coin/addCoinBtn").GetComponent<Button>();
            LvBtn = m_myGo.transform.Find("Panel/LvBtn").GetComponent<Button>();
            lvTxt = m_myGo.transform.Find("Panel/LvBtn/lvTxt").GetComponent<Text>();
            HBBtn = m_myGo.transform.Find("Panel/HBBtn").GetComponent<Button>();
            SetBtn = m_myGo.transform.Find("Panel/SetBtn").GetComponent<Button>();
            hongBaoMask = HBBtn.transform.Find("hongBaoMask").GetComponent<Image>();
            txtHBTime = HBBtn.transform.Find("txtHBTime").GetComponent<Text>();
            m_light = HBBtn.transform.Find("m_light").gameObject;
            AiHeChengBtn = m_myGo.transform.Find("Panel/AiHeChengBtn").GetComponent<Button>();
            DoubleFireBtn = m_myGo.transform.Find("Panel/DoubleFireBtn").GetComponent<Button>();
            BossBtn = m_myGo.transform.Find("Panel/BossBtn").GetComponent<Button>();
            imgBossQuan = m_myGo.transform.Find("Panel/imgBossQuan").gameObject;
            txtBossTime = m_myGo.transform.Find("Panel/BossBtn/txtBossTime").GetComponent<Text>();
            UpBtn = m_myGo.transform.Find("Panel/UpBtn").GetComponent<Button>();
            SignBtn = m_myGo.transform.Find("Panel/SignBtn").GetComponent<Button>();
            StoreBtn = m_myGo.transform.Find("Panel/StoreBtn").GetComponent<Button>();
            TaskBtn = m_myGo.transform.Find("Panel/TaskBtn").GetComponent<Button>();
            BoxBtn = m_myGo.transform.Find("Panel/BoxBtn").GetComponent<Button>();
            BuyBtn = m_myGo.transform.Find("Panel/BuyBtn").GetComponent<Button>();
            buyPlantImg = BuyBtn.transform.Find("buyPlantImg").GetComponent<Image>();
            buyPriceTxt = BuyBtn.transform.Find("buyPriceTxt").GetComponent<Text>();
            aiTimeTxt = AiHeChengBtn.transform.Find("aiTimeTxt").GetComponent<Text>();
            doubleTimeTxt = DoubleFireBtn.transform.Find("doubleTimeTxt").GetComponent<Text>();

            SellImg = m_myGo.transform.Find("Panel/SellImg").GetComponent<Image>();
            GuanLvTxt = m_myGo.transform.Find("Panel/Coin/GuanLvTxt").GetComponent<Text>();
            buyLvTxt = BuyBtn.transform.Find("buyLvTxt").GetComponent<Text>();
            imgSld = m_myGo.transform.Find("Panel/UpBtn/imgBg/imgSld").GetComponent<Image>();
            txtSld = m_myGo.transform.Find("Panel/UpBtn/imgBg/txtSld").GetComponent<Text>();
            imgBossCome = m_myGo.transform.Find("Panel/imgBossCome").gameObject;
            imgPass = m_myGo.transform.Find("Panel/imgPass").gameObject;
            imgFail = m_myGo.transform.Find("Panel/imgFail").gameObject;
            RedPackJiShi();
            MainManager.Instance.RegisterUpdate(__Update);
            BossJiShi();
            GuanLvTxtCtrl();
            _UpdateRedDotTip();
            // If either the first or the third guide is incomplete, game time is frozen with
            // timeScale 0 and the novice guide opens. The level-title tween from GuanLvTxtCtrl
            // still plays because it ignores timeScale.
            if (!data.isCompleteThirdGuide || !data.isCompleteFirstGuide)
            {
                Time.timeScale = 0;

                UIManager.Instance.ShowPanel<PanelNoviceGuide>(panelLevel.Normal);
            }
            // The free-spawn and item-51 loops start only here; _RemoveAtAll cancels them, so a
            // panel shown again runs one copy of each.
            mianFeiDelay = ToolsManager.Instance.DelayCall(15, __MianFeiBtnBuy);
            diaoHBDelay = ToolsManager.Instance.DelayCall(30, DiaoHB);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnWithdraw.onClick.AddListener(__OpenPanelWithdraw);
            AiHeChengBtn.onClick.AddListener(__OpenAIPanel);
            DoubleFireBtn.onClick.AddListener(_OpenDoubleFirePanel);
            // The level is read when the click happens, so the button always buys the current
            // highest buyable level.
            BuyBtn.onClick.AddListener(() => { __BtnBuy(gameData.currentCanBuyCarLv); });
            SignBtn.onClick.AddListener(__OpenPanelSign);
            TaskBtn.onClick.AddListener(__OpenPanelTask);
            StoreBtn.onClick.AddListener(__OpenPanelShop);
            UpBtn.onClick.AddListener(__OpenSkill);
            addCoinBtn.onClick.AddListener(__OpenAddCoin);
            HBBtn.onClick.AddListener(__HongBaoBtn);
            BossBtn.onClick.AddListener(__LoadBoss);
            BoxBtn.onClick.AddListener(__OpenPanelBox);
            SetBtn.onClick.AddListener(__OpenSetPanel);
        }

        #region 小红点
        private void _UpdateRedDotTip()
        {
            // The sign button animates and shows its dot while JudgeTime is false for the stored
            // sign date.
            SignBtn.gameObject.GetComponent<Animator>().enabled = !HB_DataManager.Instance.JudgeTime(data.signDate);
            SignBtn.transform.GetChild(1).gameObject.SetActive(!HB_DataManager.Instance.JudgeTime(data.signDate));

            // The box button lights up while either free box uses or daily box uses remain.
            if (data.freeCountByBox > 0 || data.dayBoxCount > 0)
            {
                BoxBtn.gameObject.GetComponent<Animator>().enabled = true;
                BoxBtn.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                BoxBtn.gameObject.GetComponent<Animator>().enabled = false;
                BoxBtn.transform.GetChild(1).gameObject.SetActive(false);
            }

            bool isRedDot = false;
            for (int i = 0; i < data.tasks.Length; i++)
            {
                // A task moves from 0 to 1 once its progress reaches the target from
                // HB_DataManager. The data is saved on every poll, whether or not anything
                // changed.
                if (data.tasks[i] == 0 && data.taskSld[i] >= HB_DataManager.Instance.taskTargets[i])
                {
                    data.tasks[i] = 1;
                }
            }
            HB_DataManager.Instance.SaveByJson();
            for (int i = 0; i < data.tasks.Length; i++)
            {
                // The task button lights up if any task is in state 1.
                if (data.tasks[i] == 1)
                {
                    isRedDot = true;
                }
            }
            TaskBtn.gameObject.GetComponent<Animator>().enabled = isRedDot;
            TaskBtn.transform.GetChild(1).gameObject.SetActive(isRedDot);
            // Polls every 2 seconds; the returned handle is kept so _RemoveAtAll can cancel it.
            strDe = ToolsManager.Instance.DelayCall(2, _UpdateRedDotTip);
        }
        #endregion

        #region 关卡
        //关卡动画
        public void GuanLvTxtCtrl()
        {
            // Starts the level title at double size at (14,-565), then slides it to y = -100 while
            // shrinking it to normal size over 2 seconds. SetUpdate(true) keeps both tweens
            // running while timeScale is 0.
            GuanLvTxt.transform.localScale = Vector3.one * 2;
            GuanLvTxt.transform.localPosition = new Vector3(14, -565, 0);
            GuanLvTxt.transform.DOLocalMoveY(-100, 2).SetEase(Ease.Linear).SetUpdate(true);
            GuanLvTxt.transform.DOScale(Vector3.one, 2).SetEase(Ease.Linear).SetUpdate(true);
        }
        #endregion

        #region boss
        /// <summary>
        /// 开启boss
        /// </summary>
        public void BossJiShi()
        {
            // Cancels any pending step first, so a restart never leaves two countdowns stepping
            // the same bossTime.
            if (bossDelay != null)
            {
                ToolsManager.Instance.RemoveAllDelay(bossDelay);
            }
            imgBossQuan.SetActive(false);
            BossBtn.interactable = false;
            // __bossJiShi decrements immediately, so the 60 shown here is replaced by 59 at once.
            // The countdown reaches 0 after 59 more one-second steps, which shows the ring and
            // unlocks the button.
            bossTime = 60;
            txtBossTime.text = NumberCol.Instance.FenMiao(bossTime);
            __bossJiShi();
        }

        private void __bossJiShi()
        {
            bossTime--;
            txtBossTime.text = NumberCol.Instance.FenMiao(bossTime);
            if (bossTime <= 0)
            {
                imgBossQuan.SetActive(true);
                BossBtn.interactable = true;
            }
            else
            {
                bossDelay = ToolsManager.Instance.DelayCall(1, __bossJiShi);
            }

        }
        #endregion

        protected override void _RemoveAtAll()
        {
            // Unregisters __Update and cancels the pending boss, red-dot, free-spawn and item-51
            // calls through their saved handles.
            MainManager.Instance.UnregisterOneSecond(__CheckStatue);
            MainManager.Instance.UnregisterUpdate(__Update);
            if (bossDelay != null)
            {
                ToolsManager.Instance.RemoveAllDelay(bossDelay);
            }
            ToolsManager.Instance.RemoveAllDelay(strDe);
            ToolsManager.Instance.RemoveAllDelay(mianFeiDelay);
            ToolsManager.Instance.RemoveAllDelay(diaoHBDelay);
        }
    }
}
