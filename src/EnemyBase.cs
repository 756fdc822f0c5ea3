using ixreVel;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// A zombie: joins GameCtrl.Enemys while spawned and walks toward the backpack (-z). Its HP grows
/// with the level. Reaching the DianWang line loses the round; the moving DianWang kills it.
/// EnemyID 14 and up is a boss, whose death passes the level.
/// </summary>
public class EnemyBase : MonoBehaviour
{
    public int EnemyID;
    public float speed = 1.5f;
    public ulong baseHp = 4;
    /// <summary>
    /// How much the kill fills the cherry bomb's bar (100 gives one more bomb).
    /// </summary>
    public float cherryValue = 10;
    public bool isDie;

    ulong hp;

    private void OnEnable()
    {
        isDie = false;
        hp = (ulong)(baseHp * System.Math.Pow(1.4, DataManager.Instance.data.currentLV - 1));
        GameCtrl.Instance.Enemys.Add(gameObject);
    }

    private void OnDisable()
    {
        if (GameCtrl.Instance != null)
        {
            GameCtrl.Instance.Enemys.Remove(gameObject);
        }
    }

    private void Update()
    {
        transform.position += Vector3.back * speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isDie && other.gameObject == GameCtrl.Instance.DianWang)
        {
            if (GameCtrl.Instance.IsPlaying)
            {
                GameCtrl.Instance.DianWangMove();
            }
            Die();
        }
    }

    public void BeAttack(ulong value)
    {
        if (isDie) return;
        hp = value >= hp ? 0 : hp - value;
        if (hp == 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Death sound 12-17 for the small ones, 18-19 for the large, 20-22 for a boss.
    /// </summary>
    public void Die()
    {
        if (isDie) return;
        isDie = true;
        GameData gameData = DataManager.Instance.data;
        if (EnemyID >= 14) ToolsManager.Instance.PlayAudio(20 + (EnemyID - 14) % 3);
        else if (EnemyID >= 8) ToolsManager.Instance.PlayAudio(18 + EnemyID % 2);
        else ToolsManager.Instance.PlayAudio(12 + (EnemyID - 1) % 6);

        GameCtrl.Instance.CherrySld += cherryValue;
        if (GameCtrl.Instance.CherrySld >= 100)
        {
            GameCtrl.Instance.CherrySld = 0;
            if (gameData.cherryCount < 3)
            {
                gameData.cherryCount++;
                DataManager.Instance.SaveByJson();
            }
        }

        // A boss swept away by a lost round passes nothing.
        if (EnemyID >= 14 && GameCtrl.Instance.IsPlaying)
        {
            gameData.currentLV++;
            DataManager.Instance.SaveByJson();
            GameCtrl.Instance.Pass();
        }
        PoolManager.Pools["EnemyPool"].Despawn(transform);
    }
}
