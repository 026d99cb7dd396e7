/*
 * Loads a CSV of translations into one dictionary per language and writes the current language
 * into the registered labels. Start fills the dictionaries from text cached in PlayerPrefs by an
 * earlier download, or else from the bundled file. Awake starts a download, and a successful
 * result refills, caches and reapplies. Column 0 holds keys, row 0 holds the language headers, and
 * language n is CSV column n+1. Update reapplies whenever currentLanguage changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalizationManager : MonoBehaviour {
    public static LocalizationManager instance;

    /// <summary>
    /// Labels refreshed on every language change; each entry needs its label set.
    /// </summary>
    public List<LocalizedLabel> labels = new List<LocalizedLabel>();
    public List<Dictionary<string, string>> languages = new List<Dictionary<string, string>>();
    public TextAsset localLocalizationFile;

    /// <summary>
    /// Index into languages, where 0 is the first language column.
    /// </summary>
    public int currentLanguage;
    private int lastRememberedLanguage;

    private DownloadNImport downloadScript;
    string remoteLocalizationURL = "https://drive.google.com/uc?export=download&id=YOUR_FILE_ID";

    void Awake() {
        instance = this;

        downloadScript = gameObject.AddComponent<DownloadNImport>();
        downloadScript.onDownloadComplete = onDownloadComplete;
        downloadScript.url = remoteLocalizationURL;
        downloadScript.StartCoroutine("Download");
    }

	void Start () {

        if (PlayerPrefs.HasKey("RemoteDataAvailable"))
        {
            FillDictionaries(PlayerPrefs.GetString("RemoteDataAvailable"));
        }else{
            FillDictionaries(localLocalizationFile.text);
        }
        ChangeLanguage();
	}

    public void onDownloadComplete(string text)
    {
        // A failed download hands over error text; it must not replace the dictionaries or the cache.
        if (text.StartsWith("error")) return;
        Debug.Log("localization finished downloading");
        FillDictionaries(text);

        PlayerPrefs.SetString("RemoteDataAvailable", text);

        ChangeLanguage();

        // The download component is removed only after a successful result; an error result leaves
        // it in place.
        Destroy(downloadScript);
        
    }

	void Update(){
	
		// lastRememberedLanguage starts at 0, so a non-zero starting language is applied once more
		// on the first frame.
		if (currentLanguage != lastRememberedLanguage)
		{
			ChangeLanguage();
			lastRememberedLanguage = currentLanguage;
		}
	}

    /// <summary>
    /// Never throws; failures come back as text. An unknown key gives the MISSING KEY text,
    /// including a key whose cell was empty in the CSV. A language index outside the list gives the
    /// not-loaded text, and anything else, such as no instance yet, gives the generic text.
    /// </summary>
    public static string Local(string fileKey)
    {
        string returnValue;
        try
        {
            returnValue = instance.languages[instance.currentLanguage][fileKey];
        }
        catch (KeyNotFoundException e)
        {
            returnValue = "MISSING KEY: " + fileKey + ", details: " + e.Message;
        }
        catch (ArgumentOutOfRangeException e)
        {
            returnValue = "dictionary not loaded yet: " + fileKey + ", details: " +e.Message;
        }
        catch (Exception e)
        {
            returnValue = "exception occurred at key: " + fileKey + ", details: " + e.Message;
        }

        
        return returnValue;

    }

    public void FillDictionaries(string unparsedText)
    {
        
        // ParseCSV returns a grid indexed as [column, row].
        string[,] data = DownloadNImport.ParseCSV(unparsedText);

        foreach (Dictionary<string, string> language in languages)
        {
            language.Clear();
        }
        languages.Clear();

        //find out how many lines and rows the CSV has
        int rowCount = 0, colCount = 0;
        // Rows are counted by newlines, and a last line without one counts too.
        foreach (char c in unparsedText) {
            if (c == '\n') {
                rowCount++;
            }
        }
        if (!unparsedText.EndsWith("\n")) {
            rowCount++;
        }


        // Each non-empty header cell after column 0 adds a language and is counted in colCount.
        for (int j = 1, width = data.GetLength(0); j < width; j++) {
            if (!string.IsNullOrEmpty(data[j, 0])) {
                colCount++;
                languages.Add(new Dictionary<string, string>());
            }
        }

        //put data in arrays
        for (int i = 1; i < rowCount; ++i) {
		    try {
                string key = data[0, i];
                
                // A row without a key is skipped, and a repeated key takes its last row's value.
                if (string.IsNullOrEmpty(key)) {
                    continue;
                }


                for (int j = 1; j <= colCount; ++j) {
                    string value = data[j, i];

                    
                    // Empty cells add nothing, so Local reports that key as missing in that
                    // language.
                    if (!string.IsNullOrEmpty(value)) {

                        languages[j - 1][key] = value;
                    }
                }
                
            } catch (IndexOutOfRangeException e) {
                
                // Only the current row is lost, and the loop goes on with the next one.
                Debug.LogError("When reading the localization file, the file was unexpectedly cut short. Please investigate. Details: " + e.Message);
            }
        }
        
    }

    void ChangeLanguage ()
    {
        foreach (LocalizedLabel localized in labels)
        {
            localized.label.text = Local(localized.tag);
        }
    }

}

[System.Serializable]
public class LocalizedLabel 
{
	public UILabel label;
	public string tag;
}
