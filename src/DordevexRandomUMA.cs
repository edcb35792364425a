using UnityEngine;

using UMA;
using UMA.CharacterSystem;

/// <summary>
/// Gives the avatar on this GameObject a race, then after DelayTime a random wardrobe, body and
/// face DNA and colours. With CallRandomiseManually set, the caller must call Init and then
/// RandomiseAvatar itself.
/// </summary>
public class DordevexRandomUMA : MonoBehaviour
{
    public bool DoLog;
    public bool CallRandomiseManually = false;

    public enum Sex { Male, Female, Random };
    public Sex startingSex = Sex.Random;

    DynamicCharacterAvatar Avatar;
    public SharedColorTable SkinColors;
    public SharedColorTable HairColors;
    public SharedColorTable EyeColors;

    public SharedColorTable ClothingColors;

    private OverlayColorData[] SharedColours;

    public float DelayTime = 1.0f;

    public float MinAdjust = 0.2f;
    public float MaxAdjust = 0.8f;

    public float FaceMinAdjust = 0.2f;
    public float FaceMaxAdjust = 0.8f;

    public float MinHeight = 0.5f;
    public float MaxHeight = 0.7f;

    private int rndSex;
    public bool IsFemale = false;

    void Awake()
    {
        // Init and the randomising steps all use this, so a DynamicCharacterAvatar must be on the
        // same GameObject.
        Avatar = GetComponent<DynamicCharacterAvatar>();

        //Only initialize if CallRandomiseManually is false
        if (!CallRandomiseManually)
        {
            Init();
        }
    }
    
    public void Init()
    {
        //Set sex
        if (startingSex == Sex.Random)
        {
            // The integer overload excludes its maximum, so this is 0 or 1.
            rndSex = Random.Range(0, 2); //0 = male, 1 = female
        }
        else if (startingSex == Sex.Male)
        {
            rndSex = 0; //0 = male, 1 = female
        }
        else if (startingSex == Sex.Female)
        {
            rndSex = 1;
        }

        //Change race on Avatar
        if (rndSex == 1)
        {
            IsFemale = true;
            Avatar.ChangeRace("HumanFemaleDCS", DynamicCharacterAvatar.ChangeRaceOptions.useDefaults);
        }
        else
        {
            IsFemale = false;
            Avatar.ChangeRace("HumanMaleDCS", DynamicCharacterAvatar.ChangeRaceOptions.useDefaults);
        }

        //Only delay with vp_timer if CallRandomiseManually is false
        if (!CallRandomiseManually)
        {
            // RandomiseAvatar runs DelayTime seconds later, not in this frame.
            vp_Timer.In(DelayTime, RandomiseAvatar);
        }
    }

    public void RandomiseAvatar()
    {
        if(DoLog)
            Debug.Log("Begin Randomising Avatar");
        
        //
        //CLOTHING
        //

        //Clothes and Wardrobe
        var recipes = Avatar.AvailableRecipes;
        // Slots with no recipes are skipped and keep whatever they already hold.
        foreach (string key in recipes.Keys) //recipes.Keys ~= "WardrobeSlots"
        {
            int count = recipes[key].Count;

            if (count > 0)
            {
                int i = -1; //-1 as "None" 

                //Select a randomly generated index valid to the current wardrobe slot options [key]
                if (key == "Legs")
                {
                    i = 0; //Reduce frequency of wearing skirts.
                }

                // The integer maximum is exclusive, so there are count + 1 outcomes. For example,
                // with count 3 the result is -1..2, giving a 1 in 4 chance of an empty slot. Legs
                // start at 0 and are never cleared.
                int r = Random.Range(i, count); //Range edit to decrease None option on wardrobe slot equipment.

                //Set the current wardrobe slot [key] to i (random)
                if (r == -1)
                {
                    Avatar.ClearSlot(key);
                }
                else
                {
                    Avatar.SetSlot(recipes[key][r]);

                    int rndColour = Random.Range(0, ClothingColors.colors.Length - 1);
                }
            }
        }

        //
        // LOOK / MODEL
        //

        //Random DNA
        var dna = Avatar.GetDNA();

        //Break apart body into weight groups and muscle groups to add some sort of consistency

        //50% chance of being either fat or muscular
        int rndDnaOption = Random.Range(0, 2);
        // Only one group is set; the other group keeps its current DNA values.
        if (rndDnaOption == 0)
        {
            //Randomise!
            float rndDnaValueLower = Random.Range(0.0f, 1.0f);
            dna["belly"].Set(rndDnaValueLower);
            // Light builds still get at least 0.4 waist, e.g. 0.2 gives 0.4.
            dna["waist"].Set(Mathf.Clamp(rndDnaValueLower, 0.4f, 1.0f));
            dna["upperWeight"].Set(rndDnaValueLower);
            dna["lowerWeight"].Set(rndDnaValueLower);
            if (!IsFemale) //exclude females from breast adjustment
            {
                dna["breastSize"].Set(rndDnaValueLower);
            }
        }
        else
        {
            //Muscle modifiers

            //Randomise!
            float rndDnaValueLower = Random.Range(0.0f, 0.8f);
            dna["upperMuscle"].Set(rndDnaValueLower);
            dna["lowerMuscle"].Set(rndDnaValueLower);
            dna["armWidth"].Set(rndDnaValueLower); //combined arm value
        }

        //female specific manipulation
        if(IsFemale)
        {
            // This replaces any breast value, so females never take theirs from the weight group.
            dna["breastSize"].Set(Random.Range(0.0f, 0.5f)); //make more uniform
            dna["breastCleavage"].Set(Random.Range(0.45f, 0.55f));
        }

        //FACE
        dna["earsSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["earsPosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["earsRotation"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["noseSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["noseCurve"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["noseWidth"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["noseInclination"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["nosePosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["nosePronounced"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["noseFlatten"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["chinSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["chinPronounced"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["chinPosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["mandibleSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["jawsSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["jawsPosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["cheekSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["cheekPosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["lowCheekPronounced"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["lowCheekPosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["foreheadSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["foreheadPosition"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["lipsSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["mouthSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["eyeRotation"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["eyeSize"].Set(Random.Range(FaceMinAdjust, FaceMaxAdjust));
        dna["height"].Set(Random.Range(MinHeight, MaxHeight));

        //Random colour variables for various character parts.
        int rndHairColor = Random.Range(0, HairColors.colors.Length);
        int rndSkinColour = Random.Range(0, SkinColors.colors.Length);
        int rndEyeColour = Random.Range(0, EyeColors.colors.Length);

        //Finalize changes to character appearance
        Avatar.SetColor("Hair", HairColors.colors[rndHairColor]);
        Avatar.SetColor("Skin", SkinColors.colors[rndSkinColour]);
        Avatar.SetColor("Eyes", EyeColors.colors[rndEyeColour]);

        // The wardrobe, DNA and colours above take effect here.
        Avatar.BuildCharacter();

        //True #1 - forceFullAvatarUpdate
        //True #2 - forceFullUpdate
        //True #3 - forceAnimatorAndSkinnedMeshUpdate
        Avatar.ForceUpdate(true, true, true);

        // This runs after the rebuild so it reads the shared colours of the wardrobe chosen above.
        RandomiseColours();
    }

    private void RandomiseColours()
    {
        SharedColours = Avatar.CurrentSharedColors;
        for (int i = 0; i < SharedColours.Length; i++)
        {
            string name = SharedColours[i].name;
            
            //Do not need skin colour assignment to any other clothing parts - might look strange.
            Debug.Log("Found new colour: " + name);

            // A fresh index is drawn for every shared colour, so clothing parts can differ.
            int rndClothingColourIndex = Random.Range(0, ClothingColors.colors.Length);

            // Skin, hair and eyes keep the values chosen in RandomiseAvatar.
            if (name != "Skin" && name != "Hair" && name != "Eyes")
            {
                //This sets new clothing currently selected and their corresponding clothing colour(s)
                Avatar.SetColor(name, ClothingColors.colors[rndClothingColourIndex]);
            }
        }

        // Only forceFullUpdate is requested here.
        Avatar.ForceUpdate(false, true, false);
    }

    public void CharUpdated()
    {
        if (DoLog)
            Debug.Log("Character Updated");
    }
}
