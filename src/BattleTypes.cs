/// <summary>
/// 攻击方式: bullet, shell (both fly as BulletCtrl) or laser (direct damage).
/// </summary>
public enum AttackType
{
    ziDan,
    paoDan,
    jiGuang,
}

/// <summary>
/// 子弹颜色: picks the zidan_* prefab.
/// </summary>
public enum BulletColor
{
    bule,
    green,
    purple,
    red,
}
