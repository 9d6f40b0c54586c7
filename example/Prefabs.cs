/*
 * Stand-in for the game's prefab files: the stage blocks (the first one plain) with their obstacles (hairs with
 * their clips' events, sensors, fibrous roots, items, a sparrow spawner), the status-ailment
 * zones, the gorilla, the sparrow, the item level and the girl.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>x of the radish's left edge in a stage block: the column the saitou climbs.</summary>
    public const float Edge = -5.12f;

    // the clips of each hair kind: "trigger event", '-' = the clip ends with the hair hidden (collider off)
    const string Cycle = "start eventHairStartEnd|end -eventHairEndEnd";
    /// <summary>
    /// Same "trigger event" entries as Cycle, with a stop clip between start and end; only the end
    /// entry has '-', so only the end clip turns the collider off.
    /// </summary>
    const string StopCycle = "start eventHairStartEnd|stop eventHairStopEnd|end -eventHairEndEnd";
    /// <summary>
    /// No start clip here: the slow clip's event comes first, and the end clip hides the hair as in
    /// Cycle.
    /// </summary>
    const string SlowCycle = "slow eventHairSlowEnd|end -eventHairEndEnd";

    /// <summary>
    /// Each prefab path gets a builder that fills the root GameObject it is handed; Register calls
    /// this before RegisterStage, whose StageRadish loads ItemLevel and Sparrow through
    /// Resources.Load.
    /// </summary>
    static void RegisterPrefabs()
    {
        // The plain block: only the StageBlock component and no obstacles.
        Host.Prefab("StageBlocks/StageBlock0", g => Block(g));
        Host.Prefab("StageBlocks/StageBlock1", g =>
        {
            var b = Block(g);
            Hair<HairNormal>(b, -1.6f, Cycle, h => { h.enableTime = 2f; h.disableTime = 1f; });
            Item<ItemDarkness, Darkness>(b, -0.6f, i => i.level = 1);
            // Both fall events hang on the one "fall" trigger, so Hair ties two handlers to that
            // clip; neither has '-', so this builder never turns this hair's collider off.
            Hair<HairFall>(b, 0.4f, "start eventHairStartEnd|fall eventHairFallDisable|fall eventHairFallEnd", h => h.enableTime = 1f);
            // The "SensorHair" name sets it apart from the block's other HairNormal, which takes
            // the type's name; it is the hair handed to the sensor below.
            var target = Hair<HairNormal>(b, 2.3f, Cycle, h => { h.firstOffsetTime = 1000f; h.enableTime = 1f; h.disableTime = 5f; }, "SensorHair");
            // The sensor is one unit below its hair (1.3 against 2.3) and starts at x 0; see
            // Sensor.
            Sensor<HairSensor>(b, 1.3f).hairNormal = target;
            Item<ItemFHair, FHair>(b, 3.2f);
            // The root is built first, as the argument, then handed to the sensor; both sit at y
            // 4.2, with the sensor on the column at Edge and the root 1.5 to its right.
            Sensor<FibrousRootSensor>(b, 4.2f).fibrousRoot = Root<FibrousRoot>(b, 4.2f, r => { r.firstOffsetTime = 1000f; r.enableTime = 1f; r.disableTime = 5f; }, "SensorRoot");
        });
        Host.Prefab("StageBlocks/StageBlock2", g =>
        {
            var b = Block(g);
            // The jump entry carries '-', so this hair's collider goes off when the jump clip's
            // event fires.
            Hair<HairJump>(b, -1.6f, "start eventHairStartEnd|jump -eventHairJumpEnd", h => h.enableTime = 1f);
            Item<ItemWave, Wave>(b, -0.6f);
            Hair<HairLose>(b, 0.4f, "start eventHairStartEnd|lose -eventHairLoseEnd", h => h.enableTime = 1f);
            var target = Hair<HairNormal>(b, 2.3f, Cycle, h => { h.firstOffsetTime = 1000f; h.enableTime = 1f; h.disableTime = 5f; }, "SensorHair");
            Sensor<HairSensorJustOnce>(b, 1.3f).hairNormal = target;
            Item<ItemConfusion, Confusion>(b, 3.2f);
            // The rotate clip sends eventHairStartEnd, the event the start clip sends on other
            // hairs.
            Hair<HairRotate>(b, 4.2f, "rotate eventHairStartEnd|end -eventHairEndEnd", h => { h.enableTime = 1f; h.left = true; });
            // Built with no sensor, at y 0, with a 0.5 s first offset.
            Root<FibrousRootDoubleAction>(b, 0f, r => { r.firstOffsetTime = 0.5f; r.enableTime = 1f; });
        });
        Host.Prefab("StageBlocks/StageBlock3", g =>
        {
            var b = Block(g);
            Hair<HairSlow>(b, -1.6f, SlowCycle, h => h.enableTime = 1f);
            Item<ItemBadWithDirections, BadWithDirections>(b, -0.6f);
            Hair<HairStop>(b, 0.4f, StopCycle, h => h.enableTime = 0.5f);
            var spawner = Add<SparrowSpawner>("SparrowSpawner", b);
            // On the column at y 1.3, with positionY 2 and a box the size of a sensor's (1.5 x
            // 0.4).
            spawner.transform.localPosition = new Vector3(Edge, 1.3f, 0f);
            spawner.positionY = 2f;
            Box(spawner.gameObject, 1.5f, 0.4f);
            // An empty clip string: Split with RemoveEmptyEntries yields no entries, so the
            // ghost's Animator gets no tied clips.
            var ghost = Hair<HairGhost>(b, 2.3f, "", h => { h.firstOffsetTime = 0.5f; h.enableTime = 1f; });
            // Child 0 is the "Hair" body that Hair adds as the first child of the hair, so the
            // SkinnedMeshRenderer goes on that body.
            ghost.hairC = ghost.transform.GetChild(0).gameObject.AddComponent<SkinnedMeshRenderer>();
            Item<ItemFat, Overweight>(b, 3.2f, i => i.withstandTime = 0.3f);
            // Random hairs take a min/max range of enable times (0.5 to 1.5 s here) in place of a
            // single enableTime.
            Hair<HairRandom>(b, 4.2f, Cycle, h => { h.enableTimeMin = 0.5f; h.enableTimeMax = 1.5f; });
            // This root type takes arrays of disable and enable times instead of single values.
            Root<FibrousRootOrder>(b, 0f, r => { r.firstOffsetTime = 1f; r.disableTime = new[] { 1f, 2f }; r.enableTime = new[] { 0.5f, 1f }; });
        });
        Host.Prefab("StageBlocks/StageBlock4", g =>
        {
            var b = Block(g);
            Hair<HairRandomSlow>(b, -1.6f, SlowCycle, h => { h.enableTimeMin = 0.5f; h.enableTimeMax = 1.5f; });
            Item<ItemSlip, Slip>(b, -0.6f);
            Hair<HairRandomStop>(b, 0.4f, StopCycle, h => { h.enableTimeMin = 0.5f; h.enableTimeMax = 1f; });
            Sensor<FibrousRootSensorJustOnce>(b, 1.3f).fibrousRoot = Root<FibrousRoot>(b, 1.3f, r => { r.firstOffsetTime = 1000f; r.enableTime = 1f; r.disableTime = 5f; }, "SensorRoot");
            Hair<HairOrder>(b, 2.3f, Cycle, h => { h.disableTime = new[] { 1f, 2f }; h.enableTime = new[] { 0.5f, 1f }; });
            Root<FibrousRootRandom>(b, 0f, r => { r.enableTimeMin = 0.5f; r.enableTimeMax = 1f; });
            // Two disable times but only one enable time.
            Root<FibrousRootRandomSelect>(b, 1f, r => { r.disableTime = new[] { 1f, 2f }; r.enableTime = new[] { 0.5f }; });
        });
        // The status-ailment zones are separate prefabs; Zone gives each only its typed component,
        // a box and a sprite.
        Host.Prefab("StatusAilmentBlocks/StatusAilmentBlockRoughness", g => Zone<StatusAilmentBlockRoughness>(g));
        Host.Prefab("StatusAilmentBlocks/StatusAilmentBlockSlip", g => Zone<StatusAilmentBlockSlip>(g));

        Host.Prefab("Gorilla/Normal/Gorilla", g =>
        {
            // On the column's x, 10 below the origin.
            g.transform.position = new Vector3(Edge, -10f, 0f);
            g.AddComponent<Gorilla>();
            Box(g, 1.5f, 1.5f);
            Add<SpriteRenderer>("GorillaSprite", g.transform);
            // the climb clip of its "Level" loops while "Climb" is on: it lifts the gorilla and calls OnPlaySE every second
            Host.Tie(g.AddComponent<Animator>(), null, 0f, Climbing);
        });

        Host.Prefab("Sparrow", g =>
        {
            // off the right edge of the screen, flying left across it
            g.transform.position = new Vector3(8f, 2f, 0f);
            var sparrow = g.AddComponent<Sparrow>();
            sparrow.birdAnimator = Add<Animator>("Bird", g.transform);
            // The chained assignment sets flyFlag to true and then moveFlag to the same value.
            sparrow.moveFlag = sparrow.flyFlag = true;
        });

        Host.Prefab("ItemLevel", g =>
        {
            g.transform.position = new Vector3(0.4f, 0.4f, 0f);
            g.AddComponent<SpriteRenderer>();
            // Three level sprites loaded from Resources/Sprites; Resources.Load returns null for a
            // name it does not find.
            g.AddComponent<ItemLevel>().sprites = new[] { Sprite("ItemLevel1"), Sprite("ItemLevel2"), Sprite("ItemLevel3") };
        });

        Host.Prefab("Girl", g =>
        {
            Box(g, 1f, 1f);
            var girl = g.AddComponent<Girl>();
            girl.hitEffectAnimator = Add<Animator>("HitEffect", g.transform, false);
            girl.sweatObject = Obj("Sweat", g.transform, false);
            girl.deadParticle = Obj("DeadParticle", g.transform, false).transform;
            girl.withstandEffect = Add<ParticleSystem>("GirlWithstand", g.transform);
            // Fetched, not added: a GirlAnimation must already be on the object once Girl is
            // added, or the next line throws a NullReferenceException.
            var animation = g.GetComponent<GirlAnimation>();
            animation.sunglassesTexture = Resources.Load<Texture2D>("Textures/girl_sunglasses");
            animation.sunglassesNoneTexture = Resources.Load<Texture2D>("Textures/girl");
        });
    }

    /// <summary>
    /// Loads from the Resources folder's "Sprites" path, so Sprite("switch_on") loads
    /// "Sprites/switch_on".
    /// </summary>
    static Sprite Sprite(string name) { return Resources.Load<Sprite>("Sprites/" + name); }

    static Transform Block(GameObject root)
    {
        // Every stage block gets a StageBlock on its root; the returned transform parents the
        // obstacles.
        root.AddComponent<StageBlock>();
        return root.transform;
    }

    static BoxCollider Box(GameObject go, float width, float height, float depth = 1f)
    {
        var box = go.AddComponent<BoxCollider>();
        // Depth defaults to 1; only items pass a deeper box.
        box.size = new Vector3(width, height, depth);
        return box;
    }

    /// <summary>
    /// Builds a hair of type T in the block at local height y, with a body, a hidden collider and a
    /// hole sprite, ties each clip listed in clips to the hair's Animator, and then applies set.
    /// </summary>
    static T Hair<T>(Transform block, float y, string clips, Action<T> set, string name = null) where T : HairParent
    {
        // Without a name the object is named after T, so a block with two hairs of one type passes
        // a name for the second.
        var hair = Add<T>(name ?? typeof(T).Name, block);
        // HairParent.Awake moves the hair 3.6 to the left, onto the edge
        hair.transform.localPosition = new Vector3(Edge + 3.6f, y, 0f);
        // Per-hair random scale range, 0.9 to 1.2; a set callback can override it, since set runs
        // last.
        hair.randomScaleMin = 0.9f;
        hair.randomScaleMax = 1.2f;
        var body = Obj("Hair", hair.transform);
        var box = Box(Obj("HairCollider", body.transform), 1.2f, 0.5f);
        // The 1.2 x 0.5 box sits 0.3 left of its body, on the HairCollider child, and starts
        // disabled.
        box.center = new Vector3(-0.3f, 0f, 0f);
        box.enabled = false;
        hair.hairHole = Add<SpriteRenderer>("hair_hole", body.transform);
        var animator = hair.hairAnimator = hair.gameObject.AddComponent<Animator>();
        // Example: "start eventHairStartEnd|end -eventHairEndEnd" gives (start, eventHairStartEnd,
        // keep) and (end, eventHairEndEnd, hide). Each entry needs a space, or parts[1] throws an
        // IndexOutOfRangeException.
        foreach (var clip in clips.Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = clip.Split(' ');
            var message = parts[1].TrimStart('-');
            var hide = parts[1].StartsWith("-");
            // Every listed clip fires its event 0.3 s in.
            Host.Tie(animator, parts[0], 0.3f, go =>
            {
                // This builder puts its only Collider on the HairCollider child, so that is the
                // one GetComponentInChildren finds; the hide runs before the message, so the
                // receiver already sees the collider off.
                if (hide) go.GetComponentInChildren<Collider>().enabled = false;
                go.SendMessage(message);
            });
        }
        set(hair);
        return hair;
    }

    static T Sensor<T>(Transform block, float y) where T : MonoBehaviour
    {
        var sensor = Add<T>(typeof(T).Name, block);
        // a HairSensor moves onto its hair's x at Start; a root sensor sits on the column
        sensor.transform.localPosition = new Vector3(sensor is HairSensor ? 0f : Edge, y, 0f);
        // The sensor's box is 1.5 x 0.4.
        Box(sensor.gameObject, 1.5f, 0.4f);
        Add<SpriteRenderer>("Switch", sensor.transform);
        // Both sensor kinds get the same on/off switch sprites; the type patterns pick which
        // fields to set.
        if (sensor is HairSensor hs) { hs.onSprite = Sprite("switch_on"); hs.offSprite = Sprite("switch_off"); }
        if (sensor is FibrousRootSensor rs) { rs.onSprite = Sprite("switch_on"); rs.offSprite = Sprite("switch_off"); }
        return sensor;
    }

    /// <summary>
    /// Builds a fibrous root of type T 1.5 right of the column at height y, with a disabled 0.8 x
    /// 0.4 box and a sprite, then applies set.
    /// </summary>
    static T Root<T>(Transform block, float y, Action<T> set, string name = null) where T : FibrousRootParent
    {
        // roots grow beside the column, inside the radish
        var root = Add<T>(name ?? typeof(T).Name, block);
        root.transform.localPosition = new Vector3(Edge + 1.5f, y, 0f);
        Box(root.gameObject, 0.8f, 0.4f).enabled = false;
        Add<SpriteRenderer>("RootSprite", root.transform);
        set(root);
        return root;
    }

    /// <summary>
    /// TItem must be an Item of TAilment, so each call pairs an item with one StatusAilment type,
    /// e.g. Item&lt;ItemDarkness, Darkness&gt;; TAilment appears only in that constraint.
    /// </summary>
    static void Item<TItem, TAilment>(Transform block, float y, Action<TItem> set = null) where TItem : Item<TAilment> where TAilment : StatusAilment
    {
        var item = Add<TItem>(typeof(TItem).Name, block);
        // Items sit on the column itself, at Edge.
        item.transform.localPosition = new Vector3(Edge, y, 0f);
        // deep: the item moves 7 toward the camera at Start
        Box(item.gameObject, 0.8f, 0.6f, 20f);
        Add<SpriteRenderer>("ItemSprite", item.transform);
        // the appear clip pops the item and hides it
        Host.Tie(item.itemAnimator = item.gameObject.AddComponent<Animator>(), "appear", 0.5f, go => go.SetActive(false));
        // set is optional; the null-conditional call skips it when it is left out.
        set?.Invoke(item);
    }

    static void Zone<T>(GameObject root) where T : StatusAilmentBlock
    {
        // the lower part of its stage block, where no other obstacle stands
        root.AddComponent<T>();
        // Centred at (Edge, -3.8), the 3 x 2.4 box spans x -6.62 to -3.62 and y -5.0 to -2.6.
        Box(root, 3f, 2.4f).center = new Vector3(Edge, -3.8f, 0f);
        Add<SpriteRenderer>("ZoneSprite", root.transform).transform.localPosition = new Vector3(Edge, -3.8f, 0f);
    }

    /// <summary>
    /// Runs a loop of 0-second Host.After steps for one gorilla; each step rechecks the Animator,
    /// so climbing starts and stops with the "Climb" bool.
    /// </summary>
    static void Climbing(GameObject gorilla)
    {
        // Seconds climbed since the last "uho"; the closure keeps one counter per gorilla.
        var uho = 0f;
        Action step = null;
        step = () =>
        {
            // A destroyed GameObject tests false through Unity's bool operator, so the loop ends
            // without scheduling another step.
            if (!gorilla) return;
            var animator = gorilla.GetComponent<Animator>();
            if (animator && animator.isActiveAndEnabled && animator.GetBool("Climb"))
            {
                // The rise is 1.5 x Level units per second: at Level 2 that is 3 per second, about
                // 0.05 per step at a deltaTime of 1/60.
                gorilla.transform.position += new Vector3(0f, 1.5f * animator.GetInteger("Level") * Time.deltaTime, 0f);
                // The counter resets to 0 rather than subtracting 1, so the overshoot is dropped:
                // 0.98 + 0.03 = 1.01 plays "uho" and leaves 0.
                if ((uho += Time.deltaTime) >= 1f) { uho = 0f; gorilla.SendMessage("OnPlaySE", "uho"); }
            }
            // The step reschedules itself even while not climbing, so the gorilla starts rising as
            // soon as "Climb" turns on.
            Host.After(0f, step);
        };
        Host.After(0f, step);
    }
}
