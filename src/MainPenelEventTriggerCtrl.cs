/*
 * Lets the player drag a cherry bomb from a UI button onto the ground and set it off among
 * enemies. Pressing the button, or leaving it at normal time scale, spawns a "YingTao" from
 * "PlantPool" at the mouse ray's hit on the "Plane" layer, but only while cherryCount is at least
 * 1. Entering the button again despawns the held bomb. Update makes the bomb follow the mouse; on
 * left-button release it plays the "skill" trigger, queues the bomb, spends one cherry, saves, and
 * calls Boom 0.6 s later. Boom takes the oldest queued bomb, shows the blast effect on the ground
 * under it, despawns the bomb, and damages enemies nearby.
 */
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using ixreVel;
using UnityEngine;

public class MainPenelEventTriggerCtrl : MonoBehaviour
{
    GameData gameData;

    /// <summary>
    /// Starts as a small lift but is overwritten by Boom with each blast position.
    /// </summary>
    Vector3 offect = new Vector3(0f, 0.1f, 0f);

    GameObject currentBall;

    Ray ray;
    RaycastHit hit;

    /// <summary>
    /// Released bombs waiting for their blast, oldest first; each Boom takes the oldest.
    /// </summary>
    Queue<GameObject> yingTao = new Queue<GameObject>();

    private void Awake()
    {
        gameData = DataManager.Instance.data;
    }

    public void SellImgEnter()
    {
        UIManager.Instance.GetPanel<PanelMain>().SellImgCtrl(true);
    }

    public void SellImgExit()
    {
        UIManager.Instance.GetPanel<PanelMain>().SellImgCtrl(false);
    }

    public void BoomImgDown()
    {
        if (gameData.cherryCount >= 1)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100f, (1 << LayerMask.NameToLayer("Plane"))))
            {
                currentBall = PoolManager.Pools["PlantPool"].Spawn("YingTao").gameObject;

                currentBall.transform.position = hit.point;
            }
        }
    }

    public void BoomImgExit()
    {
        // The time-scale check keeps a bomb from spawning when the pointer leaves the button while
        // the game runs at any scale other than 1.
        if (gameData.cherryCount >= 1 && Time.timeScale == 1f)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100f, (1 << LayerMask.NameToLayer("Plane"))))
            {
                currentBall = PoolManager.Pools["PlantPool"].Spawn("YingTao").gameObject;

                currentBall.transform.position = hit.point;
            }
        }
    }

    public void BoomImgEnter()
    {
        // Dragging back onto the button cancels the held bomb without spending a cherry.
        if (currentBall)
        {
            PoolManager.Pools["PlantPool"].Despawn(currentBall.transform);

            currentBall = null;
        }
    }

    private void Update()
    {
        if (currentBall)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100f, (1 << LayerMask.NameToLayer("Plane"))))
            {
                // A lerp factor of 0.8 per frame keeps the bomb close behind the cursor instead of
                // jumping to it.
                currentBall.transform.position = Vector3.Lerp(currentBall.transform.position, hit.point, 0.8f);
            }

            if (Input.GetMouseButtonUp(0))
            {
                currentBall.GetComponent<Animator>().SetTrigger("skill");

                // currentBall is cleared but yingTao keeps the reference, so Boom can still find
                // the bomb while a new one is dragged.
                yingTao.Enqueue(currentBall);
                currentBall = null;

                gameData.cherryCount--;
                DataManager.Instance.SaveByJson();

                Invoke("Boom", 0.6f);
            }
        }
    }

    void Boom()
    {
        ToolsManager.Instance.PlayAudio(10);


        Transform tf = PoolManager.Pools["TxPool"].Spawn("YingTaoBoomTX");

        GameObject ball = yingTao.Dequeue();
        offect = ball.transform.position;
        // The blast and the overlap test use ground height, not the bomb's own height.
        offect.y = 0f;
        tf.position = offect;

        PoolManager.Pools["PlantPool"].Despawn(ball.transform);

        var colls = Physics.OverlapSphere(offect, 3f, (1 << LayerMask.NameToLayer("Enemy")));

        foreach (var item in colls)
        {
            // Every collider on the "Enemy" layer within 3 units takes 8 times the AttackValue of
            // the current cherry level; each one must carry EnemyBase.
            item.transform.GetComponent<EnemyBase>().BeAttack(BinDataReader.Instance.GetPlantConfigData(gameData.cherryLv).AttackValue * 8);
        }
    }
}
