/*
 * Persists game data as a binary-serialized list in data.tg under the persistent data path. Save
 * has the data singleton gather its state, appends that data to the in-memory list and rewrites
 * the whole file; Load replaces the list from the file and pushes its first entry back into the
 * data singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


public static class TG_SaveLoad
{
    public static List<TG_GameData> savedGames = new List<TG_GameData>();

    public static void Save()
    {
        TG_DataFunction.instance.SaveAll();
        savedGames.Add(TG_DataFunction.instance.gameData);
        BinaryFormatter binaryFormatter = new BinaryFormatter();

        Debug.Log("path = " + Application.persistentDataPath);
        FileStream file = File.Create(Application.persistentDataPath + "/data.tg");

        binaryFormatter.Serialize(file, savedGames);
        file.Close();
    }

    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/data.tg"))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            FileStream file = File.Open(Application.persistentDataPath + "/data.tg",
                FileMode.Open);
            try
            {
                savedGames = (List<TG_GameData>)binaryFormatter.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
            // Only the first saved entry is restored, and Init runs on it before LoadAll applies
            // it.
            TG_DataFunction.instance.gameData = savedGames[0];
            TG_DataFunction.instance.gameData.Init();
            TG_DataFunction.instance.LoadAll();
        }
    }

}
