using UnityEngine;

/// <summary>
/// Sets the target frame rate for this scene.
/// </summary>
public class FPSController : MonoBehaviour
{
    public int FPS = 60;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = FPS;
    }
}
