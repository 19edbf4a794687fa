/*
 * Serializable inspector record for one level entry: name, title, description and picture.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelItem
{
    public string LevelName;
    public string LevelTitle;
    public string LevelDerscription;
    public Sprite Pic;
}
