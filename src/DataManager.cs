/*
 * A plain lazily created singleton that holds the player's User record and saves or restores it as
 * JSON under one PlayerPrefs key.
 */
using UnityEngine;

public class DataManager
{
    private static DataManager instance;

    public User user = new User();

    public int playCount = 0;


    public static DataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }
        return instance;
    }
    public void SaveData()
    {
        string json =JsonUtility.ToJson(user);
        PlayerPrefs.SetString("UserData", json);
    }

    public void LoadData()
    {
        // With no saved key the default User stays in place, so a first run starts at level 0 with
        // no money.
        if (PlayerPrefs.HasKey("UserData"))
        {
            string json=PlayerPrefs.GetString("UserData");
            Debug.Log("UserData:"+json);
            user=JsonUtility.FromJson<User>(json);
        }
    }

}
