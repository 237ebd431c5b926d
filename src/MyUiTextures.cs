/*
 * Serializable pairing of a string key with a Texture.
 */
using UnityEngine;

/// <summary>
/// 美术后续添加的图片都在这个类中添加
/// </summary>
[System.Serializable]
public class MyUiTextures
{
    public string Key;
    public Texture Texture;
}
