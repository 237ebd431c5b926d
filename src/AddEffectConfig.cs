using System.Collections.Generic;

/// <summary>
/// 装备属性加成: what an item or an evolution star adds to a card. The field names are the names of
/// AddEffectType, so a list of EffectAdd is summed into it by name.
/// </summary>
public class AddEffectConfig
{
    public double AddAttack;
    public double AddLife;
    public double AddCrit;
    public double AddDefense;
    public double AddDodge;
    public double AddHit;
    public double AddMethod;
    public double AddAntiknock;

    /// <summary>
    /// The bonuses of the list, each on the field of its name.
    /// </summary>
    public static AddEffectConfig FromList(List<EffectAdd> effectAddList)
    {
        AddEffectConfig config = new AddEffectConfig();
        if (effectAddList != null)
        {
            foreach (EffectAdd effect in effectAddList)
            {
                System.Reflection.FieldInfo field = typeof(AddEffectConfig).GetField(effect.AddEffect.ToString());
                field.SetValue(config, (double)field.GetValue(config) + effect.Value);
            }
        }
        return config;
    }
}
