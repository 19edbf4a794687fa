/*
 * Spawns towers from the Towers pool onto a chosen tile and tracks the cooldowns of the mine and
 * teleport abilities. Update fills the two cooldown images every frame, then sets the ready flag
 * and color once a cooldown ends. Gun and freeze towers spend money and reserve their tile. Mine
 * and teleport placements instead restart their cooldown and leave the tile free.
 */
using Valvalin;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class TowerPlacingController : MonoBehaviour
{
    public GameObject MachineGunTower;
    public GameObject CannonTower;
    public GameObject SniperTower;
    public GameObject FreezeTower;
    public GameObject MineTower;
    public GameObject TeleportTower;

    public float MineCooldown = 120f;
    public float TeleportCooldown = 90f;

    public Image MineImageNormal;
    public Image TeleportImageNormal;

    public Image MineImageEnabled;
    public Image TeleportImageEnabled;

    /// <summary>
    /// Seconds since the last mine or teleport placement. They keep growing past the cooldown until
    /// the next placement resets them.
    /// </summary>
    private float _mineTime;
    private float _teleportTime;

    public Sprite LockedIcon;

    [HideInInspector]
    public bool MineIsReady;

    [HideInInspector]
    public bool TeleportIsReady;

    public Color NormalColor;
    public Color MineEnabledColor;
    public Color TeleportEnabledColor;

    /// <summary>
    /// Both ability images start in the normal color until their first cooldown ends.
    /// </summary>
    private void Start()
    {
        MineImageEnabled.color = NormalColor;
        TeleportImageEnabled.color = NormalColor;
    }

    private void Update()
    {
        // The fill shows cooldown progress: after 30 s of a 120 s mine cooldown it is 0.25.
        _mineTime += Time.deltaTime;
        if (_mineTime >= MineCooldown)
        {
            // The flag makes the color change happen once per cooldown rather than every frame.
            if (!MineIsReady)
            {
                MineIsReady = true;
                MineImageEnabled.color = MineEnabledColor;
                MineImageEnabled.fillAmount = 1;
            }
        }
        else MineImageEnabled.fillAmount = _mineTime / MineCooldown;

        _teleportTime += Time.deltaTime;
        if (_teleportTime >= TeleportCooldown)
        {
            if (!TeleportIsReady)
            {
                TeleportIsReady = true;
                TeleportImageEnabled.color = TeleportEnabledColor;
                TeleportImageEnabled.fillAmount = 1;
            }
        }
        else TeleportImageEnabled.fillAmount = _teleportTime / TeleportCooldown;
    }

    /// <summary>
    /// The tower goes at the tile's x and y, with z forced to 0. Each prefab is spawned from the
    /// pool, its controller is found through ObjectContainer.ChildController, and Respawn resets it
    /// for reuse. Tower types not listed below do nothing.
    /// </summary>
    public void PlaceTower(TileController tileController, TowerType type, int price)
    {
        Vector3 position = new Vector3(tileController.transform.position.x, tileController.transform.position.y, 0);

        switch (type)
        {
            case TowerType.MG:
                Transform machineGunTransform = PoolManager.Pools["Towers"].Spawn(MachineGunTower.transform, position, Quaternion.identity);
                TowerBaseController machineGunController = machineGunTransform.GetComponent<ObjectContainer>().ChildController.GetComponent<GunsTowerController>();
                machineGunController.Respawn();
                // Money is spent before the tile is reserved. Only the four gun and freeze types
                // use price.
                GameProcessManager.SpendMoney(price);
                tileController.SetReservedWithSimpleTower(machineGunController);
                break;
            case TowerType.Cannon:
                Transform cannonTransform = PoolManager.Pools["Towers"].Spawn(CannonTower.transform, position, Quaternion.identity);
                TowerBaseController cannonController = cannonTransform.GetComponent<ObjectContainer>().ChildController.GetComponent<GunsTowerController>();
                cannonController.Respawn();
                GameProcessManager.SpendMoney(price);
                tileController.SetReservedWithSimpleTower(cannonController);
                break;
            case TowerType.Sniper:
                Transform sniperTransform = PoolManager.Pools["Towers"].Spawn(SniperTower.transform, position, Quaternion.identity);
                TowerBaseController sniperController = sniperTransform.GetComponent<ObjectContainer>().ChildController.GetComponent<GunsTowerController>();
                sniperController.Respawn();
                GameProcessManager.SpendMoney(price);
                tileController.SetReservedWithSimpleTower(sniperController);
                break;
            case TowerType.Freeze:
                Transform freezeTransform = PoolManager.Pools["Towers"].Spawn(FreezeTower.transform, position, Quaternion.identity);
                TowerBaseController freezeController = freezeTransform.GetComponent<ObjectContainer>().ChildController.GetComponent<FreezeTowerController>();
                freezeController.Respawn();
                GameProcessManager.SpendMoney(price);
                tileController.SetReservedWithSimpleTower(freezeController);
                break;
            case TowerType.Mine:
                Transform mineTransform = PoolManager.Pools["Towers"].Spawn(MineTower.transform, position, Quaternion.identity);
                mineTransform.GetComponent<ObjectContainer>().ChildController.GetComponent<MineTowerController>().Respawn();
                // This method does not check MineIsReady. It clears the flag and restarts the
                // cooldown from an empty image.
                MineIsReady = false;
                _mineTime = 0;
                MineImageEnabled.color = NormalColor;
                MineImageEnabled.fillAmount = _mineTime / MineCooldown;
                break;
            case TowerType.Teleport:
                Transform teleportTransform = PoolManager.Pools["Towers"].Spawn(TeleportTower.transform, position, Quaternion.identity);
                teleportTransform.GetComponent<ObjectContainer>().ChildController.GetComponent<TeleportTowerController>().Respawn();
                // Restarts the teleport cooldown the same way.
                TeleportIsReady = false;
                _teleportTime = 0;
                TeleportImageEnabled.color = NormalColor;
                TeleportImageEnabled.fillAmount = _teleportTime / TeleportCooldown;
                break;
        }
    }
}
