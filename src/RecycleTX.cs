/*
 * Returns this effect to "TxPool" delay seconds after each enable, so spawned effects remove
 * themselves.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class RecycleTX : MonoBehaviour
{
    public float delay = 2f;

    private void OnEnable()
    {
        Invoke("Recycle", delay);
    }

    void Recycle()
    {
        PoolManager.Pools["TxPool"].Despawn(this.transform);
    }
}
