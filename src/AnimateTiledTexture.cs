using UnityEngine;
using System.Collections;
 
// This script animates de offset for the main texture in the attached material
// please mind that you need to configure the rows and columns in the inspector
// to suit the texture used
 
class AnimateTiledTexture : MonoBehaviour {
    // coordinates used to tile the background
    private int index = 0;
 
    // How many columns of tiles will you have for the background?
    // Mind that this scrip assumes all tiles are of the same size as the
    // tiling texture and that the texture filtering used is set to "repeat"
    public int columns = 2;
 
    // How many rows of tiles will you have for the background? See pervious note
    public int rows = 2;
 
    // Animation frames per second
    public float framesPerSecond = 10f;
 
    void Start () {
        StartCoroutine(updateTiling());
        // Sets the tile size of the texture (in UV units), based on the rows and columns
        Vector2 size = new Vector2(1f / columns, 1f / rows);
        GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex", size);
    }
 
    private IEnumerator updateTiling() {
        while (true) {
            index++;
            if (index >= rows * columns) index = 0;
            // Split into x and y indexes
            Vector2 offset = new Vector2((float)index / columns - (index / columns), // x index
                              (float)(index / columns) / rows // y index
            );
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", offset);
            yield return new WaitForSeconds(1f / framesPerSecond);
        }
    }
}
