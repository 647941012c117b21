/*
 * Makes a dynamic font rasterize every character of a text resource into its texture at Awake, so
 * those glyphs are present before labels need them. The text is loaded once into a static field
 * shared by all instances.
 */
using UnityEngine;

public class FixFontBugs : MonoBehaviour
{   
	public Font baseFont;
	static string chineseTxt=null;
    public void FixBrokenWord()
    {
        if (chineseTxt == null)
        {
            var textAsset = Resources.Load("ChineseDictionary2000") as TextAsset;
            chineseTxt = textAsset.ToString();
        }
        baseFont.RequestCharactersInTexture(chineseTxt);
        Texture tex = baseFont.material.mainTexture;
        Debug.Log(string.Format("texture:{0},{1}", tex.width, tex.height));
    }	
	
	void Awake()
	{
        FixBrokenWord();
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
