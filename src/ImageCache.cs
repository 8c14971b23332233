/*
 * Caches textures by name in a static dictionary that every instance shares. It is backed by PNG
 * files in persistentDataPath, named by Connection.Md5Sum of the name, and each image's size is
 * kept in PlayerPrefsEncrypted. get checks memory first, then disk, and keeps what it loads. set
 * always writes to memory, but writes to disk only once per name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ImageCache{
	private static Dictionary<string, Texture2D> loadedImages;

	public ImageCache ()
	{
		// Constructing an instance replaces the shared dictionary and drops every texture held in
		// memory.
		loadedImages = new Dictionary<string, Texture2D>();
		loadedImages["FacebookDefault"] = (Texture2D)Resources.Load("UI/facebook_default");
	}

	public bool has(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		return loadedImages.ContainsKey(name) || File.Exists(Application.persistentDataPath + "/" + Connection.Md5Sum(name));
	}

	public Texture2D get(string name){
		if (loadedImages.ContainsKey(name))
		{
			return loadedImages[name];
		}
		else if (File.Exists(Application.persistentDataPath + "/" + Connection.Md5Sum(name)))
		{
            // Without a saved size, 256 by 256 is used as the starting texture size.
            string mesures = PlayerPrefsEncrypted.GetString("SB2-mesures-" + name, "256#256");
            string[] mesures_split = mesures.Split(new char[] { '#' });
            int w = (int)GameStates.parseShitData(mesures_split[0], "int"); 
            int h = (int)GameStates.parseShitData(mesures_split[1], "int"); 

			byte[] data = File.ReadAllBytes(Application.persistentDataPath + "/" + Connection.Md5Sum(name));
			Texture2D image = new Texture2D(w, h);
			image.LoadImage(data);
			loadedImages[name] = image;
			return image;
		}
		return null;
	}

    public void set(string name, Texture2D img)
    {
        loadedImages[name] = img;
        // An existing file is kept, so a later texture under the same name updates memory only.
        if (File.Exists(Application.persistentDataPath + "/" + Connection.Md5Sum(name)) == false)
        {
            PlayerPrefsEncrypted.SetString("SB2-mesures-" + name, "" + img.width + "#" + img.height);
            byte[] data = img.EncodeToPNG();
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + Connection.Md5Sum(name), data);
        }
    }
}
