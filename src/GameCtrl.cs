/*
 * Runs one play session: it puts saved towers into pack slots, runs the waves of enemy spawners
 * and the boss that ends each wave, and merges pairs of towers of the same level into the next
 * level up. State is shared through the singleton: PlantItemCtrl reads Enemys, IsPlaying and
 * DoubleFire each frame, and this class reads each tower's isDrag. Tower levels live in
 * gameData.packList, indexed by slot, and each slot's tower is expected as the first child of the
 * matching child of Packs. A wave runs as LoadEnemyCreate, then the LoadBoss coroutine, then Pass
 * when the wave is cleared. Timed boosts run as real-time coroutines that can be restarted.
 */
using DG.Tweening;
using PathologicalGames;
using ixreVel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCtrl : MonoSingleton<GameCtrl>
{
    /// <summary>
    /// Live enemies. PlantItemCtrl.ChooseEnemy scans this list every frame for a target.
    /// </summary>
    public List<GameObject> Enemys;
    /// <summary>
    /// CreateCoin spawns a coin only while this list holds fewer than two entries.
    /// </summary>
    public List<GameObject> Coins;

    public GameObject finger;
    public GameObject DianWang;
    public Transform Packs;
    public Transform YingTao;
    public Transform heChengTips;   //合成引导提示
    public Transform coinPos;
    public bool isSell;
    public bool IsPlaying;

    public bool DoubleFire;//是否正在双子连开
    /// <summary>
    /// Seconds of double fire left. __DoubleFire counts it down in real time.
    /// </summary>
    public int DoubleTime;
    /// <summary>
    /// Seconds of auto-merge left. AITime counts it down once per real-time second.
    /// </summary>
    public int AIHeChengTime;
    public float CherrySld;
    public int skillUpCount;

    GameData gameData;
    HB_JsonData data;
    Vector3 force;

    int createCount;
    /// <summary>
    /// Shared by spawner setup and the boss delay. LoadEnemyCreate writes the boss delay last, and
    /// LoadBoss reads it in its first wait.
    /// </summary>
    float interval;
    /// <summary>
    /// Counts merges and wraps back to zero after five.
    /// </summary>
    int heChengCount;
    GameObject createObjLit;
    GameObject createObjBig;
    Transform heChengTX;

    protected override void Init()
    {
        gameData = DataManager.Instance.data;
        data = HB_DataManager.Instance.data;
        Enemys = new List<GameObject>();
        Coins = new List<GameObject>();
        // The first coin comes after 5 s. The repeat rate is drawn once here, so every later coin
        // follows the same 5 to 8 s period.
        InvokeRepeating("CreateCoin",5,Random.Range(5f,8f));
    }

    void Start()
    {
        DoubleFire = false;
        DoubleTime = 0;
        AIHeChengTime = 0;
        LoadPlants();
        IsPlaying = true;
        // Spawning only starts after the second guide is complete. Until then only the saved
        // towers are loaded.
        if (data.isCompleteSecondGuide)
        {
            LoadEnemyCreate();
        }
    }

    protected override void UnInit()
    {
        // Cancels the coin repeat and any pending LoadEnemyCreate scheduled by DianWangMove.
        CancelInvoke();
    }

    public void CreateCoin()
    {
        if (Coins.Count<2)
        {

       
        // Coins come from the TxPool and start at coinPos. The impulse is applied slightly
        // off-centre, so the coin also spins.
        Transform coin = PoolManager.Pools["TxPool"].Spawn("Coin");
        coin.position = coinPos.position;

        float dir = Random.Range(2.5f,1f);

        force = new Vector3(dir, 2, Random.Range(-1f, 1f));
        coin.GetComponent<Rigidbody>().AddForceAtPosition(force, coin.position + new Vector3(-0.2f, -0.2f, 0), ForceMode.Impulse);
        }
    }

    /// <summary>
    /// 开始生成怪物
    /// </summary>
    public void LoadEnemyCreate()
    {
        // Clearing the old spawners and boss coroutine first keeps repeated calls from stacking
        // waves.
        StopEnemyCreate();
        IsPlaying = true;

        if (UIManager.Instance.GetPanel<PanelMain>() != null)
        {
            UIManager.Instance.GetPanel<PanelMain>().BossJiShi();
            UIManager.Instance.GetPanel<PanelMain>().GuanLvTxtCtrl();
        }

        // The clamp from 5 to 5 makes the count always 5, whatever the level.
        createCount = Random.Range(gameData.currentLV - 2, gameData.currentLV + 1);
        createCount = Mathf.Clamp(createCount, 5, 5);
        for (int i = 0; i < createCount; i++)
        {
            createObjLit = Instantiate(ResManager.Instance.LoadEnemyCreate(), transform);
            // At currentLV 10 this draws from 4.6 to 5.1 s, and the clamp keeps it between 0.8 and
            // 6 s. Higher levels spawn small enemies faster.
            interval = Random.Range(5.6f - gameData.currentLV * 0.1f, 6.1f - gameData.currentLV * 0.1f);
            interval = Mathf.Clamp(interval, 0.8f, 6);
            createObjLit.GetComponent<EnemyCreateCtrl>().Info(1, interval);
        }
        createObjBig = Instantiate(ResManager.Instance.LoadEnemyCreate(), transform);
        // At currentLV 10 the range is -0.6 to 6, and the clamp lifts anything below 1.4. The big
        // spawner is given type 2.
        interval = Random.Range(1.4f - gameData.currentLV * 0.2f, 8f - gameData.currentLV * 0.2f);
        interval = Mathf.Clamp(interval, 1.4f, 8);
        createObjBig.GetComponent<EnemyCreateCtrl>().Info(2, interval);
        // The boss delay in seconds. At level 10 it is 49. At level 1 it would be 40, which is
        // also the clamp's floor.
        interval = 39 + gameData.currentLV;     
        interval = Mathf.Clamp(interval, 40, 200);
        // The coroutine is started by name so that StopCoroutine("LoadBoss") in StopEnemyCreate
        // can cancel it.
        StartCoroutine("LoadBoss");
        
    }

    /// <summary>
    /// 停止生成怪物
    /// </summary>
    void StopEnemyCreate()
    {
        ClearEnemyCreate();
        StopCoroutine("LoadBoss");
    }

    /// <summary>
    /// 生成BOSS
    /// </summary>
    IEnumerator LoadBoss()
    {
        // Uses scaled time, so pausing with timeScale also delays the boss. Removing the spawners
        // next stops regular enemies before the boss warning.
        yield return new WaitForSeconds(interval);
        ClearEnemyCreate();
        yield return new WaitForSeconds(3);
        UIManager.Instance.GetPanel<PanelMain>().BreakBossJiShi();
        ToolsManager.Instance.PlayAudio(100);
        UIManager.Instance.GetPanel<PanelMain>().imgBossCome.SetActive(true);
        yield return new WaitForSeconds(2);
        UIManager.Instance.GetPanel<PanelMain>().imgBossCome.SetActive(false);
        // If the player failed during the warning, IsPlaying is false and no boss spawns.
        if (IsPlaying)
        {
            // The integer Random.Range excludes its upper bound, so this picks one of Boss1 to
            // Boss8, placed at the origin.
            PoolManager.Pools["EnemyPool"].Spawn("Boss" + Random.Range(1, 9)).position = Vector3.zero;
        }
        else StopCoroutine("LoadBoss");
    }

    public void LoadBossBtn()
    {
        StopEnemyCreate();
        // The loop walks a copy, so changes to Enemys during the Die calls can't disturb it.
        GameObject[] enemyAry = new GameObject[Enemys.Count];
        Enemys.CopyTo(enemyAry);
        for (int i = 0; i < enemyAry.Length; i++)
        {
            enemyAry[i].GetComponent<EnemyBase>().Die();
        }
        // A zero delay makes LoadBoss go straight to its 3 s pause and warning.
        interval = 0;
        StartCoroutine("LoadBoss");
    }

    /// <summary>
    /// 清理所有的生成怪物计时器
    /// </summary>
    void ClearEnemyCreate()
    {
        // Frees unused assets and forces a collection before the spawners are removed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Destroy takes effect at the end of the frame, so childCount stays steady while this loop
        // runs. Every child of this object goes, and LoadEnemyCreate places all spawners here.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i))
                Destroy(transform.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// 拿备战区的所有的炮塔生成
    /// </summary>
    void LoadPlants()
    {
        // A packList value of 0 means an empty slot. Any positive value is a tower level and names
        // the pool prefab, for example 3 gives "Fort3".
        for (int i = 0; i < gameData.packList.Count; i++)
        {
            if (gameData.packList[i] > 0)
            {
                //将炮塔是生成在备战区
                Transform plant = PoolManager.Pools["PlantPool"].Spawn("Fort" + gameData.packList[i]);
                // The parent is set before Info, because Info zeroes the local position to snap
                // the tower into this slot.
                plant.SetParent(Packs.GetChild(i));
                plant.GetComponent<PlantItemCtrl>().packIndex = i;
                plant.GetComponent<PlantItemCtrl>().Info();
            }
        }
    }

    public void Pass()
    {
        // Started by name. The 3 s wait lets the final wave effects settle before the pass banner.
        StartCoroutine("StartNextLV");
    }

    IEnumerator StartNextLV()
    {
        yield return new WaitForSeconds(3);
        ToolsManager.Instance.PlayAudio(8);

        UIManager.Instance.GetPanel<PanelMain>().imgPass.SetActive(true);
        yield return new WaitForSeconds(2);
        UIManager.Instance.GetPanel<PanelMain>().imgPass.SetActive(false);
        // The next wave reads the current gameData.currentLV, so the level must already be raised
        // before Pass is called.
        LoadEnemyCreate();

        StopCoroutine("StartNextLV");
    }

    public void GetPlant(int plantLv,int index)
    {
        // The level is stored before spawning so that the saved data matches the scene.
        gameData.packList[index] = plantLv;
        Transform plant = PoolManager.Pools["PlantPool"].Spawn("Fort" + plantLv);
        plant.SetParent(Packs.GetChild(index));
        plant.GetComponent<PlantItemCtrl>().packIndex = index;
        plant.GetComponent<PlantItemCtrl>().Info() ;
        DataManager.Instance.SaveByJson();
    }

    public void RongHe(int startBallLv,int firstIndex, int lastIndex)
    {
        // Level 50 is the top, and towers at that level are never merged. The tower at firstIndex
        // merges into lastIndex.
        if (startBallLv < 50)
        {
            ToolsManager.Instance.PlayAudio(5);
            GameObject firstObj = Packs.GetChild(firstIndex).GetChild(0).gameObject;
            GameObject lastObj = Packs.GetChild(lastIndex).GetChild(0).gameObject;
            // Both towers jump to the target slot. Their colliders are disabled so they can't be
            // dragged or merged again during the animation.
            firstObj.transform.position = Packs.GetChild(lastIndex).position;
            lastObj.transform.position = Packs.GetChild(lastIndex).position;

            firstObj.GetComponent<Collider>().enabled = false;
            lastObj.GetComponent<Collider>().enabled = false;

            // SetUpdate(true) runs the tweens on unscaled time. The pair spreads 0.4 either way
            // for 0.2 s, then swaps sides for 0.1 s, which reads as a bump before merging.
            firstObj.transform.DOMoveX(Packs.GetChild(lastIndex).position.x + 0.4f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutQuint);

            lastObj.transform.DOMoveX(Packs.GetChild(lastIndex).position.x - 0.4f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutQuint)
                .OnComplete(() =>
                {

                    firstObj.transform.DOMoveX(Packs.GetChild(lastIndex).position.x - 0.4f, 0.1f, false).SetUpdate(true).SetEase(Ease.OutCubic);

                    lastObj.transform.DOMoveX(Packs.GetChild(lastIndex).position.x + 0.4f, 0.1f, false).SetUpdate(true).SetEase(Ease.OutCubic)
                    .OnComplete(() =>
                    {
                        // The merge effect plays, both old towers go back to the pool, and the
                        // source slot is cleared. The target slot gets the level one higher.
                        heChengTX = PoolManager.Pools["TxPool"].Spawn("HeCheng");
                        heChengTX.position = Packs.GetChild(lastIndex).position;
                        firstObj.GetComponent<PlantItemCtrl>().Recycle();
                        lastObj.GetComponent<PlantItemCtrl>().Recycle();
                        gameData.packList[firstIndex] = 0;
                        gameData.packList[lastIndex] = startBallLv + 1;
                        Transform plant = PoolManager.Pools["PlantPool"].Spawn("Fort" + (startBallLv + 1));
                        plant.SetParent(Packs.GetChild(lastIndex));
                        plant.GetComponent<PlantItemCtrl>().packIndex = lastIndex;
                        plant.GetComponent<PlantItemCtrl>().Info();

                        // A new highest level unlocks it. The buyable level trails it by 5 with a
                        // minimum of 1: reaching level 8 gives 3, and level 4 gives 1.
                        if (startBallLv + 1 > gameData.currentPlayerLV)
                        {
                            //开启新的炮塔
                            gameData.currentPlayerLV = startBallLv + 1;
                            gameData.currentCanBuyCarLv = Mathf.Max(gameData.currentPlayerLV - 5, 1);
                            DataManager.Instance.SaveByJson();
                            print("升级");
                            UIManager.Instance.ShowPanel<PanelGetNewPlant>(panelLevel.Window);
                        }
                        HB_DataManager.Instance.UpdateDailyTaskData(SignTypeData.synthesis);
                        HB_DataManager.Instance.UpdateWithdrawTaskDate(WithdrawTaskDateType.synthesis);
                        DataManager.Instance.SaveByJson();
                        // The counter wraps: merges 1 to 4 raise it, and the fifth resets it to 0.
                        heChengCount++;
                        if (heChengCount == 5)
                        {
                            heChengCount = 0;
                        }

                    });
                });
        }
    }


    public void DianWangMove()
    {
        UIManager.Instance.GetPanel<PanelMain>().BreakBossJiShi();
        // Runs only once per failure. While IsPlaying is false, towers stop firing and a pending
        // boss is skipped.
        if (IsPlaying)
        {
            ToolsManager.Instance.PlayAudio(7);
            UIManager.Instance.GetPanel<PanelMain>().imgBossCome.SetActive(false);
            UIManager.Instance.GetPanel<PanelMain>().imgFail.SetActive(true);
            IsPlaying = false;
            StopEnemyCreate();
            // DianWang travels to z -1 over 3 s, then back to -23.5 in 1 s. The next wave is
            // scheduled 3 s after that, and LoadEnemyCreate sets IsPlaying again.
            DianWang.transform.DOMoveZ(-1, 3).OnComplete(() =>
            {
                DianWang.transform.DOMoveZ(-23.5f, 1).OnComplete(() =>
                {
                    UIManager.Instance.GetPanel<PanelMain>().imgFail.SetActive(false);
                    // Invoke uses the method name, so CancelInvoke in UnInit also cancels this
                    // restart.
                    Invoke("LoadEnemyCreate", 3);
                });
            });
        }
    }

    public void OpenAIHeCheng()
    {
        // The boost lasts 180 s of real time. Calling again resets the timer and restarts the
        // countdown, so one coroutine runs at a time.
        AIHeChengTime = 180;
        StopCoroutine("AITime");
        StartCoroutine("AITime");
    }

    IEnumerator AITime()
    {
        // The wait is in real time, so the boost keeps counting down while the game is paused.
        while (AIHeChengTime > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            // Merging is skipped on any tick where timeScale is not exactly 1, but the tick still
            // counts against the 180 s.
            if (Time.timeScale == 1)
            {
                for (int i = 0; i < gameData.packList.Count; i++)
                {
                    // Assumes every slot with a positive level holds its tower as child 0. Towers
                    // being dragged are left alone.
                    if (gameData.packList[i] > 0 && !Packs.GetChild(i).GetChild(0).GetComponent<PlantItemCtrl>().isDrag)
                    {
                        //遍历枪支 判断是否有相同等级的枪可以融合
                        for (int j = i + 1; j < gameData.packList.Count; j++)
                        {
                            // Only later slots are checked, so each pair is found once. Levels of
                            // 50 or more are excluded, the same rule RongHe applies.
                            if (gameData.packList[j] < 50 && gameData.packList[j] == gameData.packList[i] && !Packs.GetChild(j).GetChild(0).GetComponent<PlantItemCtrl>().isDrag)
                            {
                                // Slot j merges into slot i, the earlier slot. The tween finishes
                                // in 0.3 s of real time, well before the next tick reads packList.
                                RongHe(gameData.packList[i], j, i);
                                // The break and i = 20 end the search for this tick once a merge
                                // has started.
                                i = 20; break;
                            }
                        }
                    }
                }
            }
            AIHeChengTime--;
        }
        StopCoroutine("AITime");
    }

    public void OpenDoubleFire()
    {
        // Sets 60 real-time seconds and halves the interval of every placed tower. Calling again
        // restarts the countdown from 60.
        DoubleTime = 60;
        DoubleFire = true;
        for (int i = 0; i < gameData.packList.Count; i++)
        {
            if (gameData.packList[i] > 0)
            {
                Packs.GetChild(i).GetChild(0).GetComponent<PlantItemCtrl>().DoubleFireCtrl(true);
            }
        }
        StopCoroutine("__DoubleFire");
        StartCoroutine("__DoubleFire");
    }

    IEnumerator __DoubleFire()
    {
        // Counts whole real seconds, so pausing does not stretch the boost.
        while (DoubleTime > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            DoubleTime--;
        }
        // Clearing the flag matters: each tower's Update resets its interval every frame while
        // DoubleFire is false.
        DoubleFire = false;
        for (int i = 0; i < gameData.packList.Count; i++)
        {
            if (gameData.packList[i] > 0)
            {
                Packs.GetChild(i).GetChild(0).GetComponent<PlantItemCtrl>().DoubleFireCtrl(false);
            }
        }
        StopCoroutine("__DoubleFire");
    }
}
