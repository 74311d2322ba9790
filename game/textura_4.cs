/*
 * Shows one of three textures on this object's renderer material, chosen each frame by the value
 * of Variable.Four.
 */
using UnityEngine;

public class textura_4 : MonoBehaviour
{
    public Texture one;
    public Texture two;
    public Texture three;



    // Update is called once per frame
    void Update()
    {
        // Values other than 1, 2 or 3 keep whatever texture was last set.
        if (Variable.Four == 1)
            GetComponent<Renderer>().material.mainTexture = one;
        else if (Variable.Four == 2)
            GetComponent<Renderer>().material.mainTexture = two;
        else if (Variable.Four == 3)
            GetComponent<Renderer>().material.mainTexture = three;
    }
}
