/*
 * Serializable path waypoint: a position, plus whether the path turns there and the kind of turn.
 */
using System;
using Valvalin;
using UnityEngine;

[Serializable]
public class PathPoint
{
    public Vector3 Point;
    public bool IsTurn;
    public TurnType Type;
}
