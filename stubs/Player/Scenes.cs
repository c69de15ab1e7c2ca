// Stand-in for the engine's scene files: the boot scene, Scenes/Game and Scenes/Build, built in code
// with the objects and inspector fields that the game's scripts look up. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register maps the boot scene, Scenes/Game and Scenes/Build to builders that Engine looks up by
/// name. Each builder creates its objects directly and fills the controllers' fields, and Node
/// makes active or inactive UI children with a RectTransform.
/// </summary>
static class Scenes
{
    public const string BOOT = "Boot";

    public static void Register()
    {
        Engine.scenes[BOOT] = () => new GameObject("Main").AddComponent<Main>();
        Engine.scenes["Scenes/Game"] = Game;
        Engine.scenes["Scenes/Build"] = Build;
    }

    /// <summary>
    /// The device is placed under "3d" at the origin; the recycle bin stands beside it at x 6.
    /// </summary>
    static void Game()
    {
        new GameObject("3d").AddComponent<CameraRayCtrl>();
        CameraFollow follow = MainCamera(new Vector3(0, 10, 0));
        follow.offset = new Vector3(0, 10, 0);
        follow.winEff = Node("WinEff", follow.transform, false);

        GameObject canvas = new GameObject("GameCanvas", typeof(RectTransform));
        GameUICtrl ui = canvas.AddComponent<GameUICtrl>();
        ui.gameUI = Node("GameUI", canvas.transform, true);
        ui.money = Label("Money", ui.gameUI);
        ui.day = Label("Day", ui.gameUI);
        ui.winUI = Node("WinUI", canvas.transform, false);
        ui.money2 = Label("Money2", ui.winUI);
        ui.winMoney_1 = Label("WinMoney_1", ui.winUI);
        ui.winMoney_2 = Label("WinMoney_2", ui.winUI);
        ui.guideRoots = Enumerable.Range(0, 11).Select(i => Node("Guide_" + i, canvas.transform, false)).ToList();

        GameObject recycle = new GameObject("Recycle");
        recycle.transform.position = new Vector3(6, 0, 0);
        BoxCollider bin = recycle.AddComponent<BoxCollider>();
        bin.isTrigger = true;
        bin.size = new Vector3(4, 6, 4);
        recycle.AddComponent<RecycleCtrl>();
    }

    static void Build()
    {
        MainCamera(new Vector3(10, 10, -10));
        GameObject canvas = new GameObject("BuildCanvas", typeof(RectTransform));
        BuildUICtrl ui = canvas.AddComponent<BuildUICtrl>();
        ui.floor = new GameObject("Floor");
        ui.shelves = Row("Shelf", 4);
        ui.workbenchs = Row("Workbench", 0);
        ui.buildObjs = Row("BuildObj", -4);
        ui.money = Label("Money", canvas);
        ui.shelveLevel = Label("ShelveLevel", canvas);
        ui.workbenchLevel = Label("WorkbenchLevel", canvas);
        ui.buildObjLevel = Label("BuildObjLevel", canvas);
        ui.freeTips = Enumerable.Range(1, 3).Select(i => Node("FreeTip_" + i, canvas.transform, false)).ToList();
        ui.costTex = Enumerable.Range(1, 3).Select(i => Label("Cost_" + i, canvas)).ToList();
    }

    static CameraFollow MainCamera(Vector3 position)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = position;
        camera.AddComponent<Camera>();
        return camera.AddComponent<CameraFollow>();
    }

    static GameObject Node(string name, Transform parent, bool active)
    {
        GameObject node = new GameObject(name, typeof(RectTransform));
        node.transform.SetParent(parent, false);
        node.SetActive(active);
        return node;
    }

    static Text Label(string name, GameObject parent)
    {
        return Node(name, parent.transform, true).AddComponent<Text>();
    }

    static List<GameObject> Row(string name, float z)
    {
        return Enumerable.Range(1, 3).Select(i =>
        {
            GameObject item = new GameObject(name + "_" + i);
            item.transform.position = new Vector3(i * 3, 0, z);
            return item;
        }).ToList();
    }
}
