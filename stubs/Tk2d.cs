// Stand-in for the 2D Toolkit sprite and camera: not 2D Toolkit. A blank sprite that keeps its
// sprite name, colour and scale.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSprite : MonoBehaviour
{
    readonly tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
    public Color color { get; set; } = Color.white;
    public Vector3 scale { get; set; } = new Vector3(1, 1, 1);
    public void SetSprite(string spriteName) => definition.name = spriteName;
    public tk2dSpriteDefinition GetCurrentSpriteDef() => definition;
}

public class tk2dCamera : MonoBehaviour { }
