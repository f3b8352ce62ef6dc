/*
 * Ordered event steps, each a COMMAND with text, image and sound; CreateAssetMenu adds the asset
 * to the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class EventData : ScriptableObject
{
	public EventDataItem[] event_data_items;
	
	[System.Serializable]
	public class EventDataItem
	{
		public COMMAND command;
		public string text;
		public Sprite image;
		public AudioClip sound;
	}
	
	public enum COMMAND {		
		TITLE,
		MES,
		GR,
		BGM,
		SE,
		EOF,
	}
}
