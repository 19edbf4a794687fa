/*
 * Per-upgrade fractions that MineTowerController multiplies into its damage and range.
 */
using System;

[Serializable]
public class MineTowerUpgrade
{
    public string UpgradeName;
    public float Damage;
    public float Range;
}
