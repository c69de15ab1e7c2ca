/*
 * The persistent entry object: Start loads saved user data, parses the config, sets up the ad
 * player and tracker, then loads the Game scene. GetInstance finds the component on the object
 * named Main rather than creating one. ChangeScene with isGame true registers a sceneLoaded
 * handler that enters a new game once the scene has loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    private static Main instance;
    public IADCtrler adCtrl;
    public UMCtrler umCtrl;
    public BMSCtrler bmsCtrl;
    public WonderAdPlayer adPlayer;
    public WonderTracker tracker;
    public static Main GetInstance()
    {
        if (instance == null)
        {
            instance = GameObject.Find("Main").GetComponent<Main>();
        }
        return instance;
    }

    // Use this for initialization
    void Start()
    {

        DontDestroyOnLoad(this.gameObject);

        // User data and config are loaded before the first scene so GameUICtrl can read them in
        // its Start.
        DataManager.GetInstance().LoadData();

        TextAsset config = Resources.Load<TextAsset>("Json/config");
        JsonManager.GetInstance().InitJson(config);


        adPlayer = new WonderAdPlayer();
        adPlayer.Init(false);
        tracker = new WonderTracker();


        ChangeScene("Scenes/Game");

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeScene(string name, bool isGame = true)
    {
        SceneManager.LoadScene(name);
        if (isGame)
        {
            // LoadScene finishes on a later frame, so a handler added after the call still sees
            // this load.
            SceneManager.sceneLoaded += LoadCallBack;
        }
       
        
    }

    public void LoadCallBack(Scene scene,LoadSceneMode sceneType)
    {
        GameManager.GetInstance().EnterNormalGame();
        // Removing itself makes each ChangeScene call enter exactly one game.
        SceneManager.sceneLoaded -= LoadCallBack;

    }
}

/// <summary>
/// Umeng controller that Main can hold as umCtrl.
/// </summary>
public class UMCtrler
{
}
