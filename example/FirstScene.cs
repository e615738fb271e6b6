using GameServer;
using KBEngine;
using UnityEngine;

/// <summary>The first scene as the Unity editor holds it.</summary>
public static class FirstScene
{
    /// <summary>
    /// Builds the scene into the engine: the KBEngine pump with the server stand-in as its transport, the
    /// object with StartSceneSetting, and GameWorld with World and its serialized fields. StartSceneSetting
    /// comes before World, because the engine runs Start in AddComponent order and World.Start needs the
    /// "Singleton" object that StartSceneSetting.Start creates.
    /// </summary>
    public static Server Build()
    {
        new GameObject("KBEngine").AddComponent<KBEMain>();
        Server server = new Server();
        KBEngineApp.app.transport = server;

        new GameObject("Start").AddComponent<StartSceneSetting>();

        GameObject gameWorld = new GameObject("GameWorld");
        GameObject camera = new GameObject("UICamera");
        camera.AddComponent<Camera>();
        GameObject gun = new GameObject("gun");
        gun.transform.SetParent(gameWorld.transform, false);
        for (int i = 1; i <= 12; i++)
        {
            GameObject level = new GameObject(i.ToString());
            level.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("weapon/a" + i);
            level.transform.SetParent(gun.transform, false);
            level.SetActive(false);
        }
        World world = gameWorld.AddComponent<World>();
        world.fishRoot = Child(gameWorld, "fishRoot");
        world.foodRoot = Child(gameWorld, "foodRoot");
        world.coinRoot = Child(gameWorld, "coinRoot");
        world.uiCamera = camera.GetComponent<Camera>();
        world.gun = gun;
        // The hungry fish's colour pulse: out to the hungry tint and back each loop.
        world.fishHungryAnimatonCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        return server;
    }

    static Transform Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.transform;
    }
}
