/*
 * Delegate types for the UI's callbacks; CreateItemDelegate builds a list item from its GameObject
 * and its data object.
 */
using UnityEngine;

public delegate void StringDelegate(string str);
public delegate void IntDelegate(int value);
public delegate void VoidDelegate();
public delegate void BoolDelegate(bool value);
public delegate void GameObjectDelegate(GameObject go);
public delegate void ItemDelegate(BaseItem item);
public delegate BaseItem CreateItemDelegate(GameObject itemGO, object itemVO);
