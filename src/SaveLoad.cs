/*
 * Keeps each farm in its own SaveSlotN folder under persistentDataPath as three binary files
 * (FarmData, FieldData and EventData), and keeps a per-slot summary list in SaveInfo.dat.
 * CurrentSaveSlot is shared state: NewWorld and Load set it, and Save reads it, so a Save made
 * before either of them writes to slot 0, the byte default. saveSlotInfos must be filled by
 * LoadAllSlotInfo before NewWorld, Save or Delete index into it. NewWorld fills fresh defaults and
 * then calls Save. Save pulls in-game state through SaveData.UpdateData before writing. Load reads
 * the files through SaveBinder, applies them, starts the log and switches to the farm scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class SaveLoad
{
	public static List<SaveSlotInfo> saveSlotInfos;

	private static byte CurrentSaveSlot;
 
	public static bool NewWorld(byte saveSlot, string farmName, int farmDifficulty)
	{
		// Game data is cleared before the slot is checked, so it is cleared even when the slot
		// check fails.
		SaveData.ClearData();

		try
		{
			if(saveSlot < 0 || saveSlot > Constants.MAX_SAVE_SLOTS)
			{
				Debug.Log("<color=red>Farm save error: </color> Save slot " + saveSlot + " is not a valid save slot. Save slots must be between 0 and " + (Constants.MAX_SAVE_SLOTS - 1).ToString());
				return false;
			}

			// Set path
			string farmPath = Path.Combine(Application.persistentDataPath, "SaveSlot" + saveSlot);

			// Create directory
			if(!Directory.Exists(farmPath))
			{
				Directory.CreateDirectory(farmPath);
			}

			// Create data for first save
			SaveData.FarmData.FarmName = farmName;
			SaveData.FarmData.FarmDifficulty = farmDifficulty;
			SaveData.FarmData.CurrentDay = 0;
			SaveData.FarmData.CurrentMoney = 0;
			SaveData.FarmData.seedInventory = new List<KeyValuePair<int, int>>();
			SaveData.FarmData.harvestInventory = new List<HarvestBundleData>();
			SaveData.FarmData.harvestLedger = new List<HarvestEntryData>();
			SaveData.FarmData.trapInventory = new List<TrapInfoData>();
			SaveData.FarmData.orderInventory = new List<KeyValuePair<string, int>>();
			SaveData.FarmData.dayStart = true;
			SaveData.FarmData.farmFlags = new List<KeyValuePair<string,byte>>();
			SaveData.FarmData.cropIndex = 0;
			SaveData.FarmData.trapIndex = 0;

			// File.Create returns an open stream that locks the file, so it is disposed straight
			// away so that Save can reopen the file and overwrite it.
			File.Create(farmPath + "/FarmData.dat").Dispose();
 
			SaveData.FieldData.isNewFarm = true;

			SaveData.FieldData.InitializeFieldData();
			SaveData.FieldData.InitializeFenceData();

			File.Create(farmPath + "/FieldData.dat").Dispose();
 
			SaveData.EventData.activeEvents = new List<KeyValuePair<int, byte>>();
			SaveData.EventData.eventFlags = new List<KeyValuePair<int, bool>>();
			File.Create(farmPath + "/EventData.dat").Dispose();

			// The slot summary gets the name and difficulty here. Save later copies only the day
			// and money into it.
			saveSlotInfos[saveSlot].FarmName		  = farmName;
			saveSlotInfos[saveSlot].CurrentDay		 = 0;
			saveSlotInfos[saveSlot].CurrentMoney	   = 1;
			saveSlotInfos[saveSlot].Difficulty =	  farmDifficulty;

			Global.SetDifficulty(farmDifficulty);

			Inventory.NewInventory();

			// The slot must be set before Save runs, because Save reads only CurrentSaveSlot.
			// NewWorld's result is whatever Save returns.
			CurrentSaveSlot = saveSlot;
			return Save();
		}
		catch(System.Exception e)
		{
			Debug.Log("<color=red>Farm creation error: </color> (Save slot " + saveSlot + ") " + e + "\n" + e.StackTrace);
		}

		return false;
	}
 
	public static bool Save()
	{
		// Check for valid save slot
		if(CurrentSaveSlot < 0 || CurrentSaveSlot > Constants.MAX_SAVE_SLOTS)
		{
			Debug.Log("<color=red>Farm save error: </color> Save slot " + CurrentSaveSlot + " is not a valid save slot. Save slots must be between 0 and " + (Constants.MAX_SAVE_SLOTS - 1).ToString());
			return false;
		}

		try
		{
			// If gathering the game state fails, Save returns before any file is opened, so the
			// slot keeps its previous files.
			SaveData.UpdateData();
		}
		catch(System.Exception e)
		{
			Debug.Log("<color=red>Farm save error: </color>" + e.Message + "\n" + e.StackTrace);
			return false;
		}

		try
		{
			// Create objects to write save data
			BinaryFormatter bf_Data = new BinaryFormatter();
			string farmSlotPath		= Path.Combine(Application.persistentDataPath, "SaveSlot" + CurrentSaveSlot);

			// CreateDirectory does nothing when the folder exists and rebuilds it if it was
			// deleted.
			Directory.CreateDirectory(farmSlotPath);

			// Write FarmData save to File
			using(FileStream file = new FileStream(Path.Combine(farmSlotPath, "FarmData.dat"), FileMode.Create))
				bf_Data.Serialize(file, SaveData.FarmData);

			// Write FieldData save to File
			using(FileStream file = new FileStream(Path.Combine(farmSlotPath, "FieldData.dat"), FileMode.Create))
				bf_Data.Serialize(file, SaveData.FieldData);
 
			// Write EventData save to File
			using(FileStream file = new FileStream(Path.Combine(farmSlotPath, "EventData.dat"), FileMode.Create))
				bf_Data.Serialize(file, SaveData.EventData);
 
			// UPDATE SAVE SLOT INFO
			saveSlotInfos[CurrentSaveSlot].CurrentDay   = SaveData.FarmData.CurrentDay;
			// Only the day and money are refreshed, and the whole summary list is then rewritten
			// to SaveInfo.dat.
			saveSlotInfos[CurrentSaveSlot].CurrentMoney = SaveData.FarmData.CurrentMoney;

			SaveAllSlotInfo();

			// Activate "SAVED!" canvas text
			if(FarmUIManager.Instance)
				FarmUIManager.Instance.StartCoroutine(FarmUIManager.Instance.GameSaved());

			return true;
		}
		catch(System.Exception e)
		{
			Debug.Log("<color=red>Farm save error: </color> (Save slot " + CurrentSaveSlot + ") " + e.ToString() + "\n" + e.StackTrace);
			// A failed write sends the player back to the main menu with an error string. A failed
			// UpdateData only returns false.
			SceneController.Instance.errorString = "An error occured. Could not save to save slot.";
			SceneController.Instance.MainMenu();
		}

		return false;
	}
 
	public static bool Load(byte saveSlot)
	{
		// Each of the three files is read only if it exists, so a missing file leaves that part as
		// ClearData left it.
		SaveData.ClearData();

		try
		{
			if(saveSlot < 0 || saveSlot > Constants.MAX_SAVE_SLOTS)
			{
				Debug.Log("<color=red>Farm load error: </color> Save slot " + saveSlot + " is not a valid save slot. Save slots must be between 0 and " + Constants.MAX_SAVE_SLOTS.ToString());
				return false;
			}

			// Set path
			string farmPath = Path.Combine(Application.persistentDataPath, "SaveSlot" + saveSlot);

			// Load file if path is valid
			if(Directory.Exists(farmPath))
			{
				// Unlike the writers, every reader installs SaveBinder, so deserialization can
				// only build the listed save types.
				BinaryFormatter bf_Data = new BinaryFormatter { Binder = new SaveBinder() };

				// Read FarmData save from File
				string farmDataPath = Path.Combine(farmPath, "FarmData.dat");
				if(File.Exists(farmDataPath))
				{
					using FileStream file = new FileStream(farmDataPath, FileMode.Open);
					SaveData.FarmData = (FarmData)bf_Data.Deserialize(file);
					file.Close();
				}

				// Read FieldData save from File
				string fieldDataPath = Path.Combine(farmPath, "FieldData.dat");
				if(File.Exists(fieldDataPath))
				{
					using FileStream file = new FileStream(fieldDataPath, FileMode.Open);
					SaveData.FieldData = (FieldData)bf_Data.Deserialize(file);
					file.Close();
				}

				// Read EventData save from File
				string eventDataPath = Path.Combine(farmPath, "EventData.dat");
				if(File.Exists(eventDataPath))
				{
					using FileStream file = new FileStream(eventDataPath, FileMode.Open);
					SaveData.EventData = (EventData)bf_Data.Deserialize(file);
					file.Close(); 
				}

				// The slot is recorded only after all reads succeed, so later Saves write back to
				// the slot that was loaded.
				CurrentSaveSlot = saveSlot;

				// Put save data in-game
				SaveData.ApplyData();

				// Start record of log events
				FarmLog.StartLog();
			}
			else
				return false;

			// The scene changes only after the data has been applied and the log started. A
			// missing slot folder returns false without leaving the menu.
			SceneController.Instance.FarmScene();

			return true;
		}
		catch(System.Exception e)
		{
			Debug.Log("<color=red>Farm load error: </color> (Save slot " + saveSlot + ") " + e.ToString() + "\n" + e.StackTrace);
			SceneController.Instance.errorString = "An error occured. Could not load save slot.";
			SceneController.Instance.MainMenu();
		}

		return false;
	}
 
	public static bool Delete(byte saveSlot)
	{
		try
		{
			// Delete directory if path is valid
			if(Directory.Exists(Application.persistentDataPath + "/" + "SaveSlot" + saveSlot))
			{
				// Deleting recursively removes the folder together with its three data files.
				Directory.Delete(Application.persistentDataPath + "/" + "SaveSlot" + saveSlot, true);
			}

			// FarmName is read for the log message before it is cleared.
			Debug.Log("<color=green>Farm deleted: </color> " + saveSlotInfos[saveSlot].FarmName + " in save slot " + saveSlot + " successfully deleted.");

			// Only FarmName is cleared. The day, money and difficulty stay in the entry until
			// NewWorld overwrites them.
			saveSlotInfos[saveSlot].FarmName = null;

			SaveAllSlotInfo();

			return true;
		}
		catch(System.Exception e)
		{
			Debug.Log("<color=red>Farm delete error: </color> (Save slot " + saveSlot + ") " + e.ToString() + "\n" + e.StackTrace);
		}

		return false;
	}

	/// <summary>
	/// Overwrites SaveInfo.dat with the whole summary list. NewWorld, Save and Delete all call it
	/// after changing an entry.
	/// </summary>
	public static void SaveAllSlotInfo()
	{
		BinaryFormatter bf_Data = new BinaryFormatter();

		using FileStream file = new FileStream(Path.Combine(Application.persistentDataPath, "SaveInfo.dat"), FileMode.Create);
		bf_Data.Serialize(file, saveSlotInfos);

		file.Close();
	}

	public static void LoadAllSlotInfo()
	{
		string path = Path.Combine(Application.persistentDataPath, "SaveInfo.dat");

		if(File.Exists(path))
		{
			BinaryFormatter bf_Data = new BinaryFormatter { Binder = new SaveBinder() };

			using FileStream file = new FileStream(path, FileMode.Open);
			// The stored list is used as it is, so its length is whatever was saved, not
			// MAX_SAVE_SLOTS.
			saveSlotInfos = (List<SaveSlotInfo>)bf_Data.Deserialize(file);

			file.Close();
		}
		else
		{
			saveSlotInfos = new List<SaveSlotInfo>();

			// On first run one default entry is made per slot. With MAX_SAVE_SLOTS at 3, that
			// gives entries 0 to 2. The list is written out at once so later starts take the
			// branch above.
			for(int i = 0; i < Constants.MAX_SAVE_SLOTS; i++)
			{
				saveSlotInfos.Add(new SaveSlotInfo());
			}

			BinaryFormatter bf_Data = new BinaryFormatter();
			using FileStream		file = new FileStream(path, FileMode.Create);
			bf_Data.Serialize(file, saveSlotInfos);
			file.Close();
		}

		Debug.Log("<color=green>Save Meta Info Loaded:</color> " + saveSlotInfos.Count + " slots loaded");
	}

	// Admits only the types that saves hold, so a save file cannot make any other object.
	private class SaveBinder : SerializationBinder
	{
		/// <summary>
		/// Each closed generic list and pair type is listed separately because the formatter asks
		/// for it by its own full name, not only by the root type.
		/// </summary>
		private static readonly HashSet<Type> saveTypes = new HashSet<Type>
		{
			typeof(FarmData), typeof(HarvestBundleData), typeof(HarvestEntryData), typeof(TrapInfoData),
			typeof(List<HarvestBundleData>), typeof(List<HarvestEntryData>), typeof(List<TrapInfoData>),
			typeof(FieldData), typeof(FieldDataPlot), typeof(FieldDataPlot[]), typeof(FieldDataCrop), typeof(FieldDataTrap), typeof(FieldDataWeed),
			typeof(List<FieldDataCrop>), typeof(List<FieldDataTrap>), typeof(List<FieldDataWeed>),
			typeof(EventData), typeof(SaveSlotInfo), typeof(List<SaveSlotInfo>),
			typeof(KeyValuePair<int, int>), typeof(KeyValuePair<string, int>), typeof(KeyValuePair<string, byte>), typeof(KeyValuePair<int, byte>), typeof(KeyValuePair<int, bool>),
			typeof(List<KeyValuePair<int, int>>), typeof(List<KeyValuePair<string, int>>), typeof(List<KeyValuePair<string, byte>>), typeof(List<KeyValuePair<int, byte>>), typeof(List<KeyValuePair<int, bool>>)
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null for a name it cannot resolve. Null is not in the set, so
			// such a name throws too.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(!saveTypes.Contains(type))
				throw new SerializationException("Type " + typeName + " is not part of a save.");
			return type;
		}
	}
}
