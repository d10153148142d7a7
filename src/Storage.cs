using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Storage : MonoBehaviour
{
    string linkToExternal = "https://paste.example/raw/properties";

    public void log(string s)
    {
        Debug.Log(s);
    }

    void Awake()
    {
        // Replaces the field initializer's address, so this is the address the download uses.
        linkToExternal = "https://storage.example/FlipIt_Android_Properties.txt?dl=1"; //Android
        log("External file is : " + linkToExternal);
    }

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("version"))
        {
            PlayerPrefs.SetInt("version", 0);
        }

        SetFromDefault();
        // The download runs as a coroutine with the defaults already in place. If it fails, no
        // values change.
        StartCoroutine(SetFromExternal());

    }

    //Инициализация значений из файла в Resources (Default)
    void SetFromDefault()
    {
        TextAsset file = (TextAsset)Resources.Load("prop");
        SetValues(file.text, "default");
        // Requires a GameManager on the same GameObject.
        GetComponent<GameManager>().updateValues();
    }

    //Инициализация значений из внешнего файла 
    IEnumerator SetFromExternal()
    {
        WWW www = new WWW(linkToExternal);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            SetValues(www.text, "www");
            GetComponent<GameManager>().updateValues();
        }
    }

    //Получить целочисленное свойство
    public int get(string property_name)
    {
        return PlayerPrefs.GetInt(property_name, 0);
    }

    //Заполнение значений в PlayerPrefs из строки
    void SetValues(string properties, string type)
    {
        StringReader Reader = new StringReader(properties);
        string line;
        while ((line = Reader.ReadLine()) != null)
        {
            // Lines without '=' are skipped. The value is the text after the first '=' up to the
            // first space, so "speed=3 fast" stores speed as 3. int.Parse throws on non-numeric
            // text, which stops processing of the remaining lines.
            if (line.Split('=').Length == 1)
                continue;
            else
            {
                string key = line.Split('=')[0];
                int value = int.Parse(line.Split('=')[1].Split(' ')[0]);
                if (key == "version")
                {
                    log("Version : " + value);
                }
                // Each key overwrites whatever value it had before.
                PlayerPrefs.SetInt(key, value);
            }
        }
        PlayerPrefs.Save();
        log("Data was successfully downloaded from " + type.ToUpper());
    }
}
