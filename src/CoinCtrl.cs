using ixreVel;
using PathologicalGames;
using System;
using UnityEngine;

/// <summary>
/// A dropped coin: on the ground it is one of GameCtrl.Coins; a tap collects it for the base price
/// of the plant that can be bought now.
/// </summary>
public class CoinCtrl : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GameCtrl.Instance.Coins.Add(gameObject);
    }

    public void Recycle()
    {
        GameData gameData = DataManager.Instance.data;
        GameCtrl.Instance.Coins.Remove(gameObject);
        gameData.coinsCount = (Convert.ToUInt64(gameData.coinsCount) + BinDataReader.Instance.GetPlantConfigData(gameData.currentCanBuyCarLv).BasicCoins).ToString();
        DataManager.Instance.SaveByJson();
        PoolManager.Pools["TxPool"].Despawn(transform);
    }
}
