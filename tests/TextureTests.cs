/*
 * Checks that textura_3 shows the texture Variable.Three selects, here two for value 2, and keeps
 * it when the variable later changes to 0.
 */
using UnityEngine;
using Xunit;

public class TextureTests : SceneTest
{
    [Fact]
    public void Textura3ShowsTheTextureVariableThreePicksAndKeepsIt()
    {
        textura_3 switcher = new GameObject("Wall").AddComponent<textura_3>();
        switcher.gameObject.AddComponent<Renderer>();
        switcher.one = new Texture();
        switcher.two = new Texture();
        switcher.three = new Texture();

        Variable.Three = 2;
        Simulation.Step();
        Assert.Same(switcher.two, switcher.GetComponent<Renderer>().material.mainTexture);

        Variable.Three = 0;
        Simulation.Step();
        Assert.Same(switcher.two, switcher.GetComponent<Renderer>().material.mainTexture);
    }
}
