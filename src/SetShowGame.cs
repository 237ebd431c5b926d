/*
 * Holds the data for one battle as parallel six-element arrays, one set for the player's heroes
 * and one for the enemy, with one entry per index: seats, ids, skill effects, quality, combat
 * stats, skill parameters and BattleConfig objects. Nothing here reads or writes them, so the
 * class only carries values between other code. Every array is created with six elements, so
 * indexes 0 to 5 are in range, but Unity serializes public fields, and values saved in the
 * inspector replace these initializers and may have other lengths. Stage and Chapter are static,
 * so they are shared by every instance rather than stored per component.
 */
using UnityEngine;

public class SetShowGame : MonoBehaviour
{
    public int MyHeroNum;
    public int MyEnemyHeroNum;

    public bool BBoss;
    //对应站位数
    public int[] MyHeroSeats = new int[6];
    /// <summary>
    /// Enemy counterpart of MyHeroSeats; every entry starts at 0 until assigned.
    /// </summary>
    public int[] MyEnemySeats = new int[6];
    //对应mydata，用于播放动画
    public string[] MyHeroId = new string[6];
    /// <summary>
    /// A new string array holds null in every entry, not empty strings, until it is filled.
    /// </summary>
    public string[] MyEnemyId = new string[6];

    //英雄技能信息
    public string[] MyHeroSkillEffect = new string[6];
    public string[] MyEnemySkillEffect = new string[6];
    public string[] MyEnemyName = new string[6];

    

    /// <summary>
    /// Static fields are not serialized by Unity, so these start at 1 and 21 and change only when
    /// code assigns them, never from the inspector.
    /// </summary>
    public static int Stage = 1;
    public static int Chapter = 21;

    //一些信息
    public int[] MyHeroQulity = new int[6];
    /// <summary>
    /// Hero and enemy fields come in pairs from here on: a number array starts at 0 in every entry
    /// until assigned.
    /// </summary>
    public int[] MyEnemyQulity = new int[6];
    public int[] MyHeroCharacter = new int[6];
    public int[] MyEnemyCharacter = new int[6];

    public float[] MyHeroAtk = new float[6];
    public float[] MyEnemyAtk = new float[6];

    public float[] MyHeroAttackTime = new float[6];
    public float[] MyEnemyAttackTmie = new float[6];
    public float[] MyHeroMethod = new float[6];
    public float[] MyEnemyMethod = new float[6];
    public float[] MyHeroLife = new float[6];
    public float[] MyEnemyLife = new float[6];
    public float[] MyHeroDefense = new float[6];
    public float[] MyEnemyDefense = new float[6];
    public float[] MyHeroSunderArmor = new float[6];
    public float[] MyEnemySunderArmor = new float[6];
    public float[] MyHeroCrit = new float[6];
    public float[] MyEnemyCrit = new float[6];
    public float[] MyHeroAntiknock = new float[6];
    public float[] MyEenmyAntiknock = new float[6];
    public float[] MyHeroHit = new float[6];
    public float[] MyEnemyHit = new float[6];
    public float[] MyHeroDodge = new float[6];
    public float[] MyEnemyDodge = new float[6];
    public float[] MyHeroAbsorption = new float[6];
    public float[] MyEnemyAbsorption = new float[6];
    public float[] MyHeroPercentageAbsorption = new float[6];
    public float[] MyEnemyPercentageAbsorption = new float[6];
    public float[] MyHeroCritHit = new float[6];
    public float[] MyEnemyCritHit = new float[6];
    public float[] MyHeroCritRateCorrection = new float[6];
    public float[] MyEnemyCritRateCorrection = new float[6];
    public float[] MyHeroDodgeRateCorrection = new float[6];
    public float[] MyEnemyDodgeRateCorrection = new float[6];
    public float[] MyHeroAvoidInjuryRateCorrection = new float[6];
    public float[] MyEnemyAvoidInjuryRateCorrection = new float[6];
    public float[] MyHeroRecoveryPpercentage = new float[6];
    public float[] MyEnemyRecoveryPpercentage = new float[6];

    /// <summary>
    /// Every entry starts as Vector3.zero rather than a unit scale until it is filled.
    /// </summary>
    public Vector3[] MyEnemyScale = new Vector3[6];

    //技能参数信息
    public int[] MyHeroSkillCd = new int[6];
    /// <summary>
    /// Enemy counterpart of MyHeroSkillCd, indexed the same way.
    /// </summary>
    public int[] MyEnemySkillCd = new int[6];
    public int[] MyHeroSkillTarget = new int[6];
    public int[] MyEnemySkillTarget = new int[6];
    public int[] MyHeroIsBeiDong = new int[6];
    public float[] MyHeroSkillFactor = new float[6];
    public int[] MyEnemyIsBeiDong = new int[6];
    public float[] MyEnemySkillFactor = new float[6];

    public int[] MyHeroSkillType = new int[6];
    public int[] MyEnemySkillType = new int[6];

    public int[] MyHeroSkillData1 = new int[6];
    public int[] MyHeroSkillData2 = new int[6];
    public int[] MyHeroSkillData3 = new int[6];

    public int[] MyEnemySkillData1 = new int[6];
    public int[] MyEnemySkillData2 = new int[6];
    public int[] MyEnemySkillData3 = new int[6];

    public int[] MyHeroSkillCdGo = new int[6];
    public int[] MyEnemySkillCdGo = new int[6];

    public int[] MyHerosFujiang = new int[6];
    public int[] MyHerosFujiangData1 = new int[6];
    public int[] MyHerosFujiangData2 = new int[6];

    public int[] MyEnemyFujiang = new int[6];
    public int[] MyEnemyFujiangData1 = new int[6];
    public int[] MyEnemyFujiangData2 = new int[6];

    public int[] MyHeroTongShuai = new int[6];
    public int[] MyHeroTongShuai1 = new int[6];
    public int[] MyHeroTongShuai2 = new int[6];

    public int[] MyEnemyTongShuai = new int[6];
    public int[] MyEnemyTongShuai1 = new int[6];
    public int[] MyEnemyTongShuai2 = new int[6];



    
    //用于执行动画
    public BattleConfig[] MyHeroBattleConfigs = new BattleConfig[6];
    /// <summary>
    /// Enemy counterpart of MyHeroBattleConfigs, with one entry per index from 0 to 5.
    /// </summary>
    public BattleConfig[] MyEnemyBattleConfigs = new BattleConfig[6];


}
