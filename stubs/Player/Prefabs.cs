// Stand-in for the engine's prefab assets under Resources/Pieces: the devices and the step pieces
// that config.json names, built in code with blank art and the fields an inspector would set.
// Seen from above, each device lies at the origin with its spare parts at Replace_1 (x -6), and
// each piece's collider is sized so that its step can be done with typed pointer input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Prefabs
{
    static readonly Material lockedMat = new Material { name = "Locked" };
    static readonly Material unlockedMat = new Material { name = "Unlocked" };

    public static void Register()
    {
        Phone();
        Watch();
        GameBoy();

        ScrewStep screw = Piece<ScrewStep>("Screw", 1, 0.5f, 1);
        screw.eff = Node("Eff", screw.transform, 0, 0, 0, false);
        Add(screw);
        Add(Piece<ReplacePhoneBackStep>("PhoneBack", 4, 0.2f, 20));
        Add(Piece<ReplaceGameboyBackStep>("GameBoyBack", 4, 0.2f, 8));
        Parts("OldCamera", "NewCamera");
        Parts("OldBattery", "NewBattery");
        Glass();
        LockBoards();
        WatchCase();
        WatchStrap();
        Rust();
    }

    static void Phone()
    {
        PhoneCtrl phone = new GameObject("Phone").AddComponent<PhoneCtrl>();
        phone.animator = phone.gameObject.AddComponent<Animator>();
        Transform main = Device(phone);
        phone.screenRender = Node("Screen", main, 0, 0.1f, 0, true).AddComponent<MeshRenderer>();
        phone.goodMat = new Material { name = "ScreenGood" };
        phone.badMat = new Material { name = "ScreenCracked" };
        phone.screenRender.sharedMaterial = phone.goodMat;
        Anchor(main, "Old_1", 0, 0.2f, 0);
        Anchor(main, "BackPoint", 0, 0.5f, 0);
        Anchor(main, "GlassPoint", 0, 1, 0);
        Anchor(main, "Screw_1", -1, 0.8f, 2);
        Anchor(main, "Screw_2", 1, 0.8f, -2);
    }

    static void Watch()
    {
        WatchCtrl watch = new GameObject("Watch").AddComponent<WatchCtrl>();
        watch.animator = watch.gameObject.AddComponent<Animator>();
        Transform main = Device(watch);
        Anchor(main, "Case", 0, 0.5f, 0);
        Anchor(main, "Strap_1", 0, 0.2f, 4);
        Anchor(main, "Rust", -0.5f, 0.1f, -0.5f);
    }

    static void GameBoy()
    {
        GameBoyCtrl gameBoy = new GameObject("GameBoy").AddComponent<GameBoyCtrl>();
        gameBoy.animator = gameBoy.gameObject.AddComponent<Animator>();
        Transform main = Device(gameBoy);
        Anchor(main, "Battery", 0, 0.2f, 0);
        Anchor(main, "Back", 0, 0.5f, 0);
        Anchor(main, "Screw_1", -1.5f, 0.8f, 2.5f);
        Anchor(main, "Screw_2", 1.5f, 0.8f, 2.5f);
        Anchor(main, "Screw_3", -1.5f, 0.8f, -2.5f);
        Anchor(main, "Screw_4", 1.5f, 0.8f, -2.5f);
    }

    /// <summary>
    /// Gives the device its "Main" child, which holds the anchors, and its spare part's place
    /// Replace_1, and makes it a prefab. Returns "Main".
    /// </summary>
    static Transform Device(ItemCtrl device)
    {
        Node("Replace_1", device.transform, -6, 0, 0, true);
        Add(device);
        return Node("Main", device.transform, 0, 0, 0, true).transform;
    }

    /// <summary>
    /// An old part that goes into the recycle bin and the new part that takes its place.
    /// </summary>
    static void Parts(string oldName, string newName)
    {
        ReplacePhoneOldStep oldPart = Piece<ReplacePhoneOldStep>(oldName, 2, 0.2f, 2);
        Fixed(oldPart);
        Add(oldPart);
        Add(Piece<ReplacePhoneNewStep>(newName, 2, 0.2f, 2));
    }

    static void Glass()
    {
        ReplaceGlassStep glass = Piece<ReplaceGlassStep>("Glass", 4, 0.2f, 20);
        glass.oldGO = Node("OldGlass", glass.transform, 0, 0, 0, true);
        glass.animatorOld = glass.oldGO.AddComponent<Animator>();
        glass.newGO = Node("NewGlass", glass.transform, 0, 0, -10, false);
        glass.animatorNew = glass.newGO.AddComponent<Animator>();
        Add(glass);
    }

    static void LockBoards()
    {
        ReplaceLockPhoneOldStep oldBoard = Piece<ReplaceLockPhoneOldStep>("OldLockBoard", 2, 0.2f, 2);
        Fixed(oldBoard);
        oldBoard.locks = Locks(oldBoard);
        Add(oldBoard);
        ReplaceLockPhoneNewStep newBoard = Piece<ReplaceLockPhoneNewStep>("NewLockBoard", 2, 0.2f, 2);
        newBoard.locks = Locks(newBoard);
        Add(newBoard);
    }

    /// <summary>
    /// Two lock screws on the board at x -0.5 and 0.5, taller than the board so that a ray finds
    /// them first.
    /// </summary>
    static List<ScrewForLock> Locks(BaseGameStep board)
    {
        return new[] { -0.5f, 0.5f }.Select((x, i) =>
        {
            ScrewForLock screw = Piece<ScrewForLock>("Lock_" + (i + 1), 0.5f, 0.5f, 0.5f);
            screw.transform.SetParent(board.transform, false);
            screw.transform.localPosition = new Vector3(x, 0, 0);
            screw.isUse = true;
            screw.mainStep = board;
            screw.render = screw.gameObject.AddComponent<MeshRenderer>();
            screw.render.sharedMaterial = lockedMat;
            screw.lockMat = lockedMat;
            screw.unLockMat = unlockedMat;
            return screw;
        }).ToList();
    }

    /// <summary>
    /// Pried open with the pointer anywhere, so it needs no collider.
    /// </summary>
    static void WatchCase()
    {
        WatchOpenStep watchCase = new GameObject("WatchCase").AddComponent<WatchOpenStep>();
        watchCase.animator = watchCase.gameObject.AddComponent<Animator>();
        watchCase.pryGO = Node("Pry", watchCase.transform, 0, 0.2f, -1, false);
        Add(watchCase);
    }

    static void WatchStrap()
    {
        WatchStrapStep strap = Piece<WatchStrapStep>("WatchStrap", 30, 0.2f, 2);
        strap.oldGO = Node("OldStrap", strap.transform, 0, 0, 0, true);
        strap.newGO = Node("NewStrap", strap.transform, 0, 0, strap.moveDis, false);
        Add(strap);
    }

    /// <summary>
    /// A rusty quad one unit wide on layer "Rust", with a pen above its middle. The pen is turned
    /// half round, so that moving it by the pointer's delta backwards along its own axes makes it
    /// follow the pointer.
    /// </summary>
    static void Rust()
    {
        GameObject rust = new GameObject("Rust");
        rust.tag = "Piece";
        rust.layer = LayerMask.NameToLayer("Rust");
        Mesh quad = new Mesh { name = "Quad" };
        quad.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1) };
        quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        rust.AddComponent<MeshFilter>().sharedMesh = quad;
        MeshRenderer renderer = rust.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material { name = "Rust", mainTexture = Blank(8, new Color32(150, 75, 30, 255)) };
        CleanStep step = rust.AddComponent<CleanStep>();
        step.meshCollider = rust.AddComponent<MeshCollider>();
        step.meshCollider.sharedMesh = quad;

        GameObject penObject = Node("CleanPen", rust.transform, 0.5f, 1, 0.5f, true);
        penObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
        CleanPen pen = penObject.AddComponent<CleanPen>();
        pen.main = step;
        pen.drawRendere = renderer;
        pen.brush1 = Blank(4, new Color32(255, 255, 255, 255));
        pen.changeColor = new Color32(0, 0, 0, 0);
        pen.cheanEff = Node("Eff", penObject.transform, 0, 0, 0, false);
        step.cleanPen = pen;
        Add(step);
    }

    static Texture2D Blank(int size, Color32 color)
    {
        Texture2D texture = new Texture2D(size, size);
        texture.SetPixels32(Enumerable.Repeat(color, size * size).ToArray());
        texture.Apply();
        return texture;
    }

    static GameObject Node(string name, Transform parent, float x, float y, float z, bool active)
    {
        GameObject node = new GameObject(name);
        node.transform.SetParent(parent, false);
        node.transform.localPosition = new Vector3(x, y, z);
        node.SetActive(active);
        return node;
    }

    /// <summary>
    /// A place on the device holding the device's own part, a blank model that a piece replaces.
    /// </summary>
    static void Anchor(Transform main, string name, float x, float y, float z)
    {
        Node("Model", Node(name, main, x, y, z, true).transform, 0, 0, 0, true);
    }

    static T Piece<T>(string name, float sizeX, float sizeY, float sizeZ) where T : BaseGameStep
    {
        GameObject piece = new GameObject(name);
        piece.tag = "Piece";
        piece.AddComponent<BoxCollider>().size = new Vector3(sizeX, sizeY, sizeZ);
        return piece.AddComponent<T>();
    }

    /// <summary>
    /// Held in place until the step lets it fall.
    /// </summary>
    static void Fixed(BaseGameStep part)
    {
        Rigidbody body = part.gameObject.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
    }

    static void Add(Component prefab)
    {
        Engine.AddPrefab(GameCtrl.piecePath + prefab.name, prefab.gameObject);
    }
}
