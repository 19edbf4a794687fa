/*
 * Abstract base for placeable towers. Subclasses supply the prices, names, current body and range,
 * and the level-up, sell and respawn behaviour. DespawmTower raises OnDronDestroy before returning
 * RootGameObject to the Towers pool, so listeners run while the tower is still spawned.
 */
using System;
using PathologicalGames;
using UnityEngine;

public abstract class TowerBaseController : MonoBehaviour
{
    #region Delegates

    public delegate void OnDronDestroyHandler();
    public event OnDronDestroyHandler OnDronDestroy;

    #endregion

    protected bool Selected;

    [HideInInspector] public TileController CurrentTileController;
    [HideInInspector] public int CurrentLevel;

    public GameObject RootGameObject;

    public string Name;

    public abstract int? NextLevelPrice { get; }

    public abstract int CurrentLevelPrice { get; }

    public abstract int SellPrice { get; }

    public abstract string LevelName { get; }

    public abstract string DronName { get; }

    public abstract int InstallPrice { get; }

    public abstract TowerLevelController CurrentBody { get; }

    public abstract float Range { get; }

    public abstract void LevelUp();

    public abstract void Sell();

    public abstract void Respawn();

    public void DespawmTower()
    {
        if (OnDronDestroy != null)
        {
            OnDronDestroy();
        }
        // The pooled object is the root, not this component's own object.
        PoolManager.Pools["Towers"].Despawn(RootGameObject.transform);
    }
}
