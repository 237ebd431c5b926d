/*
 * Static, process-wide game state shared across scenes: the current user and role, challenge
 * targets, enemy configurations, the server base address that ExchangeHelper prefixes to request
 * paths, and a scene touch flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sollavio;
using Random = System.Random;
/// <summary>
/// 游戏的全局数据类
/// </summary>
public static class Global
{
    public static User CurrentUser;
    public static Role _currentRole;
    /// <summary>
    /// Setting a role replaces a null Bag with an empty list so readers can iterate it without a
    /// null check; assigning null is allowed and skips that step.
    /// </summary>
    public static Role CurrentRole
    {
        get { return _currentRole; }
        set
        {

            _currentRole = value;
            if (_currentRole == null)
            {
                return;
            }
            if (_currentRole.Bag == null)
            {
                _currentRole.Bag = new List<HeroSimpleConfig>();
            }
        }
    }

    public static string ChatId;

    public static JjcRole ChallengeRole;
    public static Dictionary<int, HeroSimpleConfig> ChallengeRoleZhenConfig;
    public static string PackageForAndroid = "com.example.GameSdk";
    public static string ServerSource = "http://game-server.example:8765";
    public static StrongEnimyCreateConfig enimyCreateConfig;
    public static List<StrongEnimyCreateConfig> BossList = new List<StrongEnimyCreateConfig>();
    public static bool SceneCanTouch = true;

}
