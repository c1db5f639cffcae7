/*
 * Wraps the Metrics record for binary saving; _CURRENTGAME is the shared instance that
 * PlayerMetricsScript updates and SaveLoadGame writes.
 */
using UnityEngine;

[System.Serializable]
public class SerializableGame
{
	public static SerializableGame _CURRENTGAME;
	public Metrics metrics;
	
	public SerializableGame()
	{		
		metrics		 = new Metrics ();
	}
}
