/*
 * Empty component referenced by LevelStarterController's LevelInfoWidet field.
 */
using Valvalin;
using UnityEngine;
using PathologicalGames;
using UnityEngine.UI;
public class LevelInfoController : MonoBehaviour
{
 
}
