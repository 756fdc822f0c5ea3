/*
 * Runs one tower, or a non-tower item when isPlant is false, sitting in a pack slot. Info resets
 * it from the level config once it has a parent slot. From then on, Update picks the nearest
 * qualifying enemy and aims at it, and the Attack coroutine fires bullets, shells or a laser at
 * attackInterval. Double fire halves that interval by re-reading the config. GameCtrl.DoubleFire
 * drives this both when a tower is set up and every frame. Recycle returns the tower to the
 * PlantPool and stops its coroutines.
 */
using ixreVel;
using PathologicalGames;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlantItemCtrl : MonoBehaviour
{

    /// <summary>
    /// When false, every method here except Recycle and DoubleFireCtrl skips its work.
    /// </summary>
    public bool isPlant = true;//是否是炮塔
    /// <summary>
    /// The slot in GameCtrl.Packs and gameData.packList that this tower occupies. GameCtrl sets it
    /// before calling Info.
    /// </summary>
    public int packIndex;//背包的索引
    /// <summary>
    /// The config key passed to BinDataReader and the level shown on the label.
    /// </summary>
    public int itemLv;
    public ulong attackValue;
    public bool isAttack;
    public int soundIndex;

    GameObject Enemy;

    public AttackType attackType;

    [HideInInspector]
    public GameObject Fire; //火焰的特效
    [HideInInspector]
    public BulletColor bulletColor;//子弹的颜色
    [HideInInspector]
    public GameObject JiGuang;//激光物体

    [HideInInspector]
    public float attackInterval = 1;//每次攻击的间隔时间
    public bool isDrag; //是否正在拖拽

    Transform jiGuangLine;
    Transform qiuTX;
    /// <summary>
    /// The local offset of the double-fire effect under the tower.
    /// </summary>
    Vector3 v3FireTX = new Vector3(0, 0.25f, 0);

    Text txtLv;
    GameData gameData;
    Animator animator;

    GameObject DoubleFireTX;//双子连射特效
     EnemyBase enemyBase;
    Transform paoDan;
    Transform ziDan;
    string ziDanName;
    private void Awake()
    {
        // Only towers look up their label and animator. The animator runs on unscaled time, so
        // tower animations ignore timeScale.
        gameData = DataManager.Instance.data;
        if (isPlant)
        {
            txtLv = GetComponentInChildren<Text>();
            animator = GetComponentInChildren<Animator>();
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }


    public void Info()
    {
        isDrag = false;
        // The caller has already parented the tower to its slot, so zero puts it at the slot's
        // centre.
        transform.localPosition = Vector3.zero;
        if (isPlant)
        {
            Enemy = null;
            isAttack = true;
            GetComponent<Collider>().enabled = true;
            txtLv.text = "Lv." + itemLv;

            //判断是否是激光
            if (JiGuang)
            {

            JiGuang.SetActive(false);
            jiGuangLine = JiGuang.transform.Find("laster");
                qiuTX = JiGuang.transform.Find("qiu");
            }
            // Forces the animator to evaluate at once, so a pooled tower does not show a leftover
            // pose.
            animator.Update(0);

            // The config resets the interval to its normal value. The double-fire check below
            // halves it again if that boost is active.
            attackInterval = BinDataReader.Instance.GetPlantConfigData(itemLv).AttackInterval;
            attackValue = BinDataReader.Instance.GetPlantConfigData(itemLv).AttackValue;

            if (Fire)
            {

            Fire.SetActive(false);
            }
            // Restarts the Attack coroutine, so a reused pooled tower never runs two loops.
            StartAttack();
            if (GameCtrl.Instance.DoubleFire)
            {
                DoubleFireCtrl(true);
            }
        }
    }

    public void StopAttack()
    {
        if (isPlant)
        {
            StopCoroutine("Attack");
            isAttack = false;
        }
    }

    public void StartAttack()
    {
        if (isPlant)
        {
            StopCoroutine("Attack");
            StartCoroutine("Attack");
            isAttack = true;
        }
    }

    private void Update()
    {
        if (isPlant)
        {

            // The target is picked again every frame, so the tower follows whichever qualifying
            // enemy is closest.
            ChooseEnemy();
            // While double fire is off, this restores the config interval and hides the effect
            // every frame.
            if (!GameCtrl.Instance.DoubleFire)
            {
                DoubleFireCtrl(false);
            }
            //旋转炮塔，看着怪物攻击
            if (attackType == AttackType.jiGuang)
            {
                if (Enemy && isAttack && GameCtrl.Instance.IsPlaying)
                {
                        // The laser beam is stretched along its local z to the enemy's distance,
                        // so it reaches the target exactly.
                        enemyBase = Enemy.GetComponent<EnemyBase>();
                    transform.GetChild(0).LookAt(Enemy.transform.position);
                    //调整激光长度
                    jiGuangLine.localScale = new Vector3(1,1, Vector3.Distance(JiGuang.transform.position, Enemy.transform.position));
                    // EnemyID sets the hit effect's offset and size. IDs 14 and up get offset
                    // (0,1.8,-0.6) at scale 2, IDs 8 to 13 get (0,1.2,-0.4) at 1.5, and lower IDs
                    // get (0,0.8,-0.4) at 1.
                    if (enemyBase.EnemyID >= 8)
                    {
                        if (enemyBase.EnemyID >= 14)
                        {
                            qiuTX.position = Enemy.transform.position + new Vector3(0, 1.8f, -0.6f);
                            for (int i = 0; i < qiuTX.childCount; i++)
                            {
                                if (qiuTX.GetChild(i).GetComponent<ParticleSystem>())
                                {
                                    qiuTX.GetChild(i).GetComponent<ParticleSystem>().scalingMode = ParticleSystemScalingMode.Hierarchy;
                                    qiuTX.localScale = Vector3.one * 2.0f;

                                }
                            }
                        }
                        else
                        {
                            qiuTX.position = Enemy.transform.position + new Vector3(0, 1.2f, -0.4f);
                            for (int i = 0; i < qiuTX.childCount; i++)
                            {
                                if (qiuTX.GetChild(i).GetComponent<ParticleSystem>())
                                {
                                    qiuTX.GetChild(i).GetComponent<ParticleSystem>().scalingMode = ParticleSystemScalingMode.Hierarchy;
                                    qiuTX.localScale = Vector3.one * 1.5f;
                                }
                            }
                        }
                    }
                    else
                    {
                        qiuTX.position = Enemy.transform.position + new Vector3(0, 0.8f, -0.4f);
                        for (int i = 0; i < qiuTX.childCount; i++)
                        {
                            if (qiuTX.GetChild(i).GetComponent<ParticleSystem>())
                            {
                                qiuTX.GetChild(i).GetComponent<ParticleSystem>().scalingMode = ParticleSystemScalingMode.Hierarchy;
                                    qiuTX.localScale = Vector3.one;
                            }
                        }
                    }

                    // A dead target is dropped and this frame's work ends. ChooseEnemy looks again
                    // on the next frame.
                    if (enemyBase.isDie)
                    {
                        Enemy = null;
                        return;
                    }
                }
                else
                {
                    // With no target, or while play is stopped, the beam and attack animation are
                    // turned off and the turret faces forward.
                    animator.SetBool("attack", false);
                    JiGuang.SetActive(false);
                    transform.GetChild(0).LookAt(transform.position + Vector3.forward);
                }
            }
            else
            {
                if (Enemy && isAttack && GameCtrl.Instance.IsPlaying)
                {
                    transform.GetChild(0).LookAt(Enemy.transform.position);

                    if (Enemy.GetComponent<EnemyBase>().isDie)
                    {
                        Enemy = null;
                        return;
                    }
                }
                else
                {
                    transform.GetChild(0).LookAt(transform.position + Vector3.forward);
                }
            }
        }
    }

    /// <summary>
    /// The loop runs until StopAttack or Recycle stops it. The wait reads attackInterval on every
    /// pass, so a change from double fire applies after the current wait.
    /// </summary>
    IEnumerator Attack()
    {
        while (true)
        {
            if (Enemy && GameCtrl.Instance.IsPlaying)
            {
                switch (attackType)
                {
                    case AttackType.ziDan:
                        ToolsManager.Instance.PlayAudio(soundIndex);
                        animator.SetTrigger("attack");
                        if (Fire)
                        {
                            Fire.GetComponent<ParticleSystem>().Clear();
                            Fire.SetActive(true);
                            Fire.GetComponent<ParticleSystem>().Play();
                        }
                        // The bullet color picks which pooled bullet prefab is spawned.
                        switch (bulletColor)
                        {
                            case BulletColor.bule:
                                ziDanName = "zidan_bule";
                                break;
                            case BulletColor.green:
                                ziDanName = "zidan_green";
                                break;
                            case BulletColor.purple:
                                ziDanName = "zidan_purple";
                                break;
                            case BulletColor.red:
                                ziDanName = "zidan_red";
                                break;
                        }
                        ziDan = PoolManager.Pools["TxPool"].Spawn(ziDanName);
                        ziDan.GetComponent<BulletCtrl>().Info(attackValue);
                        ziDan.position = transform.position + new Vector3(0, 0.4f, 0.3f);
                        // The aim point is flattened to the bullet's own height, so the shot flies
                        // level.
                        ziDan.LookAt(new Vector3(Enemy.transform.position.x, ziDan.position.y, Enemy.transform.position.z));
                        // Bullets get an impulse of 30. Shells below get only 10 plus a spin.
                        ziDan.GetComponent<Rigidbody>().AddForce(ziDan.forward * 30, ForceMode.Impulse);

                        break;
                    case AttackType.paoDan:
                        ToolsManager.Instance.PlayAudio(soundIndex);
                        animator.SetTrigger("attack");
                        if (Fire)
                        {
                            Fire.GetComponent<ParticleSystem>().Clear();
                            Fire.SetActive(true);
                            Fire.GetComponent<ParticleSystem>().Play();
                        }

                        paoDan = PoolManager.Pools["TxPool"].Spawn("PaoDan");
                        paoDan.GetComponent<BulletCtrl>().Info(attackValue);
                        paoDan.position = transform.position + new Vector3(0, 0.4f, 0.3f);
                        paoDan.LookAt(new Vector3(Enemy.transform.position.x, paoDan.position.y, Enemy.transform.position.z));
                        paoDan.GetComponent<Rigidbody>().AddForce(paoDan.forward * 10, ForceMode.Impulse);

                        paoDan.GetComponent<Rigidbody>().AddTorque(120, 0, 0);

                        break;
                    case AttackType.jiGuang:
                        // The beam is switched on once, with sound and animation. After that, each
                        // interval deals attackValue straight to the target, with no projectile.
                        if (!JiGuang.activeInHierarchy)//激光未开启时先开启
                        {
                            ToolsManager.Instance.PlayAudio(soundIndex);
                            animator.SetBool("attack", true);
                            JiGuang.SetActive(true);
                        }

                            Enemy.GetComponent<EnemyBase>().BeAttack(attackValue);
                        break;
                }
            }
            yield return new WaitForSeconds(attackInterval);

        }
    }

    /// <summary>
    /// 双子连射的开启与关闭
    /// </summary>
    /// <param name="isOpen"></param>
    public void DoubleFireCtrl(bool isOpen)
    {
        if (isOpen)
        {
            // Uses the config value rather than the current one, so calling this twice does not
            // halve the interval twice.
            attackInterval = BinDataReader.Instance.GetPlantConfigData(itemLv).AttackInterval / 2;
            if (!DoubleFireTX)
            {
                // The effect is spawned once and kept under the tower. Later calls only show or
                // hide it.
                DoubleFireTX = PoolManager.Pools["TxPool"].Spawn("DoubleFireTX").gameObject;
                DoubleFireTX.transform.SetParent(transform);
                DoubleFireTX.transform.localPosition = v3FireTX;
            }
            else DoubleFireTX.SetActive(true);
        }
        else
        {

            attackInterval = BinDataReader.Instance.GetPlantConfigData(itemLv).AttackInterval;
            if (DoubleFireTX)
                DoubleFireTX.SetActive(false);
        }
    }

    //选择最近的怪物
    float Dic;
    /// <summary>
    /// Held in fields and reset on every call. 100 is the search radius.
    /// </summary>
    float minDic;
    void ChooseEnemy()
    {
        // Enemies 100 units or farther away are never chosen.
        minDic = 100;
        for (int i = 0; i < GameCtrl.Instance.Enemys.Count; i++)
        {
            Dic = Vector3.Distance(GameCtrl.Instance.Enemys[i].transform.position, transform.position);
            if (Dic < minDic)
            {
                minDic = Dic;
                // minDic drops for every closer enemy, but only enemies at z -10 or below become
                // the target. For example, A at distance 8 with z -12 is chosen, and a later B at
                // distance 5 with z -5 only lowers minDic. If nothing qualifies, Enemy keeps its
                // previous value.
                if (GameCtrl.Instance.Enemys[i].transform.position.z <= -10)
                    Enemy = GameCtrl.Instance.Enemys[i];
            }
        }
    }

    public void Recycle()
    {
        // Moves the tower back under the pool before despawning it, so it leaves the pack slot.
        // Stopping all coroutines ends the Attack loop.
        transform.SetParent(PoolManager.Pools["PlantPool"].transform);
        PoolManager.Pools["PlantPool"].Despawn(transform);
        StopAllCoroutines();
    }

}
