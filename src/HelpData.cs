/*
 * Asset with one help entry's id, title, page_num and an array of texts.
 */
using UnityEngine;

public class HelpData : ScriptableObject
{
	public int id;
	public string title;
	public int page_num;
	public string[] texts;
}
