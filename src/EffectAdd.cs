using ProtoBuf;

/// <summary>
/// 一项属性加成: which value (its name is the AddEffectConfig field) and how much.
/// </summary>
[ProtoContract]
public class EffectAdd
{
    [ProtoMember(1)]
    public AddEffectType AddEffect;

    [ProtoMember(2)]
    public double Value;
}

/// <summary>
/// 加成的属性, named as the fields of AddEffectConfig.
/// </summary>
public enum AddEffectType
{
    AddAttack = 1,
    AddLife = 2,
    AddCrit = 3,
    AddDefense = 4,
    AddDodge = 5,
    AddHit = 6,
    AddMethod = 7,
    AddAntiknock = 8,
}
