/*
 * On Awake, points refAtlas at an HD or SD font prefab. For example, a screen 480 pixels high
 * exceeds 320 and loads atlasName+"HD".
 */
using UnityEngine;

public class FontAtlasLoader : MonoBehaviour 
{
	public UIFont 	refAtlas;
	public string	atlasName;
	public string	hDSuffix = "HD";
	public string 	sDSuffix = "SD";
	public int		hdCutoff = 320;
	
	void Awake()
	{
		string suffix = (Screen.height > hdCutoff ? hDSuffix : sDSuffix);
		
		refAtlas.replacement = ((GameObject)Resources.Load(atlasName + suffix, typeof(GameObject))).GetComponent<UIFont>();
	}
}
