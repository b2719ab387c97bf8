/*
 * When ChangeSkybox is called, sets the scene skybox to the material at the index selected in the
 * Dropdown on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkyboxChanger : MonoBehaviour
{
    private Dropdown _dropdown;
    public Material[] Skyboxes;
    public void Awake()
    {
        _dropdown = GetComponent<Dropdown>();
    }
    public void ChangeSkybox()
    {
        // The dropdown value is used directly as an index, so Skyboxes needs an entry for each
        // option.
        RenderSettings.skybox = Skyboxes[_dropdown.value];
    }
}
