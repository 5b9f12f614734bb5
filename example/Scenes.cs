// The scenes the host builds, with the objects, names, layers, children and fields that the game's
// scripts read, and plain placeholders for the art: empty sprites, clips and materials.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Base address of the event service (--api); null keeps the scripts' own.</summary>
    public static string apiUrl;

    /// <summary>
    /// Scene "0" is the menu, "1" and "2" are the level, with "2" as the event level, and "wheel"
    /// is a lone wheel; any other name builds nothing and leaves an empty scene.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "0":
                Menu();
                break;
            case "1":
            case "2":
                Level(scene == "2");
                break;
            case "wheel":
                Wheel();
                break;
        }
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; SetActive
    /// comes last, after the layer and the position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, int layer = 0)
    {
        GameObject o = new GameObject(name) { layer = layer };
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();
    static GameObject Label(string name, Transform parent, bool active = true) => Add<Text>(name, parent, active).gameObject;
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    static void Menu()
    {
        MenuScript menu = Add<MenuScript>("Menu");
        // The --api address replaces the script's own only when it is given.
        menu.apiUrl = apiUrl ?? menu.apiUrl;
        GameObject inEvent = Make("InEvent", null, false), eventPanel = Make("EventPanel", null, false), errorPanel = Make("ErrorPanel", null, false);
        // Positions in this array count: 4 is InEvent, 7 is UsernameField under EventPanel and 10
        // is EventLevelButton under InEvent; children of an inactive panel are inactive in the
        // hierarchy along with it.
        menu.menus = new[]
        {
            Make("Main"), Make("Credits", null, false), Make("Options", null, false), Make("Audio", null, false), inEvent,
            Make("Loading", null, false), eventPanel, Label("UsernameField", eventPanel.transform), errorPanel,
            Label("ErrorText", errorPanel.transform), Add<Button>("EventLevelButton", inEvent.transform).gameObject,
            Make("EventLocked", inEvent.transform), Make("EventCodeButton"),
        };
        // Position 10 is EventLevelButton, which starts not interactable.
        menu.menus[10].GetComponent<Button>().interactable = false;
        menu.errDisplay = Add<Text>("ErrDisplay");
    }

    static void Wheel()
    {
        GameObject wheel = Make("Wheel");
        wheel.AddComponent<Rigidbody>().useGravity = false;
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 5;
        controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
        controller.motionVectorRenderer.material = new Material { name = "MotionVectors" };
    }

    /// <summary>
    /// The box stands on the object's position: its centre is half its height up, so a box at y -2
    /// with height 2 runs from -2 to 0. It is 2 deep along z.
    /// </summary>
    static GameObject Box(GameObject o, float width, float height, bool trigger)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 2);
        box.center = new Vector3(0, height / 2, 0);
        box.isTrigger = trigger;
        return o;
    }

    /// <summary>
    /// Solids sit on layer 10, the one bit set in the player's lmask.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height, Transform parent = null) => Box(Make(name, parent, true, x, y, 10), width, height, false);
    /// <summary>
    /// A trigger is twice as tall as it is wide: size 0.5 gives 0.5 by 1.
    /// </summary>
    static GameObject Trigger(string name, float x, int layer, Transform parent = null, float size = 1) => Box(Make(name, parent, true, x, 0, layer), size, size * 2, true);

    // Prefabs: kept out of the scene until they are instantiated.
    static GameObject Effect(string name)
    {
        GameObject o = Make(name);
        o.AddComponent<DestroyIn>().time = 1;
        return Host.Prefab(o);
    }

    /// <summary>
    /// A shot stays in the scene unless it is passed to Host.Prefab, as every shot built here is.
    /// </summary>
    static GameObject Shot(string name, int layer) => Box(Make(name, null, true, 0, 0, layer), 0.5f, 0.5f, true);

    static GameObject PlasticShot(string name)
    {
        GameObject shot = Shot(name, 15);
        shot.AddComponent<Rigidbody>();
        // DestroyIn keeps its own default time here, not the 1 that Effect sets.
        shot.AddComponent<DestroyIn>();
        return Host.Prefab(shot);
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        ParticleSystem particles = Add<ParticleSystem>(name, parent);
        ParticleSystem.EmissionModule emission = particles.emission;
        // Every particle system built here starts with emission off.
        emission.enabled = false;
        return particles;
    }

    static EnemyScript Enemy(string name, float x, params string[] loot)
    {
        // Enemies are 1 by 1 triggers on layer 11. Each loot name becomes a 0.5 by 1 trigger
        // prefab on layer 13, and each enemy gets its own parts and deathSound Effect prefabs.
        EnemyScript enemy = Box(Make(name, null, true, x, 0, 11), 1, 1, true).AddComponent<EnemyScript>();
        enemy.loot = loot.Select(n => Host.Prefab(Trigger(n, 0, 13, null, 0.5f))).ToArray();
        enemy.parts = Effect("EnemyParts");
        enemy.deathSound = Effect("DeathSound");
        enemy.sound = new AudioClip { name = "Death" };
        return enemy;
    }

    static GameObject Checkpoint(string name, float x)
    {
        GameObject checkpoint = Make(name, null, true, x);
        Trigger("CheckpointTrigger", 0, 17, checkpoint.transform);
        return checkpoint;
    }

    // Scenes 1 and 2, laid along x: loot, tutorials, an enemy of each kind, a checkpoint, a
    // hallway, a container and the end.
    static void Level(bool eventLevel)
    {
        // Ground is centred at x 57 and is 150 wide, so it spans x -18 to 132 with its top at y 0.
        // The side walls at -17 and 125 are 10 tall.
        Solid("Ground", 57, -2, 150, 2);
        Solid("Ceiling", -6, 2, 3, 1);
        Solid("WallLeft", -17, 0, 2, 10);
        Solid("Wall", 125, 0, 2, 10);

        GameObject player = Make("Player");
        CharacterController ctrl = player.AddComponent<CharacterController>();
        // A centre of 0.6 with a height of 1.2 puts the capsule's bottom at the player's y, which
        // is the ground's top.
        ctrl.center = new Vector3(0, 0.6f, 0);
        ctrl.height = 1.2f;
        ctrl.radius = 0.3f;
        player.AddComponent<AudioSource>();
        PlayerScript ps = player.AddComponent<PlayerScript>();
        ps.model = Make("Model", player.transform);
        Add<Animator>("Rig", ps.model.transform);
        ps.rendModel = new[] { "Body", "Head", "Cap" }.Select(n => Add<SkinnedMeshRenderer>(n, ps.model.transform)).ToArray();
        ps.dashPart = Particles("DashParticles", player.transform);
        ps.dashEffR = Particles("DashRight", player.transform);
        ps.dashEffL = Particles("DashLeft", player.transform);
        ps.jumpPart = Particles("JumpParticles", player.transform);
        GameObject attack = Shot("Attack", 14);
        attack.AddComponent<AttackScript>().attColParts = Effect("AttackHit");
        // The attack is a 0.5 trigger on layer 14 with an AttackHit effect, taken out of the scene
        // as a prefab.
        ps.attackObj = Host.Prefab(attack);
        ps.lootPart = Effect("LootParticles");
        ps.checkPart = Effect("CheckpointParticles");
        // This is bit 10, value 1024, the layer of every Solid.
        ps.lmask = 1 << 10;
        ps.sounds = Clips("Jump", "Dash");
        GameObject cam = Make("Main Camera", player.transform, true, 0, 1);
        // The camera rides on the player, 1 up and 10 back along z; this replaces the position
        // that Make set.
        cam.transform.localPosition = new Vector3(0, 1, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraScript>();

        CanvasScript canvas = Add<CanvasScript>("Canvas");
        canvas.apiUrl = apiUrl ?? canvas.apiUrl;
        Transform ct = canvas.transform;
        GameObject controls = Make("Controls", ct), container = Make("ContainerPanel", ct, false), submit = Make("SubmitExitPanel", ct, false);
        GameObject scorePanel = Make("ScorePanel", ct, false), scoreBox = Make("ScoreBox", scorePanel.transform, false), eventBox = Make("EventScoreBox", scorePanel.transform, false);
        Transform cp = container.transform;
        // Positions count here too: 0 is Controls, 1 ContainerPanel, 9 SubmitExitPanel, 13
        // ScorePanel and 19 HudScore, while Hint20 and Hint21 sit at 20 and 21, with 24 objects in
        // all.
        canvas.elements = new[]
        {
            controls, container, Add<Image>("LootImage", cp, false).gameObject, Label("Timer", cp), Label("ContainerScore", cp),
            Make("ContainerTitle", cp), Label("Summary", cp, false), Make("ContainerButtons", cp, false), Label("LootName", cp, false),
            submit, Label("SubmitScore", submit.transform), Make("ExitPanel", ct, false), Make("Loading", ct, false), scorePanel,
            scoreBox, Label("Score", scoreBox.transform), eventBox, Label("EventScore", eventBox.transform), Label("Average", eventBox.transform),
            Label("HudScore", controls.transform), Make("Hint20", ct), Make("Hint21", ct), Make("FailureFlash", ct, false), Make("ThanksPanel", ct, false),
        };
        canvas.images = Enumerable.Range(0, 18).Select(i => new Sprite { name = "Image" + i }).ToArray();
        // Six tutorial panels start inactive, each with a Window holding an Explanation label and
        // a CloseButton; WhiteFade is appended after them at position 6.
        canvas.tutorialElements = new[] { "BoxTutorial", "BottleTutorial", "ClinexTutorial", "PajitaTutorial", "Encapuchado", "Encapuchado2" }.Select(n =>
        {
            GameObject panel = Make(n + "Panel", ct, false), window = Make("Window", panel.transform);
            Label("Explanation", window.transform);
            Add<Button>("CloseButton", window.transform);
            return panel;
        }).Append(Add<Image>("WhiteFade", ct, false).gameObject).ToArray();
        // Position 6 is WhiteFade, which starts as fully transparent white.
        canvas.tutorialElements[6].GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // The boss waits inactive near the end, at x 118 and half scale.
        GameObject boss = Make("Boss", null, false, 118, 1);
        boss.AddComponent<Animator>();
        boss.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // Positions 0 to 2 are active particle systems with emission off, 3 is the boss, and 4 to
        // 6 are inactive objects at x 118.
        canvas.encParts = new[]
        {
            Particles("EncParticles0", null).gameObject, Particles("EncParticles1", null).gameObject, Particles("EncParticles2", null).gameObject,
            boss, Make("BossLight", null, false, 118), Make("BossSmoke", null, false, 118), Make("BossAura", null, false, 118),
        };
        canvas.hearts = Enumerable.Range(0, 3).Select(i => Make("Heart" + i, controls.transform)).ToArray();
        // The order Left, Right, Jump, Attack, Dash is what the host's touch command counts by.
        canvas.triggersList = new[] { "Left", "Right", "Jump", "Attack", "Dash" }.Select(n => Add<EventTrigger>(n + "Control", controls.transform)).ToArray();
        canvas.containerSound = canvas.gameObject.AddComponent<AudioSource>();
        canvas.sounds = Clips("Right", "Wrong");

        // Trigger layers group the objects: 18 holds BackToMenu and the tutorials, 19 the
        // half-unit Collect triggers and 17 the checkpoints, while 16, 12 and 20 hold the
        // container, the hallway and the goal.
        Checkpoint("Checkpoint Start", 0);
        Trigger("BackToMenu", -12, 18);
        Trigger("CollectLata1", 4, 19, null, 0.5f);
        Trigger("BoxTutorial", 10, 18);
        Trigger("CollectBotella", 20, 19, null, 0.5f);

        EnemyScript cartro = Enemy("CartroBox", 35, "LootCaixa");
        // The box has its own CharacterController, with centre 0.5 and height 1, so its bottom is
        // at its y; this sits alongside the enemy's trigger box.
        CharacterController cartroCtrl = cartro.gameObject.AddComponent<CharacterController>();
        cartroCtrl.center = new Vector3(0, 0.5f, 0);
        cartroCtrl.height = 1;
        Add<Animator>("Rig", Make("Model", cartro.transform).transform);
        cartro.gameObject.AddComponent<CartroBox>();

        Trigger("ClinexTutorial", 38, 18);
        Trigger("BottleTutorial", 48, 18);
        EnemyScript clinex = Enemy("ClinexBox", 55, "LootClinex", "LootCaixaClinex");
        // Euler y -90 turns forward (0,0,1) into (-1,0,0), and y 90 turns it into (1,0,0), so the
        // two children face either way along the level.
        Make("ShootLeft", clinex.transform).transform.rotation = Quaternion.Euler(0, -90, 0);
        Make("ShootRight", clinex.transform).transform.rotation = Quaternion.Euler(0, 90, 0);
        ClinexBox clinexBox = clinex.gameObject.AddComponent<ClinexBox>();
        clinexBox.model = Make("Model", clinex.transform);
        GameObject clinexShot = Shot("ClinexShot", 15);
        clinexShot.AddComponent<AttackController>();
        Add<RotatingClinex>("Spin", clinexShot.transform);
        // The shot is a layer-15 trigger with an AttackController and a spinning child, taken out
        // of the scene as a prefab.
        clinexBox.attObj = Host.Prefab(clinexShot);
        clinexBox.attParts = Effect("ShotParticles");

        EnemyScript ampolla = Enemy("AmpollaPlastic", 75, "LootPlasticBottle");
        Make("SpawnDir", ampolla.transform, true, 0, 1);
        AmpollaPlastic ampollaPlastic = ampolla.gameObject.AddComponent<AmpollaPlastic>();
        ampollaPlastic.anim = Add<Animator>("Model", ampolla.transform);
        ampollaPlastic.attackObject = new[] { PlasticShot("PlasticShotL"), PlasticShot("PlasticShotR") };

        Trigger("CollectManzana", 85, 19, null, 0.5f);
        // Blockback is a child of the checkpoint at 90, 3 to its left, so it sits at x 87; it
        // starts inactive.
        Solid("Blockback", -3, 0, 1, 4, Checkpoint("Checkpoint Blockback", 90).transform).SetActive(false);
        // HallwayExit is a child of the Hallway trigger, 7 further along, at x 102.
        Make("HallwayExit", Trigger("Hallway", 95, 12).transform, true, 7);
        Trigger("PajitaTutorial", 104, 18);
        Trigger("Container", 108, 16);
        // The event level ends in a Goal trigger on layer 20; the other level puts the Encapuchado
        // tutorial trigger at the same x, on layer 18.
        Trigger(eventLevel ? "Goal" : "EncapuchadoTutorial", 115, eventLevel ? 20 : 18);

        Make("Background", null, true, 0, 5).AddComponent<ScrollingBackground>().factor = 0.5f;
        GameObject facade = Make("Facade", null, true, 20, 3);
        facade.AddComponent<MeshRenderer>();
        facade.AddComponent<RandomFacade>().variousMaterials = new[] { new Material { name = "FacadeRed" }, new Material { name = "FacadeBlue" } };
        GameObject windows = Make("Windows", null, true, 30, 3);
        Make("Window0", windows.transform);
        Make("Window1", windows.transform);
        windows.AddComponent<RandomWindows>();
        Make("Interrogant", null, true, 8, 2).AddComponent<InterrogantAnim>();
    }
}
