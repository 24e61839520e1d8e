/*
 * Switches an outline on this object's renderer according to its distance from the main camera.
 * Start adds one extra material slot that holds transparentMaterial. Update swaps that last slot
 * to outlineMaterial when the camera comes within outlineDistance, and back when it leaves.
 * showOutline records the current state, so the materials array is rewritten only when the state
 * changes.
 */
using UnityEngine;

public class ObjectOutline : MonoBehaviour {
    public Material transparentMaterial;
    public Material outlineMaterial;

    public bool hasOutline = true;

    public float outlineDistance = 10f;
    public bool showOutline;
    private Material[] tempMat;
    private Transform camTransform;

    // Use this for initialization
    void Start () {
        if (!transparentMaterial || !outlineMaterial) { return; }

        // Do tempMat things once
        tempMat = new Material[this.renderer.materials.Length + 1];
        for (int i = 0; i < this.renderer.materials.Length; i++)
            tempMat[i] = this.renderer.materials[i];
        tempMat[tempMat.Length - 1] = transparentMaterial;
        // Renderer.materials returns a copy, so the edited array must be assigned back before the
        // change shows.
        this.renderer.materials = tempMat;
    }
	
	// Update is called once per frame
	void Update () {
        if (!transparentMaterial || !outlineMaterial) { 
            // If either material is missing, the component removes itself.
            Destroy(this);
            return; 
        }

        // The camera transform is fetched again whenever Camera.main becomes a different camera.
        if (Camera.main && camTransform != Camera.main.transform)
        {
            camTransform = Camera.main.transform;
        }

        // Set the outline on and off
        if (Vector3.Distance(this.transform.position, camTransform.position) < outlineDistance)
        {
            // Example: with outlineDistance 10, a camera at 9.5 units turns the outline on once,
            // and a camera at 10.5 units turns it off.
            if (!showOutline)
            {
                showOutline = true;
                
                tempMat = this.renderer.materials;
                tempMat[tempMat.Length - 1] = outlineMaterial;
                this.renderer.materials = tempMat;
            }
        }
        else
        {
            if (showOutline)
            {
                showOutline = false;

                tempMat = this.renderer.materials;
                tempMat[tempMat.Length - 1] = transparentMaterial;
                this.renderer.materials = tempMat;
            }
        }
    }

}
