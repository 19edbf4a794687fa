using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves a selection arrow toward whichever toggle in ToggleList is on. OnEnable turns every toggle
/// off, selects the first one and snaps the arrow onto it. UpdateToggles picks up the new
/// selection, and Update eases the arrow toward it.
/// </summary>
public class UIArrowController : MonoBehaviour
{
    public List<Toggle> ToggleList;
    private Toggle _currentToggle;
    private bool _isSetted;

    void OnEnable()
    {
        foreach (var toggle in ToggleList)
        {
            toggle.isOn = false;
        }

        _currentToggle = ToggleList[0];
        _currentToggle.isOn = true;

        var p = transform.position;
        p.y = _currentToggle.transform.position.y;
        p.x = _currentToggle.transform.position.x;
        transform.position = p;
    }

    void Update()
    {

        var pos = transform.position;
        pos.y = _currentToggle.transform.position.y;
        pos.x = _currentToggle.transform.position.x;

        // A Lerp factor of 8*deltaTime closes about 13% of the gap per frame at 60 fps.
        transform.position = Vector3.Lerp(transform.position, pos, 8*Time.deltaTime);
    }

    public void UpdateToggles()
    {
        foreach (var toggle in ToggleList)
        {
            if (toggle.isOn)
                _currentToggle = toggle; 
        }
    }
}
