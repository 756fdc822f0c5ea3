using PathologicalGames;
using UnityEngine;

/// <summary>
/// 怪物生成器: spawns small (type 1: Enemy1..7) or large (type 2: Enemy8..13) zombies every
/// interval, across the field's width, until it is destroyed.
/// </summary>
public class EnemyCreateCtrl : MonoBehaviour
{
    public float width = 4f;
    int type;

    public void Info(int _type, float interval)
    {
        type = _type;
        InvokeRepeating("Create", interval, interval);
    }

    void Create()
    {
        string name = type == 1 ? "Enemy" + Random.Range(1, 8) : "Enemy" + Random.Range(8, 14);
        Transform enemy = PoolManager.Pools["EnemyPool"].Spawn(name);
        enemy.position = transform.position + new Vector3(Random.Range(-width, width), 0, 0);
    }
}
