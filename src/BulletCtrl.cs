using PathologicalGames;
using UnityEngine;

/// <summary>
/// A bullet or shell: damages the first enemy it hits, then goes back to TxPool; one that hits
/// nothing goes back after lifeTime.
/// </summary>
public class BulletCtrl : MonoBehaviour
{
    public float lifeTime = 3f;
    ulong attackValue;
    float life;

    /// <summary>
    /// Called on every spawn, before the turret pushes it: clears the speed left from its last use.
    /// </summary>
    public void Info(ulong value)
    {
        attackValue = value;
        life = 0;
        Rigidbody body = GetComponent<Rigidbody>();
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector3.zero;
    }

    void Update()
    {
        life += Time.deltaTime;
        if (life > lifeTime)
        {
            Recycle();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        EnemyBase enemy = other.GetComponent<EnemyBase>();
        if (!gameObject.activeSelf || enemy == null || enemy.isDie) return;
        enemy.BeAttack(attackValue);
        Recycle();
    }

    void Recycle()
    {
        PoolManager.Pools["TxPool"].Despawn(transform);
    }
}
