// The start: plays the host's part for every job (the scene and frames Unity would have, and the calls
// PlayMaker makes) with the project's own classes, and prints what they computed.
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using Rewired;
using Rewired.Integration.PlayMaker;
using UMA;
using UMA.CharacterSystem;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Layer number of the ground. Physics.Raycast keeps a collider only when layerMask &amp; (1
    /// &lt;&lt; layer) is not zero, so the spawner's mask 1 &lt;&lt; 8 = 256 selects this layer and
    /// no other.
    /// </summary>
    const int GroundLayer = 8;
    /// <summary>
    /// Seconds that each Engine.Step adds to Time.time. Game time is never reset here, so the
    /// character frames (six steps, 1.5 s) are already counted when the action runs begin.
    /// </summary>
    const float FrameTime = 0.25f;

    // The raw input of the joystick's three axes, one row a frame.
    static readonly float[][] Input =
    {
        new[] { 0f, 0f, 0f },
        new[] { 0.05f, -0.5f, 0.3f },
        new[] { 0.8f, -0.5f, 0f },
        new[] { 0.8f, 0f, 0f },
    };

    static void Main()
    {
        // Characters runs first, so Actions starts at Time.time 1.5 s, and the GameObjects made
        // here stay in the scene and keep getting Update.
        Characters();
        Actions();
    }

    static void Characters()
    {
        // The box is centred at y -3 and is 1 tall, so it spans y -3.5 to -2.5; that gives the top
        // of -2.5 printed below.
        GameObject ground = new GameObject { layer = GroundLayer };
        ground.transform.position = new Vector3(0, -3, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        Transform spawnPoint = new GameObject().transform;
        spawnPoint.position = new Vector3(1, 0, 2);
        // (0, 0.7071, 0, 0.7071) is a quarter turn, 90 degrees, about the y axis.
        spawnPoint.rotation = new Quaternion(0, 0.7071f, 0, 0.7071f);

        // The character prefab, with its notice wired as a scene would wire it.
        GameObject prefab = new GameObject();
        // AddComponent sends no Awake, so the prefab is never woken. Like every GameObject,
        // though, it is in Engine.scene, so Step also sends Update to its components.
        DynamicCharacterAvatar avatar = prefab.AddComponent<DynamicCharacterAvatar>();
        avatar.recipes = Recipes();
        DordevexRandomUMA randomUMA = prefab.AddComponent<DordevexRandomUMA>();
        randomUMA.DoLog = true;
        randomUMA.SkinColors = Table("Skin", 3);
        randomUMA.HairColors = Table("Hair", 4);
        randomUMA.EyeColors = Table("Eyes", 3);
        randomUMA.ClothingColors = Table("Clothing", 5);
        // Component.Instantiate points a listener that targets a component of the original at the
        // clone's matching component. A character made from this prefab therefore notifies its own
        // DordevexRandomUMA, not the prefab's.
        avatar.CharacterUpdated += randomUMA.CharUpdated;

        DordevexSpawnUMACharacter spawner = new GameObject().AddComponent<DordevexSpawnUMACharacter>();
        spawner.CharacterGameObject = prefab;
        spawner.SpawnPos = spawnPoint;
        spawner.LayerToTest = 1 << GroundLayer;
        spawner.offset = 0.1f;

        Console.WriteLine("== Spawn a character at " + spawnPoint.position + " over ground whose top is at y -2.5");
        GameObject character = spawner.Init();
        Print(character);
        Console.WriteLine("== Step frames past DelayTime (" + randomUMA.DelayTime + " s)");
        // Five steps of 0.25 s take 1.25 s. The avatar raises CharacterUpdated in Update only on
        // the frame after BuildCharacter or ForceUpdate.
        for (int frame = 0; frame < 5; frame++)
            Engine.Step(FrameTime);
        Print(character);

        Console.WriteLine("== A second character with CallRandomiseManually: Init, then RandomiseAvatar");
        randomUMA.CallRandomiseManually = true;
        GameObject second = spawner.Init();
        // GetComponent returns the first component of that type on the second character.
        DordevexRandomUMA manual = second.GetComponent<DordevexRandomUMA>();
        manual.Init();
        manual.RandomiseAvatar();
        // One frame, so that a rebuild asked for by the calls above raises CharacterUpdated before
        // Print.
        Engine.Step(FrameTime);
        Print(second);
    }

    // Blank placeholder assets: the scene's wardrobe recipes and colour tables.
    static List<WardrobeRecipe> Recipes()
    {
        // These are the two races DynamicCharacterAvatar knows. Skirt lists only the female one,
        // so for the male race AvailableRecipes offers Legs with Trousers and Shorts only.
        string[] both = { "HumanMaleDCS", "HumanFemaleDCS" };
        return new List<WardrobeRecipe>
        {
            new WardrobeRecipe { name = "Trousers", wardrobeSlot = "Legs", compatibleRaces = both, sharedColors = new[] { "Trousers" } },
            new WardrobeRecipe { name = "Shorts", wardrobeSlot = "Legs", compatibleRaces = both, sharedColors = new[] { "Shorts" } },
            new WardrobeRecipe { name = "Skirt", wardrobeSlot = "Legs", compatibleRaces = new[] { "HumanFemaleDCS" }, sharedColors = new[] { "Skirt" } },
            new WardrobeRecipe { name = "Shirt", wardrobeSlot = "Chest", compatibleRaces = both, sharedColors = new[] { "Shirt" } },
            new WardrobeRecipe { name = "Jacket", wardrobeSlot = "Chest", compatibleRaces = both, sharedColors = new[] { "Jacket", "Trim" } },
            new WardrobeRecipe { name = "Boots", wardrobeSlot = "Feet", compatibleRaces = both, sharedColors = new[] { "Boots" } },
        };
    }

    /// <summary>
    /// Makes count greys named after the table. For example, Table("Hair", 4) gives Hair 0 to Hair
    /// 3 with r, g and b of 0, 0.1, 0.2 and 0.3, each with alpha 1.
    /// </summary>
    static SharedColorTable Table(string name, int count)
    {
        var colors = new OverlayColorData[count];
        for (int i = 0; i < count; i++)
            colors[i] = new OverlayColorData { name = name + " " + i, color = new Color(i * 0.1f, i * 0.1f, i * 0.1f) };
        return new SharedColorTable { colors = colors };
    }

    static void Print(GameObject character)
    {
        DynamicCharacterAvatar avatar = character.GetComponent<DynamicCharacterAvatar>();
        // RaceName stays null until ChangeRace, and it prints as none.
        Console.WriteLine("  position " + character.transform.position + ", race " + (avatar.RaceName ?? "none"));
        Console.WriteLine("  wears: " + string.Join(", ", avatar.Wardrobe.Values.Select(recipe => recipe.wardrobeSlot + " " + recipe.name)));
        Console.WriteLine("  DNA: " + string.Join(", ", avatar.GetDNA().Select(dna => dna.Key + " " + dna.Value.Value.ToString("F2"))));
        // The list starts with Skin, Hair and Eyes, then adds the worn recipes' colours. A name
        // never given a colour prints RGBA(0.00, 0.00, 0.00, 0.00), the default Color.
        Console.WriteLine("  colours: " + string.Join(", ", avatar.CurrentSharedColors.Select(color => color.name + " " + color.color)));
    }

    static void Actions()
    {
        Console.WriteLine("== Rewired actions: a joystick (id 1) with axes whose element identifier ids are 10, 11 and 14,");
        Console.WriteLine("   a 2D axis of the first two, and a controller (id 2) with no axes. Raw input per frame: "
            + string.Join(" | ", Input.Select(row => string.Join(" ", row))));
        // With InputManager in the scene, each Engine.Step updates every controller. Each axis
        // moves raw and value into their previous slots before it reads input.
        new GameObject().AddComponent<Rewired.InputManager>();
        Joystick joystick = new Joystick { id = 1, unityId = 2 };
        // Added in this order, the axes get indices 0, 1 and 2, so id 14 is index 2.
        foreach (int id in new[] { 10, 11, 14 })
            joystick.axes.Add(new ControllerAxis { elementIdentifierId = id });
        // The pair (0, 1) takes x from the axis with id 10 and y from the axis with id 11.
        joystick.axis2Ds.Add((0, 1));
        ReInput.controllers.Add(joystick);
        // ReInput.GetController(2) finds this one, but it is a plain Controller, neither a
        // ControllerWithAxes nor a Joystick.
        ReInput.controllers.Add(new Controller { id = 2 });

        var prev = new RewiredControllerGetAxisPrevById { storeValue = new FsmFloat() };
        Run("value of id 10 in the previous frame", prev, () => prev.elementIdentifierId = 10, () => prev.storeValue.Value);
        var axis2D = new RewiredControllerGetAxis2D { storeValue = new FsmVector2() };
        Run("2D axis 0", axis2D, () => axis2D.axis2DIndex = 0, () => axis2D.storeValue.Value);
        var timeActive = new RewiredControllerGetAxisTimeActive { storeValue = new FsmFloat() };
        Run("time axis 0 has been active", timeActive, () => timeActive.everyFrame = true, () => timeActive.storeValue.Value);
        var lastInactive = new RewiredControllerGetAxisLastTimeInactiveById { storeValue = new FsmFloat() };
        Run("last time id 14 was inactive", lastInactive, () => { lastInactive.elementIdentifierId = 14; lastInactive.everyFrame = true; }, () => lastInactive.storeValue.Value);
        var index = new RewiredControllerGetAxisIndexById { storeValue = new FsmInt() };
        Run("axis index of id 14", index, () => index.elementIdentifierId = 14, () => index.storeValue.Value);
        var unityId = new RewiredJoystickGetUnityId { storeValue = new FsmInt() };
        Run("Unity joystick id", unityId, () => { }, () => unityId.storeValue.Value);
        var refused = new RewiredControllerGetAxisRawById { storeValue = new FsmFloat() };
        // This setting runs after Run sets controllerId to 1, so 2 replaces it.
        Run("raw value of id 0 on the controller with no axes", refused, () => refused.controllerId = 2, () => refused.storeValue.Value);
    }

    // As PlayMaker runs an action: Reset when it is added (then the designer's settings), OnEnter, then
    // OnUpdate each frame until it finishes. The joystick (controller 1) is the default choice.
    static void Run(string what, RewiredFsmStateAction action, System.Action settings, Func<object> stored)
    {
        // Reset replaces controllerId and everyFrame, so it must come before the default and the
        // settings; otherwise it would undo them.
        action.Reset();
        action.controllerId = 1;
        settings();
        Console.WriteLine(action.GetType().Name + ", " + what + ":");
        Joystick joystick = (Joystick)ReInput.GetController(1);
        // A run covers at most the four rows. It ends early once the action finishes, which
        // happens after OnEnter when everyFrame is off. Axis state carries over from one run to
        // the next.
        for (int frame = 0; frame < Input.Length && !action.Finished; frame++)
        {
            // With the dead zone of 0.1, axis 0 reads raw 0, 0.05, 0.8, 0.8 but value 0, 0, 0.8,
            // 0.8. So, for example, the 2D axis 0 is (0, -0.5) in frame 1.
            for (int axis = 0; axis < joystick.axes.Count; axis++)
                joystick.axes[axis].input = Input[frame][axis];
            // Stepping before OnEnter or OnUpdate lets the action read this frame's input, and the
            // printed Time.time already includes the step.
            Engine.Step(FrameTime);
            if (frame == 0)
                action.OnEnter();
            else
                action.OnUpdate();
            Console.WriteLine("  frame " + frame + " (time " + Time.time + "): stored " + stored());
        }
    }
}
