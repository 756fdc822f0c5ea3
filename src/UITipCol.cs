/*
 * Floating tip text: on each enable it moves to 400 units below its parent's origin, rises 300
 * units over one second regardless of time scale, then despawns to "UIPool".
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class UITipCol : MonoBehaviour
{
    Text txt;

    private void OnEnable()
    {
        txt = GetComponent<Text>();

        transform.localPosition = Vector3.zero + Vector3.down * 400f;

        transform.DOLocalMoveY(transform.localPosition.y + 300f, 1f).SetEase(Ease.OutCirc).SetUpdate(true).OnComplete(() =>
        {
            PoolManager.Pools["UIPool"].Despawn(transform);
        });
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="index">0 我的金币太少了,先去合成一棵高级植物赚钱吧； 1 我的背包满了,先卖掉一棵高级植物吧； 2 高级的植物才能释放这么大的技能呢； 3 我最少要放置两颗植物才能开始战斗</param>
    public void TxtInfo(int index)
    {
        // txt is set in OnEnable, so call this after the tip has been spawned; index selects an
        // entry of tipList.
        txt.text = Const.Instance.tipList[index];
    }
}
