/*
 * Lets the player drag plants between pack slots and collect coins. On pointer down, a ray hit on
 * the "Plant" layer picks the object. A "plant" tag lifts it, stops its attack, marks it as
 * dragged, shows the sell/buy buttons, and lights merge tips over slots holding the same level. An
 * "hb" tag only lifts it. A hit on the "Coin" layer collects the coin. Update moves the picked
 * object along the ground and refreshes the tips. On pointer up the nearest slot decides whether
 * the plant is sold, merged, moved, swapped or sent back; a level-51 plant returned to a slot
 * opens the red-envelope panel through HbOpen.
 */
using DG.Tweening;
using PathologicalGames;
using ixreVel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerCtrl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set only when a press picks an object; it blocks a second pick during a drag and lets
    /// OnPointerUp act only after a real pick.
    /// </summary>
    bool isPressed;

    GameData gameData;

    PlantItemCtrl itemCtrl;

    Transform heChengTips;

    /// <summary>
    /// Lift applied while a plant is held, so it floats 0.5 units above the ground.
    /// </summary>
    Vector3 offect = new Vector3(0f, 0.5f, 0f);

    HB_JsonData hbdata;

    private void Start()
    {
        hbdata = HB_DataManager.Instance.data;

        isPressed = false;

        gameData = DataManager.Instance.data;

        // Child i of heChengTips is the tip over pack slot i, so it needs at least packList.Count
        // children.
        heChengTips = GameCtrl.Instance.heChengTips;
    }

    GameObject currentBall;

    Ray ray;
    RaycastHit hit;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isPressed)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Coins are tested only when the ray hits nothing on the "Plant" layer.
            if (Physics.Raycast(ray, out hit, 100f, (1 << LayerMask.NameToLayer("Plant"))))
            {
                if (hit.collider.gameObject.tag == "plant")
                {
                    // The guide finger is cleared on the first plant pick while it exists: it is
                    // despawned, enemy creation starts, and the guide step is hidden; setting it
                    // to null makes this run once.
                    if (GameCtrl.Instance.finger != null)
                    {
                        PoolManager.Pools["UIPool"].Despawn(GameCtrl.Instance.finger.transform);
                        GameCtrl.Instance.finger = null;
                        GameCtrl.Instance.LoadEnemyCreate();

                        UIManager.Instance.GetPanel<PanelNoviceGuide>().HideSecondStep();
                    }

                    isPressed = true;
                    currentBall = hit.collider.gameObject;

                    currentBall.transform.position += offect;

                    currentBall.GetComponent<PlantItemCtrl>().StopAttack();

                    currentBall.GetComponent<PlantItemCtrl>().isDrag = true;

                    UIManager.Instance.GetPanel<PanelMain>().SellAndBuyBtnCtrl(true, currentBall.GetComponent<PlantItemCtrl>().itemLv);

                    // A tip is lit over every other slot whose stored level equals the picked
                    // plant's level; for example, dragging level 3 from slot 0 with packList {3,
                    // 0, 3} lights only slot 2.
                    for (int i = 0; i < gameData.packList.Count; i++)
                    {
                        if (i != currentBall.GetComponent<PlantItemCtrl>().packIndex && currentBall.GetComponent<PlantItemCtrl>().itemLv == gameData.packList[i])
                        {
                            heChengTips.GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                            heChengTips.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
                else if (hit.collider.gameObject.tag == "hb")
                {
                    isPressed = true;
                    currentBall = hit.collider.gameObject;

                    currentBall.transform.position += offect;
                }
            }
            else if (Physics.Raycast(ray, out hit, 100f, (1 << LayerMask.NameToLayer("Coin"))))
            {
                ToolsManager.Instance.PlayAudio(3);

                hit.collider.gameObject.GetComponent<CoinCtrl>().Recycle();
            }
        }
    }

    private void Update()
    {
        if (currentBall)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100f, (1 << LayerMask.NameToLayer("Plane"))))
            {
                // The target is the ground hit plus the same lift, so the held object stays raised
                // while it follows the cursor.
                currentBall.transform.position = Vector3.Lerp(currentBall.transform.position, hit.point + offect, 0.8f);
            }

            for (int i = 0; i < gameData.packList.Count; i++)
            {
                // Stricter than the tips shown on pick: the target slot's first child must also
                // have its collider enabled, and plants of level 50 or more never show a tip,
                // matching the merge rule in OnPointerUp.
                if (i != currentBall.GetComponent<PlantItemCtrl>().packIndex && currentBall.GetComponent<PlantItemCtrl>().itemLv == gameData.packList[i]
                    && GameCtrl.Instance.Packs.GetChild(i).GetChild(0).GetComponent<Collider>().enabled == true)
                {
                    if (currentBall.GetComponent<PlantItemCtrl>().itemLv < 50)
                    {
                        heChengTips.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        heChengTips.GetChild(i).gameObject.SetActive(false);
                    }
                }
                else
                {
                    heChengTips.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isPressed)
        {
            for (int i = 0; i < gameData.packList.Count; i++)
            {
                heChengTips.GetChild(i).gameObject.SetActive(false);
            }
            UIManager.Instance.GetPanel<PanelMain>().SellAndBuyBtnCtrl(false);
            isPressed = false;

            if (currentBall)
            {
                // Finds the Packs child nearest to the drop point; only slots closer than 1000
                // units can be chosen.
                float dis = 1000;
                int index = -1;

                for (int i = 0; i < GameCtrl.Instance.Packs.childCount; i++)
                {
                    if (Vector3.Distance(currentBall.transform.position, GameCtrl.Instance.Packs.GetChild(i).position) < dis)
                    {
                        index = i;
                        dis = Vector3.Distance(currentBall.transform.position, GameCtrl.Instance.Packs.GetChild(i).position);
                    }
                }

                itemCtrl = currentBall.GetComponent<PlantItemCtrl>();

                // While the sell flag is set, the drop always returns the plant to its own slot; a
                // level-51 plant opens the red envelope instead of the sell panel and leaves the
                // flag set.
                if (GameCtrl.Instance.isSell)
                {
                    if (itemCtrl.itemLv == 51)
                    {
                        currentBall.transform.localPosition = Vector3.zero;
                        currentBall.GetComponent<PlantItemCtrl>().StartAttack();

                        HbOpen();
                    }
                    else
                    {
                        // The sell panel receives the slot and level before the plant snaps back,
                        // and the flag is then cleared.
                        UIManager.Instance.ShowPanel<PanelSell>().Info(itemCtrl.packIndex, itemCtrl.itemLv);
                        currentBall.transform.localPosition = Vector3.zero;
                        currentBall.GetComponent<PlantItemCtrl>().StartAttack();

                        GameCtrl.Instance.isSell = false;
                    }
                }
                else
                {
                    if (index != itemCtrl.packIndex)
                    {
                        // Equal levels merge through RongHe only when the target's plant collider
                        // is enabled and the level is below 50; otherwise the plant goes back to
                        // its own slot.
                        if (itemCtrl.itemLv == gameData.packList[index])
                        {
                            if (GameCtrl.Instance.Packs.GetChild(index).GetChild(0).GetComponent<Collider>().enabled == true && itemCtrl.itemLv < 50)
                            {
                                GameCtrl.Instance.RongHe(itemCtrl.itemLv, itemCtrl.packIndex, index);
                            }
                            else
                            {
                                currentBall.transform.localPosition = Vector3.zero;
                                currentBall.GetComponent<PlantItemCtrl>().StartAttack();

                                if (itemCtrl.itemLv == 51)
                                {
                                    HbOpen();
                                }
                            }
                        }
                        else if (gameData.packList[index] == 0)
                        {
                            currentBall.transform.SetParent(GameCtrl.Instance.Packs.GetChild(index));
                            currentBall.transform.localPosition = Vector3.zero;

                            gameData.packList[itemCtrl.packIndex] = gameData.packList[index];
                            gameData.packList[index] = itemCtrl.itemLv;

                            itemCtrl.packIndex = index;

                            itemCtrl.StartAttack();
                        }
                        else if (GameCtrl.Instance.Packs.GetChild(index).GetChild(0).GetComponent<Collider>().enabled == true)
                        {
                            GameObject obj = GameCtrl.Instance.Packs.GetChild(index).GetChild(0).gameObject;

                            obj.transform.SetParent(GameCtrl.Instance.Packs.GetChild(itemCtrl.packIndex));
                            obj.transform.localPosition = Vector3.zero;
                            obj.GetComponent<PlantItemCtrl>().packIndex = itemCtrl.packIndex;

                            currentBall.transform.SetParent(GameCtrl.Instance.Packs.GetChild(index));
                            currentBall.transform.localPosition = Vector3.zero;

                            gameData.packList[itemCtrl.packIndex] = gameData.packList[index];
                            gameData.packList[index] = itemCtrl.itemLv;

                            itemCtrl.packIndex = index;

                            itemCtrl.StartAttack();
                        }
                        else
                        {
                            currentBall.transform.localPosition = Vector3.zero;
                            currentBall.GetComponent<PlantItemCtrl>().StartAttack();

                            if (itemCtrl.itemLv == 51)
                            {
                                HbOpen();
                            }
                        }
                    }
                    else
                    {
                        currentBall.transform.localPosition = Vector3.zero;
                        currentBall.GetComponent<PlantItemCtrl>().StartAttack();

                        if (itemCtrl.itemLv == 51)
                        {
                            HbOpen();
                        }
                    }
                }

                // Saved after every drop, whichever branch ran.
                DataManager.Instance.SaveByJson();

                currentBall.GetComponent<PlantItemCtrl>().isDrag = false;
                currentBall = null;
            }
        }
    }

    void HbOpen()
    {
        // The first three openings (openCount 0, 1 and 2) always show the tripled amount and raise
        // the count; after that the count stays at 3.
        if (currentBall.GetComponent<PlantItemCtrl>().itemLv == 51)
        {
            if (hbdata.openCount <= 2)
            {
                hbdata.openCount++;
                HB_DataManager.Instance.SaveByJson();

                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
                UIManager.Instance.SetRedEnvelopeCur(HB_DataManager.Instance.GetTripleAmount(), true);

                UIManager.Instance.GetPanel<PanelRedEnvelope>().packIndex = currentBall.GetComponent<PlantItemCtrl>().packIndex;
            }
            else
            {
                // Random.Range with ints returns 1 to 9, so 3 out of 9 results show the tripled
                // amount and the rest show the normal amount.
                if (Random.Range(1, 10) <= 3)
                {
                    UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
                    UIManager.Instance.SetRedEnvelopeCur(HB_DataManager.Instance.GetTripleAmount(), true);

                    UIManager.Instance.GetPanel<PanelRedEnvelope>().packIndex = currentBall.GetComponent<PlantItemCtrl>().packIndex;
                }
                else
                {
                    UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
                    UIManager.Instance.SetRedEnvelopeCur(HB_DataManager.Instance.GetRedEnvelopeAmount(), false);

                    UIManager.Instance.GetPanel<PanelRedEnvelope>().packIndex = currentBall.GetComponent<PlantItemCtrl>().packIndex;
                }
            }
        }
    }
}
