/*
 * Inspector data for one theme: its type, display name, camera colour and material sets.
 * ThemePreview reads themType, the first tilesBackgroundMaterial and baseTileMaterial.
 */
using UnityEngine;

public class TileTheme : MonoBehaviour {

	public ThemeTypes themType;
	public string themeName;
	public Color cameraBackgroundColor = Color.black;
	public Material[] tilesBackgroundMaterial;
	public Material[] baseTileMaterial;
	public Material[] baseTileMaterials_Tough;
	public Material world_Medium;
	public Material world_Tough;
	public float shipVersion = 1;
}
