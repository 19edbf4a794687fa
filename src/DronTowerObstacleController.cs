/*
 * Tracks which 2D colliders currently overlap this trigger so that a placement check can ask
 * whether the spot is free. Enter and stay add the collider to a set, and exit removes it.
 * AbleToBePlaced is true only while the set is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class DronTowerObstacleController : MonoBehaviour
{
    private SpriteRenderer _sprite;

    /// <summary>
    /// A set, so repeated stay callbacks for the same collider count only once.
    /// </summary>
    private HashSet<Collider2D> _objects = new HashSet<Collider2D>();

    // Use this for initialization
    void Start()
    {
        _sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        OnTriggerReaction(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        OnTriggerReaction(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (_objects.Contains(other))
        {
            _objects.Remove(other);
        }
    }

    void OnTriggerReaction(Collider2D other)
    {
        if (!_objects.Contains(other))
        {
            _objects.Add(other);
        }
    }

    public bool AbleToBePlaced()
    {
        if (_objects.Count == 0)
        {
            return true;
        }

        return false;
    }
}
