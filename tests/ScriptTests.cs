// The game's scripts on small objects of the test's own, on the engine stand-in's loop.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;
using static Game;

public class ScriptTests
{
    /// <summary>
    /// Places a named object at x on the given layer. Ground and Wall use 10, and the enemy, loot,
    /// attack and shot each get their own layer.
    /// </summary>
    static GameObject Make(string name, float x, int layer = 0)
    {
        GameObject o = new GameObject(name) { layer = layer };
        o.transform.position = new Vector3(x, 0, 0);
        return o;
    }

    /// <summary>
    /// Adds a box collider one unit deep, either as a trigger or as a solid collider.
    /// </summary>
    static BoxCollider Box(GameObject o, bool trigger, float width = 1, float height = 1)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        box.size = new Vector3(width, height, 1);
        return box;
    }

    [Fact]
    public void InterrogantAnimBobsBetweenZeroAndOneAboveItsStart()
    {
        Empty();
        GameObject sign = Make("Interrogant", 3);
        sign.transform.position = new Vector3(3, 2, 0);
        sign.AddComponent<InterrogantAnim>();
        // Samples y over 200 steps. It must swing from its start of 2 up to 3, and x must stay
        // put.
        float[] ys = Enumerable.Range(0, 200).Select(_ => { Host.Step(); return sign.transform.position.y; }).ToArray();
        Assert.InRange(ys.Min(), 2f, 2.05f);
        Assert.InRange(ys.Max(), 2.95f, 3f);
        Assert.Equal(3, sign.transform.position.x);
    }

    [Fact]
    public void RotatingClinexTurnsAboutZ()
    {
        Empty();
        GameObject clinex = Make("Clinex", 0);
        clinex.AddComponent<RotatingClinex>();
        Host.Step();
        // One step turns the object 8 degrees about Z.
        Assert.Equal(Quaternion.AngleAxis(8, Vector3.forward) * Vector3.up, clinex.transform.up);
    }

    [Fact]
    public void DestroyInDestroysItsObjectAfterItsTime()
    {
        Empty();
        Make("Smoke", 0).AddComponent<DestroyIn>().time = 0.5f;
        // After 24 steps the object must still exist, and two steps later it must be gone, so the
        // 0.5 s lifetime ends at step 25 or 26.
        for (int i = 0; i < 24; i++)
        {
            Host.Step();
        }
        Assert.NotNull(Find("Smoke"));
        Host.Step();
        Host.Step();
        Assert.Null(Find("Smoke"));
    }

    [Fact]
    public void CartroBoxHopsTowardThePlayerAndLands()
    {
        Empty();
        // Centre -1 and height 2 put the ground's top face at y = 0 across 40 units.
        Box(Make("Ground", 0, 10), false, 40, 2).center = new Vector3(0, -1, 0);
        Make("Player", -6);
        GameObject box = Make("CartroBox", 0);
        box.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        GameObject model = Make("Model", 0);
        model.transform.parent = box.transform;
        Make("Rig", 0).AddComponent<Animator>().transform.parent = model.transform;
        box.AddComponent<CartroBox>();
        // Ten waits in, the box must be in the air with the rig's jumping flag set. Forty more, it
        // must be grounded at y = 0 and between -4 and -1, short of the player at -6.
        Run("wait 10");
        Assert.True(box.transform.position.y > 0.5f);
        Assert.True(Find("Rig").GetComponent<Animator>().GetBool("jumping"));
        Run("wait 40");
        Assert.True(box.GetComponent<CharacterController>().isGrounded);
        Assert.Equal(0, box.transform.position.y, 3);
        Assert.InRange(box.transform.position.x, -4f, -1f);
    }

    [Fact]
    public void AttackKillsAnEnemyStopsAnEnemyShotAndDiesAtAWall()
    {
        Empty();
        // The player is disabled so its script takes no part.
        Make("Player", -20).AddComponent<PlayerScript>().enabled = false;
        GameObject loot = Host.Prefab(Make("LootCaixa", 0, 13));
        GameObject enemy = Make("Enemy", 3, 11);
        Box(enemy, true);
        EnemyScript script = enemy.AddComponent<EnemyScript>();
        // The same loot prefab is listed twice, so the kill must spawn two clones.
        script.loot = new[] { loot, loot };
        script.parts = script.deathSound = Host.Prefab(Make("Parts", 0));
        GameObject attack = Host.Prefab(Make("Attack", 0, 14));
        Box(attack, true, 0.5f, 0.5f);
        attack.AddComponent<AttackScript>().attColParts = Host.Prefab(Make("Hit", 0));
        // The attack starts at 0 facing +x toward the enemy at 3. The kill must deactivate the
        // enemy, mark it dead and remove the attack.
        Object.Instantiate(attack, new Vector3(0, 0, 0), Quaternion.identity).transform.forward = Vector3.right;
        Run("wait 10");
        Assert.False(enemy.activeSelf);
        Assert.True(script.dead);
        Assert.Equal(2, Host.Active.Count(o => o.name == "LootCaixa(Clone)"));
        Assert.Null(Find("Attack(Clone)"));

        // A second attack from 4 must remove the shot at 6 and spawn a Hit clone. A third from 9
        // must be destroyed on reaching the wall at 12.
        Box(Make("EnemyShot", 6, 15), true);
        Box(Make("Wall", 12, 10), false);
        Object.Instantiate(attack, new Vector3(4, 0, 0), Quaternion.identity).transform.forward = Vector3.right;
        Run("wait 5");
        Assert.Null(Find("EnemyShot"));
        Assert.NotNull(Find("Hit(Clone)"));
        Object.Instantiate(attack, new Vector3(9, 0, 0), Quaternion.identity).transform.forward = Vector3.right;
        Run("wait 7");
        Assert.Null(Find("Attack(Clone)"));
    }

    /// <summary>
    /// Two fields with two attributes each make the four the test counts.
    /// </summary>
    class Settings
    {
        [GetSet("intensity"), Min(0)] public float intensity = 1;
        [Trackball("GetLift"), TrackballGroup] public Vector3 lift = Vector3.one;
    }

    [Fact]
    public void PostProcessingAttributesAreEnginePropertyAttributesOnFields()
    {
        // GetFields returns only public fields, and counting by PropertyAttribute finds all four
        // only if each attribute derives from it.
        var attributes = typeof(Settings).GetFields().SelectMany(f => f.GetCustomAttributes<PropertyAttribute>()).ToList();
        Assert.Equal(4, attributes.Count);
        Assert.Equal("intensity", attributes.OfType<GetSetAttribute>().Single().name);
        Assert.Equal(0, attributes.OfType<MinAttribute>().Single().min);
    }
}
