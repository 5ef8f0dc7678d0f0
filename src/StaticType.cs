/// <summary>
/// Tunable constants; each value is the id of its row in the StaticValue table.
/// </summary>
public enum StaticType
{
    EnergyMax = 1,
    EnergyRecoveryTime = 2,
    FullEp = 3,
    EnegyAccelerate = 4,
    EnegyVipMax = 5,
    GoldAccelerate = 6,
    BlackList = 7,
    RewardMode = 8,
    DaliTaskMode = 9,
    BaseAmplitudePower = 10,
    DefualtSensitivity = 11,
    RepeatPassLevelAwardRate = 12,
    DialDiamondNeeded = 13,
    DialFreeCdTime = 14,
    DialWeaponWeightGrowRate = 15,
    WeaponUpgradeMoneyChange = 16
}
