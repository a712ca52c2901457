/*
 * Setup copies a directional light's forward vector, with w set to zero, into a vector property of
 * the renderer's shared material, so every object using that material gets the value. With no
 * light assigned it looks for a scene object named "Directional light", and it returns if either
 * the renderer or the light is missing.
 */
using UnityEngine;

public class WaterDirectionalLight : MonoBehaviour {

    public Renderer rend;
    public Light directionalLight;
    public string matProperty="_LightDir";

    public void Setup()
    {
        if (!rend)
        {
            return;
        }
        if (!directionalLight)
        {
            GameObject dirLight = GameObject.Find("Directional light");
            if (dirLight) {
                directionalLight = dirLight.GetComponent<Light>();
            }
        }
        if (!directionalLight)
        {
            return;
        }
        Vector3 globalUpVec = directionalLight.transform.forward;
        Material mat = rend.sharedMaterial;
        Vector4 lightVec4 = new Vector4(globalUpVec.x, globalUpVec.y, globalUpVec.z, 0.0f);
        mat.SetVector(matProperty, lightVec4);
        rend.sharedMaterial = mat;
    }

}
