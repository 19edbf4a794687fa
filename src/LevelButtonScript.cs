/*
 * Holds a level name for a menu button and has no behaviour of its own.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonScript : MonoBehaviour
{
    public string LevelName;
}
