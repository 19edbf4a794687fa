/*
 * Decides at Start whether this screen stays visible. Without CheckMapCondition it always hides.
 * With it, the screen stays only when LevelManager.LoadMap equals EnableOnMapChecked; for example,
 * EnableOnMapChecked true and LoadMap false hides it.
 */
using UnityEngine;

public class UIScreenOnStartDisabler : MonoBehaviour
{
    public bool CheckMapCondition;
    public bool EnableOnMapChecked;

    private void Start()
    {
        if (CheckMapCondition)
        {
            if (!EnableOnMapChecked)
            {
                if (Valvalin.LevelManager.LoadMap)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            { 
                if(!Valvalin.LevelManager.LoadMap)
                { 
                    gameObject.SetActive(false);
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
