/*
 * Scrolls a disabled ScrollRect's content downward at a steady rate and wraps it back to the top,
 * giving an endless credits-style crawl.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAutoScroll : MonoBehaviour
{
    public ScrollRect Scroll;

    public float Speed;

    private void Awake()
    {
        Scroll.enabled = false;
    }

    private void OnEnable()
    {
        Scroll.verticalNormalizedPosition = 1f;
    }

    private void Update()
    {
        Single nextPos = Scroll.verticalNormalizedPosition - (Time.deltaTime * Speed);
        // Near the bottom, within 0.01 of 0, the position jumps back to the top (1).
        if (Math.Abs(nextPos) <= 0.01f)
        {
            nextPos = 1f;
        }
        Scroll.verticalNormalizedPosition = nextPos;
    }
}
