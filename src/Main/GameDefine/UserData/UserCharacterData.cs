/*
 * Builds and manages the player's roster of unit characters. The constructor creates a fixed
 * catalogue of UserCharacterInfo entries, plus a separate prologue roster while the prologue is
 * unfinished. Each entry gets a job-based five-skill set from SetSkill and job-and-priceGrade stat
 * grades from SetDefaultStat. GetCharacterList asks the owning UserData on every call which of the
 * two lists the query methods and ResetPosition should use. SetData merges saved JSON into
 * characterList by unitID, and ToJson writes it back. Both compare levels with doubled shadow
 * values and can send a SetBlock call through WWWManager, whose reply reaches the empty OnResult.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements iWWWResult so this object can be passed to WWWManager.CallServerAPI as the receiver
/// of its SetBlock calls.
/// </summary>
public class UserCharacterData : iWWWResult
{
    /// <summary>
    /// Owner given to the second constructor and handed on to every UserCharacterInfo built here;
    /// GetCharacterList reads its prologue flag on each call. The parameterless constructor leaves
    /// it null, so GetCharacterList and every method built on it needs an instance made by the
    /// other constructor.
    /// </summary>
    private UserData userData;

    /// <summary>
    /// Full catalogue used once the prologue is finished. The constructor always fills it and sorts
    /// it by priceGrade, and it is the only list that GetHero, ToJson and SetData touch; nothing in
    /// this class adds or removes entries afterward, saves only change existing ones.
    /// </summary>
    public List<UserCharacterInfo> characterList = new List<UserCharacterInfo>();
    /// <summary>
    /// Roster filled only when the constructor runs before the prologue is finished. Its entries
    /// are separate UserCharacterInfo objects even for units that also appear in characterList, so
    /// a change to one copy never shows in the other.
    /// </summary>
    public List<UserCharacterInfo> prologueCharacterList = new List<UserCharacterInfo>();

    /// <summary>
    /// Static, so every instance shares one array. Only indices 0, 1, 2, 3, 6, 7, 8 and 11 are ever
    /// written, by the second constructor; the rest keep the float default of 0. SetDefaultStat
    /// passes this array to each character, so calling it before that constructor has run passes
    /// all zeros.
    /// </summary>
    public static float[] baseStat = new float[14];
    /// <summary>
    /// Leaves userData null and both lists empty, and writes nothing into baseStat.
    /// </summary>
    public UserCharacterData()
    {

    }

    /// <summary>
    /// Builds everything in a fixed order. baseStat comes first, because every SetDefaultStat call
    /// below hands it on. The prologue roster follows, but only while the prologue is unfinished,
    /// and then the full catalogue, sorted by priceGrade at the end. Each entry goes through the
    /// same steps: set unitID, purchase flag, priceGrade and position, then SetSkill, then
    /// SetDefaultStat. SetDefaultStat's inner switch reads priceGrade, so priceGrade must be set
    /// before it runs.
    /// </summary>
    public UserCharacterData(UserData userData)
    {
        this.userData = userData;

        // Rewritten on every construction with the same numbers, so several instances leave the
        // shared array in the same state: index 0 becomes 15, index 1 becomes 50, and indices 2
        // and 3 become 10.
        baseStat[0] = 15;
        baseStat[1] = 50;
        baseStat[2] = 10;
        baseStat[3] = 10;
        baseStat[7] = 0;
        baseStat[8] = 0;
        baseStat[11] = 0;

        baseStat[6] = 0;

        UserCharacterInfo newCharacter;

        // The flag is read once here. If it is already true, prologueCharacterList stays empty for
        // the life of this object. If it becomes true later, GetCharacterList switches to
        // characterList and the prologue roster is simply no longer returned.
        if (userData.IsFinishedShowPrologue() == false)
        {
            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Sentry;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 5;
            newCharacter.allPosition = Sysanex.eUnitPosition.A;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            // No priceGrade is assigned to this GrandKnight, so SetDefaultStat works from whatever
            // value a new UserCharacterInfo starts with rather than one chosen in this block.
            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.GrandKnight;
            newCharacter.purchased = true;
            newCharacter.allPosition = Sysanex.eUnitPosition.B;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Vanquisher;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 4;
            newCharacter.allPosition = Sysanex.eUnitPosition.C;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            // The grade 5 and reinforceLevel 10000 set here are overwritten by the loop further
            // down. That loop forces the same priceGrade, grade and a much larger reinforceLevel
            // on every prologue unit.
            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Xslayer;
            newCharacter.purchased = true;
            newCharacter.priceGrade = 5;
            newCharacter.grade = 5;
            newCharacter.allPosition = Sysanex.eUnitPosition.D;
            newCharacter.reinforceLevel = 10000;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Darkwizard;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 4;
            newCharacter.allPosition = Sysanex.eUnitPosition.E;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);



            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Shaman;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 4;
            newCharacter.allPosition = Sysanex.eUnitPosition.F;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Wisp;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 2;
            newCharacter.allPosition = Sysanex.eUnitPosition.G;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Icefairy;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 5;
            newCharacter.allPosition = Sysanex.eUnitPosition.H;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            newCharacter = new UserCharacterInfo(userData);
            newCharacter.unitID = Sysanex.eUnitID.Mysticdeadshot;
            newCharacter.purchased = false;
            newCharacter.priceGrade = 5;
            newCharacter.allPosition = Sysanex.eUnitPosition.I;
            this.SetSkill(newCharacter);
            SetDefaultStat(newCharacter);
            prologueCharacterList.Add(newCharacter);

            // Runs after every prologue unit has already been through SetDefaultStat, so the
            // forced priceGrade of 5 never reaches their stat grades. Vanquisher, for example,
            // keeps the grades chosen for priceGrade 4 while its priceGrade now reads 5. The loop
            // also overwrites grade, reinforceLevel and level for all nine units.
            for (int i = 0; i < prologueCharacterList.Count; i++)
            {
                UserCharacterInfo character = prologueCharacterList[i];
                character.priceGrade = 5;
                character.grade = 5;
                character.reinforceLevel = 8900000;
                character.level = 8900000;
                // GetAllSkillList is called again on each pass. Every skill it returns gets level
                // 205, but prevSkillLevel is left alone. ToJson, which compares the two, walks
                // only characterList, so these prologue skills are never checked there.
                for (int j = 0; j < character.GetAllSkillList().Count; j++)
                {
                    Sysanex.SkillDataClass skillData = character.GetAllSkillList()[j];
                    skillData.level = 205;
                }
            }
        }

        // The catalogue is built whatever the prologue state, so during the prologue both lists
        // exist side by side.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.GrandKnight;
        newCharacter.purchased = true;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.B;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);




        // GrandKnight, Necromancer, Windlasher and Marksman are the only catalogue units created
        // as purchased and the only ones given a slot (B, D, E, F). SetData falls back to exactly
        // these four slots when no saved character has an All position.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Necromancer;
        newCharacter.purchased = true;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.D;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Windlasher;
        newCharacter.purchased = true;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.E;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Marksman;
        newCharacter.purchased = true;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.F;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        // From here on every catalogue unit starts unpurchased with no All slot, so
        // GetAllocatedCharacterList(All) skips it until a position is assigned.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Master;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Whitemage;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Druid;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Lord;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Champion;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        // Catalogue priceGrade values range from 1 to 5. Besides choosing the SetDefaultStat
        // branch, they set the list order, because characterList is sorted by this value once
        // construction ends.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Bowrider;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Hknight;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);


        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Spearmanx;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Archmagef;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.NightBlade;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Enchantress;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Redmage;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.OrcAssassin;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        // All nine prologue units, Shaman included, also appear in the catalogue as new objects
        // with their own settings. This Shaman gets priceGrade 1, while its prologue copy was
        // built with 4 and then forced to 5.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Shaman;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Whitecleric;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Masterofdarkness;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);


        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Ranger;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Elfranger;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Horseman;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Fencer;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Masterbowman;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Heavycamelrider;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Scribe;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Seeress;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Hunteress;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Greatmagef;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Sentry;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Shyde;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Blackknight;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Goldenwarrior;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Fanatic;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Fireslicer1;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        // This Xslayer starts unpurchased with no slot, and no grade or reinforceLevel is set
        // here, unlike its prologue copy.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Xslayer;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Slicer;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Mountedbowman;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Strongbowbow;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Darkwizard;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Prophetess;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Enlightenedarchmage;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Msorcerer;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Tempestmage;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 1;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Menchantress;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Xadept;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Celestial;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Rogueknightfemale;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Blizzard;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Acolyte;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Cotinga;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Assassinbow;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Icefairy;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Woodlandenchanter;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Efraim;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Adeptn;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Elvengs;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Archnecromancer;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Elvishbladedancer;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Mysticdeadshot;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Zealot;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 2;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        // This Vanquisher gets priceGrade 3, so its stat grades come from the priceGrade 3 branch
        // of SetDefaultStat, while the prologue copy was graded with 4.
        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Vanquisher;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Wisp;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 3;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Humanqueen;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 4;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Grandknightx;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Melime;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);


        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Sylpharcher;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Chaosrider;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Gryphonbow;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Elynia;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Highelvesfaerie;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        newCharacter = new UserCharacterInfo(userData);
        newCharacter.unitID = Sysanex.eUnitID.Commanderx;
        newCharacter.purchased = false;
        newCharacter.priceGrade = 5;
        newCharacter.allPosition = Sysanex.eUnitPosition.None;
        this.SetSkill(newCharacter);
        SetDefaultStat(newCharacter);
        characterList.Add(newCharacter);

        // List.Sort is not stable, so units that share a priceGrade can end up in any order among
        // themselves rather than the order written above. GetAllCharacterList and
        // GetUnPurchasedCharacterList return unpurchased units in this resulting order.
        characterList.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
            {
                return a.priceGrade.CompareTo(b.priceGrade);
            }
        );
    }

    /// <summary>
    /// Gives the character the five skills of its job, as returned by Util.GetUnitJob. It then
    /// copies the first four into skillDataList1 and the first three into skillDataList2. Each
    /// unit's job must match one of the nine cases: with no match the list stays empty and
    /// GetRange(0, 4) throws ArgumentException. skillDataList must start empty, since a second call
    /// would append five more skills with slots starting at 5.
    /// </summary>
    private void SetSkill(UserCharacterInfo character)
    {
        switch (Util.GetUnitJob(character.unitID))
        {
            case Sysanex.eUnitJob.Assassin:
                // The third argument is the skill's slot, read from Count before each Add, so the
                // five skills get slots 0, 1, 2, 3 and 4 in the order written.
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.LastHit, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.HPSteel, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Slaughter, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Smoke, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.PoisonCloud, character.skillDataList.Count));
                break;

            // WarriorDelaer shares Blow and EarthQuake with other jobs but has SunderArmor and
            // Extermination in slots 1 and 2. SetData renames saved HeroSmash and GroundRockHit to
            // these two for this job.
            case Sysanex.eUnitJob.WarriorDelaer:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Blow, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.SunderArmor, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Extermination, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.RageOfBlood, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.EarthQuake, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.WarriorTanker:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Blow, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.ShieldHit, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Gigantic, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.ThundClap, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.SpikyAura, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.Knight:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Blow, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.HeroSmash, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.GroundRockHit, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.FireHorse, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.EarthQuake, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.Range:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.MagicArrow, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.MultiShot, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.AttackSpeedBuff, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.RapidShot, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.ArrowRain, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.Mage:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.IceExplosion, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.ElectricExplosion, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.BigFireBall, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.LightningBolt, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Meteo, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.DarkMage:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.DarknessArrow, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Blind, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.DeathExplosion, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.BlackHole, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.SkullMissile, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.Healer:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.MinorHeal, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.HolyDefense, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.LightExplosion, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Blessing, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.GodShield, character.skillDataList.Count));
                break;

            case Sysanex.eUnitJob.Buffer:
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Sleep, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.Clean, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.WaterHorse, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.BloodLust, character.skillDataList.Count));
                character.skillDataList.Add(new SkillData(character, Sysanex.eSkillID.DotHeal, character.skillDataList.Count));
                break;
        }

        // GetRange copies references, not SkillData objects, so skillDataList1 and skillDataList2
        // share entries with skillDataList, and SetData's level updates show through all three.
        // For a Knight, skillDataList1 gets Blow, HeroSmash, GroundRockHit and FireHorse, and
        // skillDataList2 gets the first three.
        character.skillDataList1.AddRange(character.skillDataList.GetRange(0, 4));
        character.skillDataList2.AddRange(character.skillDataList.GetRange(0, 3));
    }

    /// <summary>
    /// Fills character.baseStatGrade in two passes. The first writes a base row chosen by job. The
    /// second, only for priceGrade 2 to 5, rewrites some or all of the same indices; priceGrade 1,
    /// or any other value, keeps the base row. The indices touched are 0, 1, 2, 3, 6, 7, 8 and 11,
    /// the same ones baseStat fills, and a job with no case leaves baseStatGrade untouched. Call it
    /// only after priceGrade is set and baseStat is filled.
    /// </summary>
    public static void SetDefaultStat(UserCharacterInfo character)
    {
        switch (Util.GetUnitJob(character.unitID))
        {
            case Sysanex.eUnitJob.Assassin:
                // Assassin base row. Index 6 is set only here and none of its priceGrade overrides
                // change it, so it stays 5 at every grade; the WarriorDelaer and Knight cases
                // treat index 6 the same way.
                character.baseStatGrade[0] = 4;
                character.baseStatGrade[1] = 2;
                character.baseStatGrade[2] = 1;
                character.baseStatGrade[3] = 1;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 1;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 5;

                // Replaces values for priceGrade 2 to 5. Assassin at priceGrade 4, for example,
                // ends with indices 0 to 3 at 5, 4, 4, 3, indices 7, 8, 11 at 3, 3, 2, and index 6
                // still at 5 from the base row.
                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 2;
                        character.baseStatGrade[3] = 2;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[11] = 2;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 5;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 4;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[11] = 2;
                        break;
                }
                break;

            case Sysanex.eUnitJob.WarriorDelaer:
                character.baseStatGrade[0] = 3;
                character.baseStatGrade[1] = 3;
                character.baseStatGrade[2] = 3;
                character.baseStatGrade[3] = 2;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 1;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 5;

                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[0] = 3;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 3;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 5;
                        character.baseStatGrade[2] = 5;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 4;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[11] = 3;
                        break;
                }
                break;

            // WarriorTanker overrides rewrite only indices 0, 3, 6, 7 and 8, so indices 1, 2 and
            // 11 stay at 5 for every priceGrade.
            case Sysanex.eUnitJob.WarriorTanker:
                character.baseStatGrade[0] = 1;
                character.baseStatGrade[1] = 5;
                character.baseStatGrade[2] = 5;
                character.baseStatGrade[3] = 2;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 1;
                character.baseStatGrade[11] = 5;
                character.baseStatGrade[6] = 1;

                switch (character.priceGrade)
                {
                    // Worked example, WarriorTanker at priceGrade 2: the base row gives indices 0
                    // to 3 as 1, 5, 5, 2, indices 7, 8, 11 as 1, 1, 5, and index 6 as 1. This case
                    // raises index 0 to 2, index 3 to 3 and index 8 to 2, and rewrites indices 7
                    // and 6 with the same value 1.
                    case 2:
                        character.baseStatGrade[0] = 2;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[7] = 1;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[6] = 1;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 2;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 1;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 3;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 4;
                        character.baseStatGrade[6] = 3;
                        break;
                }
                break;

            case Sysanex.eUnitJob.Knight:
                character.baseStatGrade[0] = 3;
                character.baseStatGrade[1] = 3;
                character.baseStatGrade[2] = 4;
                character.baseStatGrade[3] = 1;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 1;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 5;

                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[0] = 3;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 2;
                        character.baseStatGrade[7] = 1;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[11] = 4;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[11] = 4;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 5;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 4;
                        character.baseStatGrade[11] = 5;
                        break;
                }
                break;

            // No Range override touches index 7, so it stays 5 at every priceGrade. Traced at
            // priceGrade 3, the final row is index 0 = 5, 1 = 3, 2 = 3, 3 = 2, 6 = 3, 7 = 5, 8 =
            // 2, 11 = 2.
            case Sysanex.eUnitJob.Range:
                character.baseStatGrade[0] = 4;
                character.baseStatGrade[1] = 2;
                character.baseStatGrade[2] = 1;
                character.baseStatGrade[3] = 1;
                character.baseStatGrade[7] = 5;
                character.baseStatGrade[8] = 1;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 1;

                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 2;
                        character.baseStatGrade[3] = 2;
                        character.baseStatGrade[8] = 1;
                        character.baseStatGrade[11] = 1;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 2;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 3;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[8] = 2;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 4;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 3;
                        character.baseStatGrade[8] = 3;
                        character.baseStatGrade[11] = 3;
                        character.baseStatGrade[6] = 5;
                        break;
                }
                break;

            // Mage overrides never touch indices 0 and 8, so both stay 5 at every priceGrade. The
            // others rise with grade; index 6, for example, goes 1, 2, 3, 3, 5 for priceGrade 1 to
            // 5.
            case Sysanex.eUnitJob.Mage:
                character.baseStatGrade[0] = 5;
                character.baseStatGrade[1] = 1;
                character.baseStatGrade[2] = 1;
                character.baseStatGrade[3] = 4;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 5;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 1;

                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[1] = 2;
                        character.baseStatGrade[2] = 2;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 1;
                        character.baseStatGrade[11] = 1;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[1] = 2;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 4;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 3;
                        break;

                    case 4:
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 3;
                        break;

                    case 5:
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 4;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 5;
                        break;
                }
                break;

            // DarkMage overrides never touch indices 3 and 8, so both stay 5 at every priceGrade.
            case Sysanex.eUnitJob.DarkMage:
                character.baseStatGrade[0] = 4;
                character.baseStatGrade[1] = 1;
                character.baseStatGrade[2] = 1;
                character.baseStatGrade[3] = 5;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 5;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 1;

                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[1] = 2;
                        character.baseStatGrade[2] = 2;
                        character.baseStatGrade[7] = 1;
                        character.baseStatGrade[11] = 1;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 2;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[11] = 1;
                        character.baseStatGrade[6] = 3;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 4;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[7] = 4;
                        character.baseStatGrade[11] = 4;
                        character.baseStatGrade[6] = 5;
                        break;
                }
                break;

            // Healer and Buffer fall through to one shared table, so both jobs get identical stat
            // grades at the same priceGrade even though SetSkill gives them different skills.
            // Index 8 is 5 in the base row and in every override.
            case Sysanex.eUnitJob.Healer:
            case Sysanex.eUnitJob.Buffer:
                character.baseStatGrade[0] = 3;
                character.baseStatGrade[1] = 2;
                character.baseStatGrade[2] = 2;
                character.baseStatGrade[3] = 4;
                character.baseStatGrade[7] = 1;
                character.baseStatGrade[8] = 5;
                character.baseStatGrade[11] = 1;
                character.baseStatGrade[6] = 1;

                switch (character.priceGrade)
                {
                    case 2:
                        character.baseStatGrade[0] = 3;
                        character.baseStatGrade[1] = 2;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 1;
                        character.baseStatGrade[8] = 5;
                        character.baseStatGrade[11] = 1;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 3:
                        character.baseStatGrade[0] = 4;
                        character.baseStatGrade[1] = 3;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 2;
                        character.baseStatGrade[8] = 5;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 2;
                        break;

                    case 4:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 3;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 5;
                        character.baseStatGrade[11] = 2;
                        character.baseStatGrade[6] = 3;
                        break;

                    case 5:
                        character.baseStatGrade[0] = 5;
                        character.baseStatGrade[1] = 4;
                        character.baseStatGrade[2] = 5;
                        character.baseStatGrade[3] = 5;
                        character.baseStatGrade[7] = 3;
                        character.baseStatGrade[8] = 5;
                        character.baseStatGrade[11] = 3;
                        character.baseStatGrade[6] = 3;
                        break;
                }
                break;
        }

        // Passes the shared static baseStat together with the grades just chosen. Because baseStat
        // is shared, any change to its contents affects every later call for every character.
        character.SetDefaultStat(baseStat);
    }

    /// <summary>
    /// Returns characters from the active roster that hold a slot in the given formation, sorted by
    /// GetPositionValue for that formation. For All, Stage and PvP, a character whose matching
    /// position is None is skipped. Any other formation value hits no case and no sort branch, so
    /// the whole roster comes back in list order. The list is new, but its entries are the roster's
    /// own objects.
    /// </summary>
    public List<UserCharacterInfo> GetAllocatedCharacterList(eFormationType formationType)
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        // GetCharacterList is evaluated again for both the bound and the element on every pass,
        // and each evaluation checks the prologue flag on userData.
        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            // Each case reads its own position field; continue jumps past the Add at the end of
            // the loop body.
            switch (formationType)
            {
                case eFormationType.All:
                    if (character.allPosition == Sysanex.eUnitPosition.None)
                        continue;
                    break;

                case eFormationType.Stage:
                    if (character.stagePosition == Sysanex.eUnitPosition.None)
                        continue;
                    break;

                case eFormationType.PvP:
                    if (character.pvpPosition == Sysanex.eUnitPosition.None)
                        continue;
                    break;
            }

            returnVal.Add(character);
        }

        // Both branches sort by GetPositionValue(formationType). List.Sort is unstable, so
        // characters with equal values can come out in either order.
        if (formationType == eFormationType.All || formationType == eFormationType.Stage)
        {

            returnVal.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
                {
                    return a.GetPositionValue(formationType).CompareTo(b.GetPositionValue(formationType));
                }
            );
        }
        else if (formationType == eFormationType.PvP)
        {

            returnVal.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
                {
                    return a.GetPositionValue(formationType).CompareTo(b.GetPositionValue(formationType));
                }
            );
        }

        return returnVal;
    }

    /// <summary>
    /// Purchased characters come first, sorted by their All-formation position value. Unpurchased
    /// ones follow in roster order, which for characterList is the priceGrade order left by the
    /// constructor.
    /// </summary>
    public List<UserCharacterInfo> GetAllCharacterList()
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.purchased == false)
                continue;

            returnVal.Add(character);
        }

        returnVal.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
            {
                return a.GetPositionValue(eFormationType.All).CompareTo(b.GetPositionValue(eFormationType.All));
            }
        );


        // The second pass appends the unpurchased entries only after the sort, so the sort never
        // mixes them in with the purchased ones.
        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.purchased == true)
                continue;

            returnVal.Add(character);
        }

        return returnVal;
    }

    /// <summary>
    /// Same two-part order as GetAllCharacterList, limited to characters whose GetJob() equals
    /// unitJob; a job that no character has gives an empty list.
    /// </summary>
    public List<UserCharacterInfo> GetAllCharacterList(Sysanex.eUnitJob unitJob)
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.GetJob() != unitJob)
                continue;

            if (character.purchased == false)
                continue;

            returnVal.Add(character);
        }

        returnVal.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
            {
                return a.GetPositionValue(eFormationType.All).CompareTo(b.GetPositionValue(eFormationType.All));
            }
        );

        
        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.GetJob() != unitJob)
                continue;

            if (character.purchased == true)
                continue;

            returnVal.Add(character);
        }
        return returnVal;
    }

    /// <summary>
    /// Purchased characters only. With sort true they are ordered by GetPositionValue(All); with
    /// sort false they keep roster order.
    /// </summary>
    public List<UserCharacterInfo> GetPurchasedCharacterList(bool sort = true)
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.purchased == false)
                continue;

            returnVal.Add(character);
        }

        if(sort == true)
        {
            returnVal.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
            {
                return a.GetPositionValue(eFormationType.All).CompareTo(b.GetPositionValue(eFormationType.All));
            }
        );
        }

        return returnVal;
    }
    /// <summary>
    /// Orders by GetPositionValue(All), and grade plays no part, so the result matches
    /// GetPurchasedCharacterList(true).
    /// </summary>
    public List<UserCharacterInfo> GetPurchasedCharacterListOrderByGrade()
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.purchased == false)
                continue;

            returnVal.Add(character);
        }

        returnVal.Sort(delegate (UserCharacterInfo a, UserCharacterInfo b)
            {
                return a.GetPositionValue(eFormationType.All).CompareTo(b.GetPositionValue(eFormationType.All));
            }
        );

        return returnVal;
    }

    /// <summary>
    /// Unpurchased characters in roster order, with no sort.
    /// </summary>
    public List<UserCharacterInfo> GetUnPurchasedCharacterList()
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.purchased == true)
                continue;

            returnVal.Add(character);
        }

        return returnVal;
    }

   

    /// <summary>
    /// Returns purchased characters that hold no slot in any of the listed formations. For each
    /// character the listed types are checked in turn, stopping at the first one where its position
    /// is set. A null or empty array excludes nothing, so every purchased character is returned.
    /// Example: with Stage and PvP listed, a character placed only in All is kept, and one placed
    /// in PvP is dropped.
    /// </summary>
    public List<UserCharacterInfo> GetExcludeCharacterList(eFormationType[] excludeFormationType)
    {
        List<UserCharacterInfo> returnVal = new List<UserCharacterInfo>();

        for (int i = 0; i < GetCharacterList().Count; i++)
        {
            UserCharacterInfo character = GetCharacterList()[i];

            if (character.purchased == false)
                continue;

            bool exclude = false;

            if (excludeFormationType != null)
            {
                for (int j = 0; j < excludeFormationType.Length; j++)
                {
                    switch (excludeFormationType[j])
                    {
                        case eFormationType.All:
                            if (character.allPosition != Sysanex.eUnitPosition.None)
                                exclude = true;
                            break;

                        case eFormationType.Stage:
                            if (character.stagePosition != Sysanex.eUnitPosition.None)
                                exclude = true;
                            break;

                        case eFormationType.PvP:
                            if (character.pvpPosition != Sysanex.eUnitPosition.None)
                                exclude = true;
                            break;
                    }

                    if (exclude == true)
                        break;
                }
            }

            if (exclude == false)
                returnVal.Add(character);
        }

        return returnVal;
    }

    /// <summary>
    /// Clears one formation's position on every character in the active roster and leaves the other
    /// two formations as they were. A formation value with no case changes nothing.
    /// </summary>
    public void ResetPosition(eFormationType formationType)
    {
        switch (formationType)
        {
            case eFormationType.All:
                for (int i = 0; i < GetCharacterList().Count; i++)
                {
                    GetCharacterList()[i].allPosition = Sysanex.eUnitPosition.None;
                }
                break;

            case eFormationType.Stage:
                for (int i = 0; i < GetCharacterList().Count; i++)
                {
                    GetCharacterList()[i].stagePosition = Sysanex.eUnitPosition.None;
                }
                break;

            case eFormationType.PvP:
                for (int i = 0; i < GetCharacterList().Count; i++)
                {
                    GetCharacterList()[i].pvpPosition = Sysanex.eUnitPosition.None;
                }
                break;
        }
    }


    /// <summary>
    /// Decides on each call which roster the other list methods and ResetPosition work on: the
    /// prologue roster until userData reports the prologue finished, and characterList after that.
    /// </summary>
    public List<UserCharacterInfo> GetCharacterList()
    {
        if (userData.IsFinishedShowPrologue() == false)
            return prologueCharacterList;

        return characterList;
    }

    /// <summary>
    /// Searches characterList only, even during the prologue. Returns the first entry with a
    /// matching unitID, or null when none matches; the catalogue lists each unitID once, so the
    /// first match is the only one.
    /// </summary>
    public UserCharacterInfo GetHero(Sysanex.eUnitID unitID)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            if (characterList[i].unitID == unitID)
                return characterList[i];
        }
        return null;
    }

    /// <summary>
    /// Builds the save string for characterList as a JSON array, serialising each character with
    /// JsonFx and joining them with commas. Before a character is written, its skills are checked
    /// against their doubled shadow levels and the equipped items in both slot arrays are rebuilt.
    /// The prologue roster is never written, and an empty characterList gives "[]".
    /// </summary>
    public string ToJson()
    {
        // Set on the first mismatch, so at most one SetBlock call is sent per ToJson call however
        // many skills disagree; serialising carries on either way.
        bool memoryHackUser = false;
        string json = "[";
        for (int i = 0; i < characterList.Count; i++)
        {
            UserCharacterInfo character = characterList[i];

            for (int j = 0; j < character.GetAllSkillList().Count; j++)
            {
                SkillData skillData = (SkillData)character.GetAllSkillList()[j];

                // SetData stores prevSkillLevel as twice the loaded level, so a level change made
                // without updating prevSkillLevel is caught here. For example, level 12 with
                // prevSkillLevel 20 fails the check, since 12 × 2 = 24.
                if (skillData.level * 2 != skillData.prevSkillLevel)
                {
                    if (memoryHackUser == false)
                    {
                        memoryHackUser = true;
                        // The receiver is this object, whose OnResult is empty, so nothing here
                        // acts on the server's reply.
                        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SetBlock, Sysanex.eHackType.MemoryHack, "Skill");
                    }
                }
            }

            // Each non-null equipped item goes through the same steps. SetSaveData runs on the
            // item, then on a fresh ItemInfo built from selected fields, and finally the item gets
            // a new I1 whose a and b arrays are filled from the fresh copy. Null slots are
            // skipped. The array itself must not be null, since its Length is read.
            for (int index = 0; index < character.characterItemList.Length; index++)
            {
                ItemInfo item = (ItemInfo)character.characterItemList[index];
                if (item != null)
                {
                    item.SetSaveData();

                    // Only itemID, itemQuality, reinforceLevel, count, itemLock, both random seeds
                    // and socketCount are carried into the fresh copy that the second SetSaveData
                    // works from.
                    ItemInfo original = new ItemInfo();
                    original.itemID = item.itemID;
                    original.itemQuality = item.itemQuality;
                    original.reinforceLevel = item.reinforceLevel;
                    original.count = item.count;
                    original.itemLock = item.itemLock;
                    original.randomSeed = item.randomSeed;
                    original.randomSeed2 = item.randomSeed2;
                    original.socketCount = item.socketCount;

                    // The socket item is copied with the same fields except socketCount. When the
                    // item has no socket item, the copy's socketItem stays as a new ItemInfo
                    // leaves it.
                    if (item.socketItem != null)
                    {
                        original.socketItem = new ItemInfo();
                        original.socketItem.itemID = item.socketItem.itemID;
                        original.socketItem.itemQuality = item.socketItem.itemQuality;
                        original.socketItem.reinforceLevel = item.socketItem.reinforceLevel;
                        original.socketItem.count = item.socketItem.count;
                        original.socketItem.itemLock = item.socketItem.itemLock;
                        original.socketItem.randomSeed = item.socketItem.randomSeed;
                        original.socketItem.randomSeed2 = item.socketItem.randomSeed2;
                    }
                    original.SetSaveData();

                    // The item gets a new I1 instead of the copy's, and the values are copied
                    // element by element, so the item ends up with its own arrays holding the
                    // copy's values. The loop bounds come from the new I1's arrays.
                    character.characterItemList[index].i1 = new Sysanex.I1();
                    for (int j = 0; j < character.characterItemList[index].i1.a.Length; j++)
                    {
                        character.characterItemList[index].i1.a[j] = original.i1.a[j];
                    }
                    for (int j = 0; j < character.characterItemList[index].i1.b.Length; j++)
                    {
                        character.characterItemList[index].i1.b[j] = original.i1.b[j];
                    }
                }
            }


            // The second equipment array is rebuilt with exactly the same steps.
            for (int index = 0; index < character.characterItemList2.Length; index++)
            {
                ItemInfo item = (ItemInfo)character.characterItemList2[index];
                if (item != null)
                {
                    item.SetSaveData();

                    ItemInfo original = new ItemInfo();
                    original.itemID = item.itemID;
                    original.itemQuality = item.itemQuality;
                    original.reinforceLevel = item.reinforceLevel;
                    original.count = item.count;
                    original.itemLock = item.itemLock;
                    original.randomSeed = item.randomSeed;
                    original.randomSeed2 = item.randomSeed2;
                    original.socketCount = item.socketCount;
                    if (item.socketItem != null)
                    {
                        original.socketItem = new ItemInfo();
                        original.socketItem.itemID = item.socketItem.itemID;
                        original.socketItem.itemQuality = item.socketItem.itemQuality;
                        original.socketItem.reinforceLevel = item.socketItem.reinforceLevel;
                        original.socketItem.count = item.socketItem.count;
                        original.socketItem.itemLock = item.socketItem.itemLock;
                        original.socketItem.randomSeed = item.socketItem.randomSeed;
                        original.socketItem.randomSeed2 = item.socketItem.randomSeed2;
                    }
                    original.SetSaveData();

                    character.characterItemList2[index].i1 = new Sysanex.I1();
                    for (int j = 0; j < character.characterItemList2[index].i1.a.Length; j++)
                    {
                        character.characterItemList2[index].i1.a[j] = original.i1.a[j];
                    }
                    for (int j = 0; j < character.characterItemList2[index].i1.b.Length; j++)
                    {
                        character.characterItemList2[index].i1.b[j] = original.i1.b[j];
                    }
                }
            }

            // JsonWriter.Serialize writes the whole UserCharacterInfo. SetData later reads these
            // fields back by deserialising the array into UserCharacterInfo objects.
            json += JsonFx.Json.JsonWriter.Serialize(characterList[i]);

            // A comma follows every element except the last, so two characters give "[a,b]" with
            // no trailing comma.
            if (i < characterList.Count - 1)
            {
                json += ",";
            }
        }

        json += "]";

        return json;
    }

    /// <summary>
    /// Merges a saved JSON array, in the form ToJson writes, into the prebuilt characterList. Saved
    /// entries never add characters; they only update the catalogue entry with the same unitID. The
    /// steps are: clear All slots, deserialise, copy each entry's fields, items and skill levels,
    /// fill a default roster if no one got an All slot, then report if a level check failed. Only
    /// characterList is touched, so during the prologue GetCharacterList still returns the
    /// unchanged prologue roster.
    /// </summary>
    public void SetData(string data)
    {
        // An empty string returns before anything changes, so the constructor's slots survive. Any
        // other string clears every All slot below; "[]" therefore ends with only the default four
        // units slotted.
        if (data == string.Empty)
            return;

        bool memoryHackUser = false;
        string hackLog = string.Empty;

        //character 도 position을 초기화 해주고
        //불러온 캐릭터별로 포지션을 지정해주게 한다
        for (int i = 0; i < characterList.Count; i++)
        {
            characterList[i].allPosition = Sysanex.eUnitPosition.None;
        }

        // The fresh objects from JsonFx serve only as a source of values, except that their item
        // arrays are taken over whole further down.
        UserCharacterInfo[] loadCharacters = JsonFx.Json.JsonReader.Deserialize<UserCharacterInfo[]>(data);

        int allocatedCount = 0;
        foreach (var origin in loadCharacters)
        {
            // Null elements in the saved array are skipped.
            if (origin == null)
                continue;

            UserCharacterInfo character = null;
            // Linear search by unitID. When nothing matches, the loop ends with character pointing
            // at the last catalogue entry, and the next check rejects it because its unitID
            // differs, so a saved unit missing from the catalogue is dropped.
            for (int i = 0; i < characterList.Count; i++)
            {
                character = characterList[i];

                if (character.unitID == origin.unitID)
                {
                    break;
                }
            }

            if (character == null || character.unitID != origin.unitID)
                continue;

            // These fields, plus activeSlotIndex and statLevel, are copied straight from the save;
            // priceGrade is handled separately below. If the save lists one unitID twice, the
            // later entry overwrites the earlier, but both add to allocatedCount.
            character.purchased = origin.purchased;
            character.grade = origin.grade;
            character.level = origin.level;
            character.reinforceLevel = origin.reinforceLevel;
            // The shadow value is always twice the loaded reinforceLevel, the same doubling used
            // for prevSkillLevel; 150, for example, is stored as 300.
            character.prevReinforceLevel = character.reinforceLevel * 2;
            character.levelPower = origin.levelPower;
            character.allPosition = origin.allPosition;
            character.stagePosition = origin.stagePosition;
            character.pvpPosition = origin.pvpPosition;

            character.activeSlotIndex = origin.activeSlotIndex;
            character.statLevel = origin.statLevel;

            // Counted after allPosition is copied, so the total is the number of loaded entries
            // placed in the All formation.
            if (character.allPosition != Sysanex.eUnitPosition.None)
                ++allocatedCount;

            // A saved priceGrade of 0 keeps the constructor's priceGrade and stat grades. Any
            // other value replaces it and reruns SetDefaultStat so the stat grades follow.
            // characterList is not re-sorted afterward.
            if (origin.priceGrade != 0)
            {
                character.priceGrade = origin.priceGrade;
                SetDefaultStat(character);
            }

            // Applies only while the cleared real max stage is under 3000, read from DataManager's
            // userData rather than this object's field. A reinforceLevel above 30000 or level
            // above 2000 flags the load. hackLog keeps only the last message: reinforceLevel 40000
            // with level 2500 leaves "level:2500", and a later flagged character replaces an
            // earlier one's message.
            if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() < 3000)
            {
                if (character.reinforceLevel > 30000)
                {
                    memoryHackUser = true;
                    hackLog = string.Format("reinforceLevel:{0}", character.reinforceLevel);
                }
                if (character.level > 2000)
                {
                    memoryHackUser = true;
                    hackLog = string.Format("level:{0}", character.level);
                }
            }

            // The item arrays are taken over from the deserialised object, not copied entry by
            // entry, before SetEquipmentItemData runs. Both arrays must be present in the save,
            // since their Length is read next.
            character.characterItemList = origin.characterItemList;
            character.characterItemList2 = origin.characterItemList2;
            character.SetEquipmentItemData();

            // Each non-null item is pointed back at the catalogue character, not at the
            // deserialised object it arrived with.
            for (int index = 0; index < character.characterItemList.Length; index++)
            {
                ItemInfo item = (ItemInfo)character.characterItemList[index];
                if (item != null)
                {
                    item.equippedCharacter = character;
                }
            }

            for (int index = 0; index < character.characterItemList2.Length; index++)
            {
                ItemInfo item = (ItemInfo)character.characterItemList2[index];
                if (item != null)
                {
                    item.equippedCharacter = character;
                }
            }

            // For each saved skill, the character's skill with the same skillID takes its level,
            // with prevSkillLevel set to twice that for ToJson's check. Saved skills with no
            // matching ID are ignored, and skills missing from the save keep their constructor
            // levels. skillDataList1 and skillDataList2 hold the same objects, so they see the new
            // levels as well.
            for (int index = 0; index < origin.skillDataList.Count; index++)
            {
                Sysanex.SkillDataClass skillData = origin.skillDataList[index];

                for (int skillIndex = 0; skillIndex < character.skillDataList.Count; skillIndex++)
                {
                    Sysanex.SkillDataClass characterSkillData = character.skillDataList[skillIndex];

                    // For WarriorDelaer, saved HeroSmash and GroundRockHit are renamed to
                    // SunderArmor and Extermination, the IDs SetSkill gives that job, so their
                    // levels land on those skills. The rename changes the deserialised skill
                    // itself; repeating it on later inner passes has no further effect.
                    if (origin.GetJob() == Sysanex.eUnitJob.WarriorDelaer)
                    {
                        if (skillData.skillID == Sysanex.eSkillID.HeroSmash)
                        {
                            skillData.skillID = Sysanex.eSkillID.SunderArmor;
                        }
                        else if (skillData.skillID == Sysanex.eSkillID.GroundRockHit)
                        {
                            skillData.skillID = Sysanex.eSkillID.Extermination;
                        }
                    }

                    // The first skill with the same ID takes the level; a saved Blow at 7, for
                    // example, sets the character's Blow to 7 and its prevSkillLevel to 14.
                    if (characterSkillData.skillID == skillData.skillID)
                    {
                        characterSkillData.level = skillData.level;
                        ((SkillData)characterSkillData).prevSkillLevel = characterSkillData.level * 2;
                        break;
                    }
                }
            }
        }

        // Every All slot was cleared at the start, so zero means no saved entry, or an empty
        // array, put anyone in the All formation. The same four units the constructor slots are
        // then placed on B, D, E and F again, keeping any purchased flag loaded for them.
        if (allocatedCount == 0)
        {
            //기본 pvp 로스터 지정
            //클라이언트의 동적 배치를 전달받지 못했거나, 저장 문제 등이 있을경우
            //기본 pvp 로스터로 대체
            GetHero(Sysanex.eUnitID.GrandKnight).allPosition = Sysanex.eUnitPosition.B;
            GetHero(Sysanex.eUnitID.Necromancer).allPosition = Sysanex.eUnitPosition.D;
            GetHero(Sysanex.eUnitID.Windlasher).allPosition = Sysanex.eUnitPosition.E;
            GetHero(Sysanex.eUnitID.Marksman).allPosition = Sysanex.eUnitPosition.F;
        }

        // The report is sent only when this instance is the one held by DataManager's userData, so
        // an instance built to read some other data never sends it. hackLog carries the last
        // failing field and its value.
        if (memoryHackUser == true && Singleton<DataManager>.Instance.userData.userCharacterData == this)
        {
            SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SetBlock, Sysanex.eHackType.MemoryHack, "UserCharacterData|" + hackLog);
        }
    }

    /// <summary>
    /// Callback required by iWWWResult for the SetBlock calls that pass this object as receiver;
    /// every result is ignored.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
    }
}
