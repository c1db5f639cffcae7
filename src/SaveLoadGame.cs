using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using UnityEngine;

public static class SaveLoadGame 
{
	public static SerializableGame _SAVEDGAME;
	/// <summary>
	/// Save file under Unity's per-app persistent data folder.
	/// </summary>
	private static string path = Application.persistentDataPath + "/ogame.elririo";
	
	public static void saveMetrics () 
	{	if(SerializableGame._CURRENTGAME == null)
			_SAVEDGAME = new SerializableGame();
		else
			_SAVEDGAME = SerializableGame._CURRENTGAME;

		// After the first save the element count is no longer rebuilt from PlayerPrefs.
		if(_SAVEDGAME.metrics.IsFirstSave)
			_SAVEDGAME.metrics.IsFirstSave = false;

		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create overwrites any earlier save.
		FileStream file = File.Create (path); 
		try {
			bf.Serialize (file, _SAVEDGAME); 
		} finally {
			file.Close ();
		}
		Debug.Log("Metrics saved.");
	}

	public static void loadMetrics()
	{
		// With no save file the current game is left as the caller set it.
		if (File.Exists (path)) {
			BinaryFormatter bf = new BinaryFormatter ();
			// The binder limits deserialisation to the saved types; anything else throws
			// SerializationException, which fails the load.
			bf.Binder = new MetricsBinder ();
			FileStream file = File.Open (path, FileMode.Open);
			try {
				_SAVEDGAME = (SerializableGame)bf.Deserialize (file); 
			} catch (System.Exception e) {
				// A damaged or foreign save leaves the current game as the caller set it.
				Debug.Log ("Saved data could not be read: " + e.Message);
				return;
			} finally {
				file.Close ();
			}
			SerializableGame._CURRENTGAME = _SAVEDGAME;
			Debug.Log ("Metrics found and loaded.");
		} else {
			Debug.Log("No saved data found.");
		}
	}

	// only the types that make up the saved game may be read back
	private sealed class MetricsBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(SerializableGame).FullName)
				return typeof(SerializableGame);
			if (typeName == typeof(Metrics).FullName)
				return typeof(Metrics);
			if (typeName == typeof(int[]).FullName)
				return typeof(int[]);
			if (typeName == typeof(System.DateTime).FullName)
				return typeof(System.DateTime);
			throw new SerializationException("Unexpected type in saved data: " + typeName);
		}
	}
}
