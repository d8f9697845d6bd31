/*
 * Reads and writes JSON dictionaries as .txt files, either under the persistent data folder's
 * config_files directory or, for bundled defaults, under Resources/data. Callers create the
 * directory with CreateBaseDirectory before saving, because the write step does not create
 * folders. MiniJSON handles both directions, and failures come back as a null dictionary or a 0
 * result instead of exceptions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using MiniJSON;
using System.IO;

public class DataStoring
{
	private string resourcesPath = "/Resources/data";
	private string localDataPath = "/config_files/";
	private string dataExtension = ".txt";

	public DataStoring ()
	{
		
	}

	public bool MainDirectoryExists()
	{
		var dir = new DirectoryInfo(Application.persistentDataPath + localDataPath);
		return dir.Exists;
	}

	public void CreateBaseDirectory()
	{
		var dir = new DirectoryInfo(Application.persistentDataPath + localDataPath);
		if(!dir.Exists)
		{
			dir.Create();
		}
	}

	public void DeleteBaseDirectory()
	{
		var dir = new DirectoryInfo(Application.persistentDataPath + localDataPath);
		if(dir.Exists)
		{
			dir.Delete(true);
		}
	}

	public void CreateBaseFile(string fileName)
	{
		Dictionary<string,object> data = new Dictionary<string,object>();
		data.Add("version",0);

		SaveData(data,fileName);
	}

	public IDictionary LoadFromResources(string file)
	{
		string path = "data/"+file;

		try
		{
			// Resources paths leave out the extension. A missing asset yields null, and the
			// NullReferenceException handler logs it before returning null.
			TextAsset asset = Resources.Load(path) as TextAsset;
			return parseJson(asset.text);
		}
		catch(NullReferenceException ex)
		{
			Debug.LogException(ex);
			return null;
		}
		catch(Exception)
		{
			return null;
		}
	}
	
	public IDictionary LoadData(string file,string resourcesPath = null)
	{

		try
		{
			// For example, file "player" resolves to <persistentDataPath>/config_files/player.txt.
			// A missing file, unreadable text or non-object JSON all yield null.
			string path =  Application.persistentDataPath + localDataPath + file + dataExtension;

			string text = File.ReadAllText(path);
			return parseJson(text);
		}
		catch(Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// Returns 1 after a successful write and 0 for null data or any write failure.
	/// </summary>
	public int SaveData(object data, string file)
	{
		
		if(data == null)
		{
			return 0;
		}

		string path = Application.persistentDataPath + localDataPath + file + dataExtension;

		return writeDataToFile(stringify(data),path);

	}

	public int SaveDataToResources(object data, string fileName)
	{
		if(data == null)
		{
			return 0;
		}
		
		string path = Application.dataPath + resourcesPath + "/" + fileName + dataExtension;
		return writeDataToFile(stringify(data),path);
	}

	private int writeDataToFile(string data, string filePath)
	{
		try
		{
			// CreateText overwrites any existing file and fails if the folder is missing; the
			// catch turns that failure into 0.
			StreamWriter writer = File.CreateText(filePath);
			writer.WriteLine(data);
			writer.Close();
			return 1;
		}
		catch(Exception)
		{
			return 0;
		}
	}

	private string stringify(object data)
	{
		return Json.Serialize(data);
	}

	private IDictionary  parseJson(string data)
	{
		return Json.Deserialize(data) as IDictionary;
	}

}
