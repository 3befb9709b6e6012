// Stand-in for two plug-in classes of the EZ GUI / SpriteManager kit: SpriteText (a text drawn in
// the scene) and PackedSprite (a sprite's size in world units). Not the kit: only what the game reads.
using UnityEngine;

public class SpriteText : Component
{
	public string Text = "";
}

public class PackedSprite : Component
{
	public float width;
	public float height;
}
