/*
 * Holds numeric ids for guide steps and guide groups as two enums, with no behavior beyond an
 * empty constructor. Each GuideAction value equals its GuideNum group times 100 plus the step
 * number, so integer division by 100 gives a step's group.
 */
using UnityEngine;

public class NewGuildConfig
{
    public enum GuideAction
    {
        /// <summary>
        /// NUll is 0, outside every group, so the enum's default value names no step.
        /// </summary>
        NUll=0,
        /// <summary>
        /// Example: Strength_Step1 is 10601, that is Strength (106) times 100 plus step 1.
        /// </summary>
        Strength_Step1 = 10601,
        Strength_Step2 = 10602,
        Strength_Step3 = 10603,
        Strength_Step4 = 10604,
        Strength_Step5 = 10605,
        Strength_Step6 = 10606,
        Strength_Step7 = 10607,
        Strength_Step8 = 10608,
        Strength_Step9 = 10609,

        ZHAOMU_Step1 = 10101,
        ZHAOMU_Step2 = 10102,
        ZHAOMU_Step3 = 10103,
        ZHAOMU_Step4 = 10104,
        ZHAOMU_Step5 = 10105,
        ZHAOMU_Step6 = 10106,

        BATTLE_Step1 = 10201,
        BATTLE_Step2 = 10202,
        BATTLE_Step3 = 10203,
        BATTLE_Step4 = 10204,
        BATTLE_Step5 = 10205,
        BATTLE_Step6 = 10206,
        BATTLE_Step7 = 10207,
        BATTLE_Step8 = 10208,
        BATTLE_Step9 = 10209,
        BATTLE_Step10 = 10210,
        BATTLE_Step11 = 10211,

        GUILDSKILL_Step1 = 10301,
        GUILDSKILL_Step2 = 10302,
        GUILDSKILL_Step3 = 10303,

        EVOlE_Step1 = 10701,
        EVOlE_Step2 = 10702,
        EVOlE_Step3 = 10703,
        EVOlE_Step4 = 10704,
        EVOlE_Step5 = 10705,
        EVOlE_Step6 = 10706,
        EVOlE_Step7 = 10707,

        MAIN_Awards1 = 10401,
        MAIN_Awards2 = 10402,
        MAIN_Awards3 = 10403,

        Fighting1 = 10501,
        Fighting2 = 10502,
        Fighting3 = 10503,
        Fighting4 = 10504,
        /// <summary>
        /// The SamsungReward steps belong to group SAM (108), not FIGHT, even though they follow
        /// Fighting4 directly.
        /// </summary>
        SamsungReward1 = 10801,
        SamsungReward2 = 10802,

        HARDDUP_STEP1 = 10901,

        EQUIMENT_STEP1 = 11001,
        EQUIMENT_STEP2 = 11002,
        EQUIMENT_STEP3 = 11003,
        EQUIMENT_STEP4 = 11004,
        EQUIMENT_STEP5 = 11005,
        EQUIMENT_STEP6 = 11006,
        EQUIMENT_STEP7 = 11007,
        EQUIMENT_STEP8 = 11008,
        EQUIMENT_STEP9 = 11009,
        EQUIMENT_STEP10 = 11010,
    }

    public enum GuideNum
    {
        /// <summary>
        /// Group ids run from 101 to 110 with no gaps. The GuideAction blocks are not listed in
        /// this order; ZHAOMU (101) comes after Strength (106).
        /// </summary>
        ZhoaMu = 101,
        BATTILE = 102,
        GUILDSKILL = 103,
        MAINREWARD = 104,
        FIGHT = 105,
        Strength = 106,
        EVOlE = 107,
        SAM = 108,
        HARDDUP = 109,
        EQUIMENT=110,
}

    public NewGuildConfig() { }
}
