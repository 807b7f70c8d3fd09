/*
 * Fills a theme preview from a TileTheme, and Bounce pops its root the same way the other previews
 * do.
 */
using UnityEngine;

public class ThemePreview : MonoBehaviour {

	public ThemeTypes themeType;
	public Transform root;
	public Renderer background;
	public Renderer[] tiles = new Renderer[0];
	public Vector3 unselectedScale = Vector3.one;
	public Vector3 selectedScale = Vector3.one;

	public void ApplyTheme(TileTheme theme) {
		themeType = theme.themType;
		if (background != null)
			background.material = theme.tilesBackgroundMaterial[0];
		// Tiles cycle through the materials by index modulo their count: 5 tiles with 2 materials
		// get 0, 1, 0, 1, 0. An empty baseTileMaterial throws DivideByZeroException as soon as any
		// tile exists.
		for (int i = 0; i < tiles.Length; i++)
			tiles[i].material = theme.baseTileMaterial[i % theme.baseTileMaterial.Length];
	}

	public void Bounce() {
		Go.killAllTweensWithTarget(root);
		root.localScale = selectedScale * 1.2f;
		root.scaleTo(0.3f, selectedScale);
	}
}
