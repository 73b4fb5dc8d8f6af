/*
 * Serializable stats for one unit type, edited inside a UnitConfigurationListSO asset, with
 * inspector defaults.
 */
using System;

[Serializable]
public class UnitConfigurationEntrySO
{
    public UnitTypeEnum UnitType;
    public int Damage;
    public int TotalHealth = 1000;
    public int HealthPerPart = 100;
    public int AvailableFromLevel = 1;
    public float Speed = 1.0f;
    public float Range = 1f;
    public string Name = "NoName";
}
