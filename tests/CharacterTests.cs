/*
 * Exercises the character spawner and the random avatar script on a built scene: Scene wires a
 * prefab with an avatar, the random script and its colour tables, plus a spawn point and a ground
 * box. The spawner's Init clones the prefab at the spawn point and drops it onto ground in
 * LayerToTest. The clone then has a race at once and, unless CallRandomiseManually is set, gets
 * its wardrobe, DNA and shared colours after a delay of game time. Tests move that delay on with
 * Engine.Step, fix Random's seed, and read the log captured from the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UMA;
using UMA.CharacterSystem;
using UnityEngine;
using Xunit;

// The engine stand-in's scene, game time and Random are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CharacterTests
{
    /// <summary>
    /// Layer 8 is the ground's default layer and the only bit set in the spawner's mask, 1 &lt;&lt;
    /// 8 = 256.
    /// </summary>
    const int GroundLayer = 8;
    readonly StringWriter log = new StringWriter();

    public CharacterTests()
    {
        Engine.Clear();
        // A fixed seed makes each test's random picks repeat from run to run.
        UnityEngine.Random.InitState(1);
        Console.SetOut(log);
    }

    static SharedColorTable Table(params float[] greys)
    {
        // Each grey g becomes the colour (g, g, g), so entries from different tables are easy to
        // tell apart in asserts.
        return new SharedColorTable { colors = greys.Select(grey => new OverlayColorData { color = new Color(grey, grey, grey) }).ToArray() };
    }

    static WardrobeRecipe Recipe(string slot, params string[] sharedColors)
    {
        // Every recipe fits both races, so a wardrobe pick never depends on the chosen sex; the
        // later strings are the shared colour names the asserts look up.
        return new WardrobeRecipe { wardrobeSlot = slot, compatibleRaces = new[] { "HumanMaleDCS", "HumanFemaleDCS" }, sharedColors = sharedColors };
    }

    // A scene as the project's scripts expect it: a character prefab wired as in the editor, a spawn
    // point at (1, 0, 2) and ground whose top is at groundTop.
    static DordevexSpawnUMACharacter Scene(DordevexRandomUMA.Sex sex, bool manual, float groundTop = -3, int groundLayer = GroundLayer)
    {
        GameObject ground = new GameObject { layer = groundLayer };
        // The box is 1 high and centred 0.5 below groundTop, so its top face lies exactly at
        // groundTop.
        ground.transform.position = new Vector3(0, groundTop - 0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);

        GameObject prefab = new GameObject();
        DynamicCharacterAvatar avatar = prefab.AddComponent<DynamicCharacterAvatar>();
        avatar.recipes = new List<WardrobeRecipe> { Recipe("Legs", "Trousers"), Recipe("Legs", "Skirt"), Recipe("Chest", "Shirt", "Trim") };
        DordevexRandomUMA random = prefab.AddComponent<DordevexRandomUMA>();
        random.startingSex = sex;
        random.CallRandomiseManually = manual;
        random.DoLog = true;
        random.SkinColors = Table(0.1f, 0.2f);
        random.HairColors = Table(0.3f, 0.4f);
        random.EyeColors = Table(0.5f);
        random.ClothingColors = Table(0.7f, 0.8f);
        avatar.CharacterUpdated += random.CharUpdated;

        DordevexSpawnUMACharacter spawner = new GameObject().AddComponent<DordevexSpawnUMACharacter>();
        spawner.CharacterGameObject = prefab;
        spawner.SpawnPos = new GameObject().transform;
        spawner.SpawnPos.position = new Vector3(1, 0, 2);
        // (0, 0.6, 0, 0.8) is a unit quaternion turning about Y, since 0.36 + 0.64 = 1.
        spawner.SpawnPos.rotation = new Quaternion(0, 0.6f, 0, 0.8f);
        spawner.LayerToTest = 1 << GroundLayer;
        // The offset is added to the hit height: ground at −3 puts the character at −2.75.
        spawner.offset = 0.25f;
        return spawner;
    }

    [Fact]
    public void InitClonesThePrefabAtTheSpawnPoint()
    {
        DordevexSpawnUMACharacter spawner = Scene(DordevexRandomUMA.Sex.Male, true);
        // With PositionOnTerrain off, the clone keeps the spawn point's position exactly.
        spawner.PositionOnTerrain = false;

        GameObject character = spawner.Init();

        Assert.NotSame(spawner.CharacterGameObject, character);
        Assert.NotNull(character.GetComponent<DordevexRandomUMA>());
        Assert.Equal(spawner.SpawnPos.position, character.transform.position);
        Assert.Equal(spawner.SpawnPos.rotation, character.transform.rotation);
    }

    [Fact]
    public void InitWithoutPrefabOrSpawnPointReturnsNull()
    {
        DordevexSpawnUMACharacter spawner = Scene(DordevexRandomUMA.Sex.Male, true);
        Transform spawnPos = spawner.SpawnPos;
        // Either missing reference on its own makes Init return null.
        spawner.SpawnPos = null;
        Assert.Null(spawner.Init());

        spawner.SpawnPos = spawnPos;
        spawner.CharacterGameObject = null;
        Assert.Null(spawner.Init());
    }

    [Theory]
    [InlineData(-3f, GroundLayer, 0.25f, -2.75f)] // hit plus offset
    [InlineData(-3f, GroundLayer, 0f, -3f)] // hit with no offset
    [InlineData(1.5f, GroundLayer, 0f, 1.5f)] // ground up to 2 above the spawn point
    [InlineData(-99f, GroundLayer, 0.25f, 0f)] // beyond the ray: stays at SpawnPos
    [InlineData(-3f, 3, 0.25f, 0f)] // ground on another layer: stays at SpawnPos
    public void InitDropsTheCharacterOntoGroundInLayerToTest(float groundTop, int groundLayer, float offset, float y)
    {
        DordevexSpawnUMACharacter spawner = Scene(DordevexRandomUMA.Sex.Male, true, groundTop, groundLayer);
        spawner.offset = offset;

        Vector3 position = spawner.Init().transform.position;

        // Only y changes, and x and z stay at 1 and 2. Ground topped at 1.5 is still found, so the
        // ray starts above the spawn point; ground at −99 lies beyond its reach.
        Assert.Equal(y, position.y, 4);
        Assert.Equal(1f, position.x);
        Assert.Equal(2f, position.z);
    }

    [Fact]
    public void AwakeGivesTheRaceAndDelayTimeLaterARandomAvatar()
    {
        // Female and not manual, so the clone gets its race on its own and later randomises
        // without a call.
        DordevexSpawnUMACharacter spawner = Scene(DordevexRandomUMA.Sex.Female, false);
        GameObject character = spawner.Init();
        DynamicCharacterAvatar avatar = character.GetComponent<DynamicCharacterAvatar>();
        DordevexRandomUMA random = character.GetComponent<DordevexRandomUMA>();

        Assert.Equal("HumanFemaleDCS", avatar.RaceName);
        Assert.True(random.IsFemale);
        // The prefab's own avatar never got a race; only the clone was set up.
        Assert.Null(spawner.CharacterGameObject.GetComponent<DynamicCharacterAvatar>().RaceName);
        // After 0.6 s of game time the delayed randomise has not run; by 1.2 s it has.
        Engine.Step(0.6f);
        Assert.Empty(avatar.Wardrobe);

        Engine.Step(0.6f);

        Assert.Contains("Legs", avatar.Wardrobe.Keys);
        Dictionary<string, DnaSetter> dna = avatar.GetDNA();
        Assert.InRange(dna["height"].Value, random.MinHeight, random.MaxHeight);
        Assert.InRange(dna["noseSize"].Value, random.FaceMinAdjust, random.FaceMaxAdjust);
        Assert.InRange(dna["breastCleavage"].Value, 0.45f, 0.55f);
        OverlayColorData[] colors = avatar.CurrentSharedColors;
        Assert.Contains(colors.Single(c => c.name == "Hair").color, random.HairColors.colors.Select(c => c.color));
        Assert.Contains(colors.Single(c => c.name == "Skin").color, random.SkinColors.colors.Select(c => c.color));
        // Every shared colour other than skin, hair and eyes is a clothing colour and must come
        // from ClothingColors.
        Assert.All(colors.Where(c => c.name != "Skin" && c.name != "Hair" && c.name != "Eyes"),
            c => Assert.Contains(c.color, random.ClothingColors.colors.Select(clothing => clothing.color)));
    }

    [Fact]
    public void ManualRandomiseWaitsForTheCaller()
    {
        GameObject character = Scene(DordevexRandomUMA.Sex.Male, true).Init();
        DynamicCharacterAvatar avatar = character.GetComponent<DynamicCharacterAvatar>();
        DordevexRandomUMA random = character.GetComponent<DordevexRandomUMA>();
        Assert.Null(avatar.RaceName);

        // Init sets the race, but with CallRandomiseManually even 5 s of steps leave the wardrobe
        // empty until RandomiseAvatar fills it at once.
        random.Init();
        Engine.Step(5);

        Assert.Equal("HumanMaleDCS", avatar.RaceName);
        Assert.False(random.IsFemale);
        Assert.Empty(avatar.Wardrobe);
        random.RandomiseAvatar();
        Assert.Contains("Legs", avatar.Wardrobe.Keys);
    }

    [Fact]
    public void RandomPicksKeepTheirRules()
    {
        GameObject character = Scene(DordevexRandomUMA.Sex.Random, true).Init();
        DynamicCharacterAvatar avatar = character.GetComponent<DynamicCharacterAvatar>();
        DordevexRandomUMA random = character.GetComponent<DordevexRandomUMA>();
        var races = new HashSet<string>();
        var clothing = new HashSet<Color>();

        // Forty seeds with Sex.Random must yield both races and, across Trousers and Shirt, both
        // clothing colours.
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            random.Init();
            random.RandomiseAvatar();

            races.Add(avatar.RaceName);
            Assert.Equal(avatar.RaceName == "HumanFemaleDCS", random.IsFemale);
            Assert.Contains("Legs", avatar.Wardrobe.Keys);
            Dictionary<string, DnaSetter> dna = avatar.GetDNA();
            Assert.InRange(dna["waist"].Value, 0.4f, 1f);
            if (random.IsFemale)
                Assert.InRange(dna["breastSize"].Value, 0f, 0.5f);
            else
                Assert.Equal(dna["belly"].Value, dna["breastSize"].Value);
            clothing.UnionWith(avatar.CurrentSharedColors.Where(c => c.name == "Trousers" || c.name == "Shirt").Select(c => c.color));
        }

        Assert.Equal(2, races.Count);
        Assert.Equal(random.ClothingColors.colors.Select(c => c.color).ToHashSet(), clothing);
    }

    [Fact]
    public void TheClonesRebuildNoticeReachesCharUpdated()
    {
        DordevexSpawnUMACharacter spawner = Scene(DordevexRandomUMA.Sex.Male, true);
        DordevexRandomUMA random = spawner.Init().GetComponent<DordevexRandomUMA>();
        // The prefab's logging is turned off, so a "Character Updated" line can only come from the
        // clone's component.
        spawner.CharacterGameObject.GetComponent<DordevexRandomUMA>().DoLog = false;

        random.Init();
        random.RandomiseAvatar();
        // A short step lets the update notice arrive before the log is checked.
        Engine.Step(0.1f);
        Assert.Contains("Character Updated", log.ToString());

        // The log is emptied so the second check sees only what the run with DoLog off writes.
        log.GetStringBuilder().Clear();
        random.DoLog = false;
        random.RandomiseAvatar();
        Engine.Step(0.1f);
        Assert.DoesNotContain("Character Updated", log.ToString());
    }
}
