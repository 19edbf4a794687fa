/*
 * Handles one map tile. A click opens a tower menu, selects a destructible tile for attack, or
 * shows the locked selector. Damage turns a destructible tile into a simple or locked one and pays
 * a reward. The SetReserved methods disable the tile's collider while a tower stands on it, until
 * the tower's OnDronDestroy event calls ReleaseTile. At start, the tile records which ground edges
 * it lies on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valvalin;

public class TileController : DistructableObject
{
    /// <summary>
    /// The tower standing on this tile; ReleaseTile reads it to unsubscribe.
    /// </summary>
    private TowerBaseController _currentTower;
    private UIRootCloudController _cloud;
    private CameraController _cameraController;
    /// <summary>
    /// True only from a mouse press on this tile until the pointer leaves it or the button is
    /// released.
    /// </summary>
    private bool _pressed;

    [HideInInspector]
    public bool TowerPlaced;

    public GameObject[] SimpleChildren;

    public Sprite DestroyedSprite;

    public AudioClip DeathSound;
    public float DeathSoundScale = 1;

    public string DamageParticleSystemName;
    public int DamageParticlesCount;

    public HealthBarController HealthBar;

    public TileType Type;
    public float Health;

    public int Reward;

    [HideInInspector]
    public List<BorderType> Borders = new List<BorderType>();

    public bool IsSelected;
    private BoxCollider2D _collider;
    private SpriteRenderer _spriteRenderer;

    private float _currentHealth;

    private void Start()
    {
        _collider = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        _cloud = GameUIController.RootCloud;
        _currentHealth = Health;

        if (HealthBar != null)
            HealthBar.SetValue(_currentHealth, Health);

        _cameraController = Camera.main.GetComponent<CameraController>();

        // A container tile keeps its children hidden until it is destroyed.
        if (Type == TileType.DistructiveContainer)
        {
            foreach (var child in SimpleChildren)
            {
                child.SetActive(false);
            }
        }

        if(Math.Abs(GroundController.GetLeftBorder() - transform.position.x) < 0.01f)
        {
            Borders.Add(BorderType.Left);
        }

        if (Math.Abs(GroundController.GetRightBorder() - transform.position.x) < 0.01f)
        {
            Borders.Add(BorderType.Right);
        }

        if (Math.Abs(GroundController.GetBottomBorder() - transform.position.y) < 0.01f)
        {
            Borders.Add(BorderType.Bottom);
        }

        if (Math.Abs(GroundController.GetTopBorder() - transform.position.y) < 0.01f)
        {
            Borders.Add(BorderType.Top);
        }
    }

    /// <summary>
    /// A press made while the camera menu is pressed is not recorded, so the matching release is
    /// ignored too.
    /// </summary>
    private void OnMouseDown()
    {
        if (_cameraController._isMenuPressed)
            return;
        _pressed = true;
    }

    private void OnMouseExit()
    {
        _pressed = false;
    }

    private void OnMouseUp()
    {
        // A click counts only when the press began on this tile, the pointer stayed on it, and the
        // camera is neither dragging nor in its menu.
        if (!_pressed || _cameraController._isDragging || _cameraController._isMenuPressed)
            return;
        
        _pressed = false;

        // No menu opens while the cloud is active or has just been hidden.
        if (_cloud != null && !UIRootCloudController.JustHidden && !_cloud.IsActive)
        {
            switch (Type)
            {
                case TileType.Distructive:
                case TileType.DistructiveContainer:
                case TileType.DistructiveLocked:
                    // Clicking a selected destructible tile again cancels the attack instead of
                    // starting another.
                    if (!IsSelected)
                    {
                        IsSelected = true;
                        GunsTowerController.KillTile(this);
                    }
                    else
                    {
                        IsSelected = false;
                        GunsTowerController.AbortKilling();
                    }
                    break;
                case TileType.Locked: 
                    GameUIController.ShowLockedSelector(this); 
                    break;
                case TileType.Unselectable: 
                    break;
                case TileType.Road: 
                    _cloud.ShowRoadTowerCloud(this); 
                    break;
                case TileType.Simple: 
                    _cloud.ShowSimpleTowerCloud(this); 
                    break;
            }
        }
    }

    /// <summary>
    /// Draws an editor icon for each tile type; container and unselectable tiles get none.
    /// </summary>
    private void OnDrawGizmos()
    {
        switch (Type)
        {
            case TileType.Distructive: Gizmos.DrawIcon(transform.position, "distractive.png", false); break;
            case TileType.Locked: Gizmos.DrawIcon(transform.position, "locked.png", false); break;
            case TileType.DistructiveLocked: Gizmos.DrawIcon(transform.position, "dist_locked.png", false); break;
            case TileType.Road: Gizmos.DrawIcon(transform.position, "road.png", false); break;
            case TileType.Simple: Gizmos.DrawIcon(transform.position, "simple.png", false); break;
        }
    }

    /// <summary>
    /// Without a collider the tile receives no mouse events while the tower stands on it. If the
    /// tower object has no TowerBaseController, nothing is reserved.
    /// </summary>
    public void SetReservedWithSimpleTower(TowerBaseController tower)
    {
        _currentTower = tower;
        TowerBaseController towerBaseController = _currentTower.GetComponent<TowerBaseController>();
        if (towerBaseController != null)
        {
            TowerPlaced = true;
            _collider.enabled = false;
            towerBaseController.CurrentTileController = this;
            towerBaseController.OnDronDestroy += ReleaseTile;
        }
    }

    /// <summary>
    /// Performs the same reservation as SetReservedWithSimpleTower.
    /// </summary>
    public void SetReservedWithRoadTower(TowerBaseController tower)
    {
        _currentTower = tower;

        TowerBaseController towerBaseController = _currentTower.GetComponent<TowerBaseController>();
        if (towerBaseController != null)
        {
            TowerPlaced = true;
            _collider.enabled = false;
            towerBaseController.CurrentTileController = this;
            towerBaseController.OnDronDestroy += ReleaseTile;
        }
    }

    /// <summary>
    /// Unsubscribes, so the tower's later OnDronDestroy events no longer call this tile.
    /// </summary>
    private void ReleaseTile()
    {
        TowerPlaced = false;

        _collider.enabled = true;
        TowerBaseController towerBaseController = _currentTower.GetComponent<TowerBaseController>();

        if (towerBaseController != null)
            towerBaseController.OnDronDestroy -= ReleaseTile;
    }

    /// <summary>
    /// Health and damage particles update on every hit. The destruction branch runs once, because
    /// it clears IsAlive first.
    /// </summary>
    public override void TakeDamage(float damage, Vector3 direction)
    {
        _currentHealth -= damage;
        if (HealthBar != null)
            HealthBar.SetValue(_currentHealth, Health);

        if (DamageParticleSystemName != string.Empty)
        {
            FxManager.EmitCount(DamageParticleSystemName, transform.position, transform.rotation, DamageParticlesCount);
        }

        if (IsAlive && _currentHealth <= 0)
        {
            IsAlive = false;
            GameUIController.ShowMoneyTag(transform.position, Reward);
            IsSelected = false;
            GameProcessManager.AddMoney(Reward);
            GameUIController.HideKillTileSelector();

            // Destroyed tiles become buildable: Distructive and DistructiveContainer turn into
            // Simple, and DistructiveLocked turns into Locked. A container also disables its
            // collider and shows its children.
            if (Type == TileType.Distructive)
                Type = TileType.Simple;

            if (Type == TileType.DistructiveContainer)
            {
                Type = TileType.Simple;
                _collider.enabled = false;
                foreach (var child in SimpleChildren)
                {
                    child.SetActive(true);
                }                
            }

            if (Type == TileType.DistructiveLocked)
                Type = TileType.Locked;

            gameObject.layer = 12;

            // The destroyed sprite is drawn on the Low tiles sorting layer.
            _spriteRenderer.sprite = DestroyedSprite;
            _spriteRenderer.sortingLayerName = "Low tiles";

            if (DeathSound != null) AudioManager.GlobalAudioSource.PlayOneShot(DeathSound, DeathSoundScale);

            FxManager.EmitCount("enemy_explosion", transform.position, transform.rotation, 40);
        }
    }
}
