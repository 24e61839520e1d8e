using UnityEngine;

/// <summary>
/// Applies the brightness saved in PlayerPrefs as the grey of the scene's ambient light.
/// </summary>
public class BrightnessHandler : MonoBehaviour
{
    public float brightness = 1.0f;

    public void LoadSavedBrightness()
    {
        brightness = PlayerPrefs.GetFloat("brightness", brightness);
        RenderSettings.ambientLight = new Color(brightness, brightness, brightness, 1.0f);
    }
}
