/*
 * Converts between Unix-second timestamps and DateTime, and moves game data between objects and
 * JSON through Newtonsoft.Json. SaveState stores compact JSON in PlayerPrefsEncrypted under a key
 * the caller chooses, and LoadState reads it back. LoadStateFromResources reads bundled text
 * assets instead and can reject them by a checksum prefix. LoadStateFromJson parses a string the
 * caller already has. Each loader returns default(Tipus), which is null for classes, when it gets
 * no text. parseShitData converts loosely typed values, such as those MiniJSON produces, to a
 * named primitive or collection type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Collections.Generic;

public class GameStates
{
	/// <summary>
	/// Both conversions measure from this point, and its kind is UTC, so formatTime returns UTC
	/// values.
	/// </summary>
	public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	public static DateTime formatTime (long x)
	{
		// Example: 90061 seconds gives the epoch plus one day, one hour, one minute and one
		// second.
		return UnixEpoch.AddSeconds (x);
	}
	
	public static long toTime (DateTime x)
	{
		// The cast truncates toward zero, so half a second past the epoch gives 0. Subtract
		// ignores DateTimeKind, so a local DateTime is counted as if it were UTC.
		return (long)x.Subtract (UnixEpoch).TotalSeconds;
	}
	
    ///////////////////
    // Carga un fichero de recursos y lo devuelve como string
    //////////////////
    public static string GetTextFile(string file_path)
    {
        string returned_text = string.Empty;
        
        // The path is relative to a Resources folder and has no extension. "as" yields null when
        // the asset is missing or is not text, and the result then stays empty.
        TextAsset textAsset = Resources.Load(file_path) as TextAsset;
        
        if (textAsset != null)
        {
            returned_text = textAsset.text;
        }
        
        return returned_text;
    }

	/// <summary>
	/// Guarda en local un JSON de una variable
	/// </summary>
	/// <param name="nomVariable">Nom variable.</param>
	/// <param name="classe">Classe.</param>
	public void SaveState (string nomVariable, object classe)
	{
		// Overwrites any earlier value stored under the same key.
		PlayerPrefsEncrypted.SetString (nomVariable, GetJsonFromClass (classe));
	}

	public static Dictionary<string, ProfileData> ParseFriends (string json)
	{
		// Null and empty input both give null rather than an empty dictionary.
		if (string.IsNullOrEmpty (json)) {
			return null;
		}

		return JsonConvert.DeserializeObject<Dictionary<string, ProfileData>> (json);
	}

	/// <summary>
	/// Deps per debug, printa ell json de la variable passada
	/// </summary>
	/// <param name="nomVariable">Nom variable.</param>
	/// <param name="classe">Classe.</param>
	public void DebugState (string nomVariable, object classe)
	{
		Debug.Log (GetJsonFromClass (classe));
	}

    	/// <summary>
	/// Carga un JSON en el tipo argumentado
	/// </summary>
	/// <param name="json">Json.</param>
	public Tipus LoadStateFromJson<Tipus> (string json)
	{
        // Only the exact empty string short-circuits. Any other text goes straight to the parser,
        // which throws on malformed JSON.
        if (json == string.Empty)
            return default(Tipus);
        // Carga los datos del JSON en el tipo argumentado
        return JsonConvert.DeserializeObject<Tipus>(json, new JsonSerializerSettings());
	}

    public Tipus LoadStateFromResources<Tipus>(string path, string checksum)
    {
        string json = GetTextFile(path);

        if (json == string.Empty)
            return default(Tipus);

        // A null checksum skips verification and parses the resource as it is.
        if (checksum != null)
        {

            // The expected value is the first 20 characters of EncDec.Encrypt applied to the whole
            // text with the fixed key, so the checksum argument must be exactly that prefix.
            string cs = EncDec.Encrypt(json, "CHECKSUM_KEY_PLACEHOLDER").Substring(0, 20);
            if (cs != checksum)
            {
                // Logs the expected and computed values and returns default without parsing.
                Debug.LogError(path + " checksum protection failed: " + checksum + " " + cs);
                return default(Tipus);
            }
        }

        // Carga los datos del JSON en el tipo argumentado
        return JsonConvert.DeserializeObject<Tipus>(json, new JsonSerializerSettings());
    }

	/// <summary>
	/// Carga la variable desde la memoria
	/// </summary>
	/// <returns>The state.</returns>
	/// <param name="nomVariable">Nom variable.</param>
	/// <typeparam name="Tipus">Tipo a devolver.</typeparam>
	public Tipus LoadState<Tipus> (string nomVariable)
	{
		// Seleccionar memoria
		string json = PlayerPrefsEncrypted.GetString (nomVariable, string.Empty);

		// A missing key yields the empty default, so a variable that was never saved loads as
		// default(Tipus).
		if (json == string.Empty)
			return default(Tipus);
		// Carga los datos del JSON en el tipo argumentado
		return JsonConvert.DeserializeObject<Tipus> (json, new JsonSerializerSettings ());
	}
	
	/// <summary>
	/// Devuelve el JSON de un tipo de clase
	/// </summary>
	/// <returns>The json from class.</returns>
	/// <param name="c">C.</param>
	public string GetJsonFromClass (object c)
	{
		// No indentation and default settings; this is the form SaveState stores.
		return JsonConvert.SerializeObject (c, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings ());
	}

    /// <summary>
    /// Converts data to the type named by desired, matched without regard to letter case, and
    /// returns it boxed. Null data, an unknown name or an unhandled source type yields null. A
    /// string that cannot be parsed throws from Parse.
    /// </summary>
    public static object parseShitData(object data, string desired)
    {
        if (data == null)
            return null;

        if (desired.ToLower() == "int" || desired.ToLower() == "integer")
        {
            // Casts from double, long and float truncate toward zero: 3.9 becomes 3 and -3.9
            // becomes -3. int.Parse here uses the current culture.
            if (data.GetType() == typeof(double))
                return (int)(double)data;
            else if (data.GetType() == typeof(int))
                return (int)data;
            else if (data.GetType() == typeof(long))
                return (int)(long)data;
            else if (data.GetType() == typeof(float))
                return (int)(float)data;
            else if (data.GetType() == typeof(string))
                return int.Parse(((string)data).Trim());
        }
        else if (desired.ToLower() == "double")
        {
            // A float source returns here, widened to double, so the later float branch is never
            // reached.
            if (data.GetType() == typeof(float))
                return (double)(float)data;
            else if (data.GetType() == typeof(double))
                return (double)data;
            else if (data.GetType() == typeof(int))
                return (double)(int)data;
            else if (data.GetType() == typeof(long))
                return (double)(long)data;
            else if (data.GetType() == typeof(float))
                return (double)(float)data;
            else if (data.GetType() == typeof(string))
            {
                // The invariant culture keeps the dot as the decimal separator whatever the device
                // locale, so " 1.5 " becomes 1.5.
                return double.Parse(((string)data).Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        else if (desired.ToLower() == "long")
        {
            if (data.GetType() == typeof(long))
                return (long)data;
            else if (data.GetType() == typeof(int))
                return (long)(int)data;
            else if (data.GetType() == typeof(double))
                return (long)(double)data;
            else if (data.GetType() == typeof(float))
            {
                return (long)(float)data;
            }
            else if (data.GetType() == typeof(string))
            {
                return long.Parse(((string)data).Trim());
            }
        }
        else if (desired.ToLower() == "float")
        {
            if (data.GetType() == typeof(float))
                return (float)data;
            else if (data.GetType() == typeof(int))
                return (float)(int)data;
            else if (data.GetType() == typeof(double))
                return (float)(double)data;
            else if (data.GetType() == typeof(string))
                return float.Parse(((string)data).Trim(), System.Globalization.CultureInfo.InvariantCulture);

        }
        else if (desired.ToLower() == "string")
        {
            // Any other type falls back to its ToString.
            if (data.GetType() == typeof(string))
                return (string)data;
            else
                return data.ToString();
        }
        else if (desired.ToLower() == "bool")
        {
            // Strings go through bool.Parse, which accepts true or false in any letter case and
            // throws on anything else.
            if (data.GetType() == typeof(bool))
                return (bool)data;
            else if (data.GetType() == typeof(string))
                return bool.Parse((string)data);
        }
        else if (desired.ToLower() == "hashtable")
        {
            // Strings are treated as JSON text and decoded with MiniJSON. An existing Hashtable is
            // returned as it is.
            if (data.GetType() == typeof(Hashtable))
                return (Hashtable)data;
            else if (data.GetType() == typeof(string))
            {
                string value = (string)data;
                return (Hashtable)MiniJSON.jsonDecode(value);
            }
        }
        else if (desired.ToLower() == "arraylist")
        {
            if (data.GetType() == typeof(ArrayList))
                return (ArrayList)data;
            else if (data.GetType() == typeof(string))
            {
                string value = (string)data;
                return (ArrayList)MiniJSON.jsonDecode(value);
            }
        }
        return null;
    }
}
