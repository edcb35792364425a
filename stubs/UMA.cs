// Stand-in for UMA (namespaces UMA and UMA.CharacterSystem), which can't be had here: an avatar's
// race, wardrobe, DNA and shared colours kept as plain state, with the two stock races this project
// names. It builds no meshes and renders nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UMA
{
    public class OverlayColorData
    {
        public string name;
        public Color color;
    }

    public class SharedColorTable
    {
        public OverlayColorData[] colors;
    }
}

namespace UMA.CharacterSystem
{
    /// <summary>
    /// A wardrobe recipe: an asset the scene supplies.
    /// </summary>
    public class WardrobeRecipe
    {
        public string name;
        public string wardrobeSlot;
        public string[] compatibleRaces;
        public string[] sharedColors;
    }

    public class DnaSetter
    {
        private readonly Dictionary<string, float> values;
        private readonly string name;

        internal DnaSetter(Dictionary<string, float> values, string name)
        {
            this.values = values;
            this.name = name;
        }

        public float Value { get { return values[name]; } }

        public void Set(float value)
        {
            values[name] = value;
        }
    }

    public class DynamicCharacterAvatar : MonoBehaviour
    {
        public enum ChangeRaceOptions { useDefaults }

        private static readonly string[] HumanDna =
        {
            "height", "belly", "waist", "upperWeight", "lowerWeight", "breastSize", "upperMuscle",
            "lowerMuscle", "armWidth", "earsSize", "earsPosition", "earsRotation", "noseSize", "noseCurve",
            "noseWidth", "noseInclination", "nosePosition", "nosePronounced", "noseFlatten", "chinSize",
            "chinPronounced", "chinPosition", "mandibleSize", "jawsSize", "jawsPosition", "cheekSize",
            "cheekPosition", "lowCheekPronounced", "lowCheekPosition", "foreheadSize", "foreheadPosition",
            "lipsSize", "mouthSize", "eyeRotation", "eyeSize"
        };

        // The stock races, each with its DNA names; all share the colours Skin, Hair and Eyes.
        private static readonly Dictionary<string, string[]> Races = new Dictionary<string, string[]>
        {
            { "HumanMaleDCS", HumanDna },
            { "HumanFemaleDCS", new List<string>(HumanDna) { "breastCleavage" }.ToArray() }
        };
        private static readonly string[] RaceColors = { "Skin", "Hair", "Eyes" };

        /// <summary>
        /// The wardrobe recipes the scene supplies.
        /// </summary>
        public List<WardrobeRecipe> recipes = new List<WardrobeRecipe>();

        /// <summary>
        /// Raised on the frame after BuildCharacter or ForceUpdate, when the character is rebuilt.
        /// </summary>
        public Action CharacterUpdated;

        public string RaceName { get; private set; }
        public Dictionary<string, WardrobeRecipe> Wardrobe { get; } = new Dictionary<string, WardrobeRecipe>();
        private readonly Dictionary<string, float> dna = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private bool dirty;

        /// <summary>
        /// Takes the race's default DNA (0.5 each) and an empty wardrobe with no colours set.
        /// </summary>
        public void ChangeRace(string racename, ChangeRaceOptions options)
        {
            string[] dnaNames = Races[racename];
            RaceName = racename;
            Wardrobe.Clear();
            colors.Clear();
            dna.Clear();
            foreach (string name in dnaNames)
                dna[name] = 0.5f;
        }

        /// <summary>
        /// Wardrobe slot -> the scene's recipes for it that fit the current race.
        /// </summary>
        public Dictionary<string, List<WardrobeRecipe>> AvailableRecipes
        {
            get
            {
                var available = new Dictionary<string, List<WardrobeRecipe>>();
                foreach (WardrobeRecipe recipe in recipes)
                {
                    if (Array.IndexOf(recipe.compatibleRaces, RaceName) < 0)
                        continue;
                    if (!available.ContainsKey(recipe.wardrobeSlot))
                        available[recipe.wardrobeSlot] = new List<WardrobeRecipe>();
                    available[recipe.wardrobeSlot].Add(recipe);
                }
                return available;
            }
        }

        public void SetSlot(WardrobeRecipe recipe)
        {
            Wardrobe[recipe.wardrobeSlot] = recipe;
        }

        public void ClearSlot(string slot)
        {
            Wardrobe.Remove(slot);
        }

        public Dictionary<string, DnaSetter> GetDNA()
        {
            var setters = new Dictionary<string, DnaSetter>();
            foreach (string name in dna.Keys)
                setters[name] = new DnaSetter(dna, name);
            return setters;
        }

        public void SetColor(string sharedColorName, OverlayColorData color)
        {
            colors[sharedColorName] = color.color;
        }

        /// <summary>
        /// The race's shared colours and those of the worn recipes, each with its current value.
        /// </summary>
        public OverlayColorData[] CurrentSharedColors
        {
            get
            {
                var names = new List<string>(RaceColors);
                foreach (WardrobeRecipe recipe in Wardrobe.Values)
                {
                    foreach (string name in recipe.sharedColors)
                    {
                        if (!names.Contains(name))
                            names.Add(name);
                    }
                }
                return names.ConvertAll(name => new OverlayColorData { name = name, color = colors.GetValueOrDefault(name) }).ToArray();
            }
        }

        public void BuildCharacter()
        {
            dirty = true;
        }

        /// <summary>
        /// Any update is a rebuild here, since nothing is rendered.
        /// </summary>
        public void ForceUpdate(bool forceFullAvatarUpdate, bool forceFullUpdate, bool forceAnimatorAndSkinnedMeshUpdate)
        {
            dirty = true;
        }

        void Update()
        {
            if (dirty && CharacterUpdated != null)
                CharacterUpdated();
            dirty = false;
        }
    }
}
