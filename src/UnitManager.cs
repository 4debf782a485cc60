/*
 * Builds, tracks and queries the battle units of both teams. Every creation path (prologue and
 * story stages, infinity dungeon, dungeon bosses, world map and guild battles) ends in the
 * CreateUnit overload that takes a unit ID. That overload takes a pooled object, attaches a Melee,
 * Mage or Range component, places the unit and registers it in unitList and in allyList or
 * enemyList. BattleUpdate ticks units from those lists each frame and decides win or loss, and the
 * targeting queries read the same lists. Init must run before infinity dungeon creation, because
 * it fills the boss, monster and layout lists those paths index into.
 */
using Sysanex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton component; units stay in its lists from creation until RemoveUnit or DestroyAll takes
/// them out.
/// </summary>
public class UnitManager : SingletonMono_Destroyable<UnitManager>
{
    /// <summary>
    /// CreateUnit parents ally objects here and resets their local position and scale. Init
    /// destroys any children left under it.
    /// </summary>
    public GameObject allyContainer;
    /// <summary>
    /// Enemy counterpart of allyContainer; Init also clears it.
    /// </summary>
    public GameObject enemyContainer;

    public AnimationCurve curveForScale;
    public AnimationCurve curveForMove;
    /// <summary>
    /// Holds one child per group, and each group child holds one child per unit slot. GetInitPos
    /// reads GetChild(group).GetChild(slot - 1), and the flag code uses the group's last child as
    /// the anchor. Guild elite battles reuse it for enemies by mirroring x.
    /// </summary>
    public GameObject worldMapPositionAlly;
    /// <summary>
    /// One child per group; GetInitPos places a world map dungeon enemy at that group's first
    /// child, whatever its slot.
    /// </summary>
    public GameObject worldMapPositionEnemy;
    /// <summary>
    /// Parent for TeamFlag and HeroNickname UI objects; DestroyAll destroys its children.
    /// </summary>
    public GameObject flagContainer;
    /// <summary>
    /// Indexed by group only in GuildHeadHeroBattle, so every unit created in that mode needs a
    /// group that is a valid index here.
    /// </summary>
    public GameObject[] guildBattlePosAllyContainer;

    /// <summary>
    /// Filled by SetInfinityBossList on each Init call. It is used for boss picks and for rejecting
    /// boss IDs in the random rolls.
    /// </summary>
    List<Sysanex.eUnitID> infinityDungeonBoss = new List<Sysanex.eUnitID>();
    /// <summary>
    /// Melee and range pools for non-boss infinity dungeon slots, filled by
    /// SetInfinityDungeonMonster.
    /// </summary>
    List<Sysanex.eUnitID> infinityDungeonMonsterMelee = new List<Sysanex.eUnitID>();
    List<Sysanex.eUnitID> infinityDungeonMonsterRange = new List<Sysanex.eUnitID>();
    /// <summary>
    /// Filled in Init only while the prologue is unfinished. The first list is the prologue step 1
    /// wave; the second holds the single boss used for other steps.
    /// </summary>
    List<Sysanex.eUnitID> prolougeEnemyList1 = new List<Sysanex.eUnitID>();
    List<Sysanex.eUnitID> prolougeEnemyList2 = new List<Sysanex.eUnitID>();    

	/// <summary>
	/// Every registered unit in creation order; allyList and enemyList split the same units by
	/// team. RemoveUnit takes a unit out of both, and DestroyAll clears all three.
	/// </summary>
	List<Unit> unitList = new List<Unit>();
	List<Unit> allyList = new List<Unit>();
	List<Unit> enemyList = new List<Unit>();

    /// <summary>
    /// Starts at the 0.2 s threshold so the first PickUnit call passes the throttle at once. It
    /// grows only in BattleUpdate, after all units are ready.
    /// </summary>
    float sumTimeForPicking = 0.2f;

    /// <summary>
    /// IDs that the random stage enemy roll rejects, along with infinity dungeon bosses and the ID
    /// ranges in IsInfinityDungeonEnemy.
    /// </summary>
    Sysanex.eUnitID[] specialEnemyList = {
        eUnitID.Flameheart, eUnitID.DragonBoss, eUnitID.SeaserpentBoss, eUnitID.Ancientdragon, eUnitID.Youngdragon, eUnitID.Golddragon,
        eUnitID.Grimknight, eUnitID.Blackknight, eUnitID.Deathlord, eUnitID.Deathmarshal, eUnitID.Decimator, eUnitID.Destroyer,
        eUnitID.Emperor, eUnitID.Gobocaravan, eUnitID.Goblinravager, eUnitID.Goblinking, eUnitID.Slitherblade, eUnitID.Warmonger,
        eUnitID.Warriortt, eUnitID.Wosearch, eUnitID.Ddestroyer, eUnitID.Dtriplehydra, eUnitID.Minotaur, eUnitID.Siegeyeti,
        eUnitID.Titaniumdrake, eUnitID.Dchaoswyvern, eUnitID.Dwatergod, eUnitID.Dwyvern, eUnitID.Dmara43, eUnitID.Dshaman2, eUnitID.Woseancient
    };

    /// <summary>
    /// Prepares the scene. It fills prologue lists if needed, empties both unit containers and then
    /// builds the infinity dungeon boss, monster and layout tables that later creation and
    /// filtering read.
    /// </summary>
    public void Init()
    {
        // GetProlougeBoss returns Ancientdragon in this state, so the second prologue list always
        // receives that boss here.
        if(DataManager.Instance.userData.IsFinishedShowPrologue() == false)
        {
            prolougeEnemyList1.Add(eUnitID.Slitherblade);
            prolougeEnemyList1.Add(eUnitID.Decimator);
            prolougeEnemyList1.Add(eUnitID.Efraim);
            prolougeEnemyList1.Add(eUnitID.Eternallich);
            prolougeEnemyList1.Add(eUnitID.Cobrastrikerbow);
            prolougeEnemyList1.Add(eUnitID.Deathmaster);
            prolougeEnemyList1.Add(eUnitID.Soulshooter);
            prolougeEnemyList1.Add(eUnitID.Warlockx);
            prolougeEnemyList1.Add(eUnitID.Witchdoctor);
            prolougeEnemyList2.Add(GetProlougeBoss());
        }

        // Leftover unit objects under the containers are removed before any new unit is parented
        // there.
        Util.DestroyChild(allyContainer, true);
        Util.DestroyChild(enemyContainer, true);

        // These tables must exist before CreateInfinityDungeonMonster or IsSpecialEnemy runs. Each
        // call appends to them instead of replacing them.
        SetInfinityBossList();
        SetInfinityDungeonMonster();
        SetInfinityDungeonEnemyList();
    }

    /// <summary>
    /// Enemy layouts for the infinity dungeon. Init appends one nine-slot layout, and
    /// CreateInfinityDungeonMonster reads only entry 0.
    /// </summary>
    List<InfinityDungeonEnemy> infinityDungeonEnemy = new List<InfinityDungeonEnemy>();

    /// <summary>
    /// Per-frame battle step. Nothing happens, not even the pick timer, until every unit reports
    /// ready. Then each unit updates and the team counts are checked.
    /// </summary>
    public void BattleUpdate()
    {
        if (IsAllReadyToBattle() == false) return;

        sumTimeForPicking += Time.deltaTime;

        // Units tick in creation order, with allies and enemies mixed as they were created.
        for(int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            unit.BattleUpdate();
        }

        // The IsFinishedBattle check makes the result be reported once. Ally defeat is checked
        // first, so if both sides reach zero living units in the same frame the battle ends as
        // Lose.
        if (SingletonMono_Destroyable<GameManager>.Instance.IsFinishedBattle() == false)
        {
            if (GetAliveUnitCount(eUnitTeam.Ally) == 0)
            {
                SingletonMono_Destroyable<GameManager>.Instance.FinishBattle(eBattleResult.Lose);
            }
            else if (GetAliveUnitCount(eUnitTeam.Enemy) == 0)
            {
                SingletonMono_Destroyable<GameManager>.Instance.FinishBattle(eBattleResult.Win);
            }
        }
    }

    /// <summary>
    /// Units from the previous battle, flags and bullets are cleared first, so the new allies and
    /// enemies never mix with old ones.
    /// </summary>
    public void CreateAllUnit()
    {
        DestroyAll();
        CreateUnit(eUnitTeam.Ally);
        CreateUnit(eUnitTeam.Enemy);
    }

    /// <summary>
    /// Same as CreateAllUnit, except the enemy side comes from the infinity dungeon layout instead
    /// of the stage rules.
    /// </summary>
    public void CreateAllUnitForInfinityDungeon()
    {
        DestroyAll();
        CreateUnit(eUnitTeam.Ally);
        CreateInfinityDungeonMonster();
    }

    /// <summary>
    /// Creates one side. Allies are the player's allocated heroes. Enemies come from the prologue
    /// lists, a stage boss on every 500th stage, or a random wave sized by GetEnemyCount.
    /// </summary>
    public void CreateUnit(eUnitTeam team, bool destroy = false)
    {
        if(destroy) DestroyTeam(team);

        if (team == eUnitTeam.Ally)
        {
            CreateHero();
        }
        else
        {
            if(DataManager.Instance.userData.IsFinishedShowPrologue() == false)
            {
                // Step 1 creates the whole first prologue list. Slots come from GetEnemyPosition,
                // so they depend on the current stage number, not on the prologue.
                if(GameManager.Instance.GetProlougeStep() == 1)
                {
                    for (int i = 0; i < prolougeEnemyList1.Count; ++i)
                    {
                        eUnitID enemy = prolougeEnemyList1[i];
                        CreateUnit(team, enemy, GetEnemyPosition(i));
                    }
                }
                else
                {
                    // Any other prologue step creates the single boss from the second list at the
                    // slot mapped from index 4.
                    eUnitID enemy = prolougeEnemyList2[0];
                    Unit unit = CreateUnit(team, enemy, GetEnemyPosition(4));
                    unit.SetEffectScale(2f);
                }
            }
            else
            {
                // Every 500th stage spawns one stage boss in slot E instead of a wave. For
                // example, stage 1000 gives tier 2, which is even, so GetStageBoss returns
                // Golddragon.
                if (GameManager.Instance.GetCurrentStage() % 500 == 0)
                {
                    Unit unit = CreateUnit(team, GetStageBoss(), eUnitPosition.E, null, eUnitLevelType.StageBoss);
                    unit.SetEffectScale(2f);
                }
                else
                {
					// Rerolls until the ID is neither special nor already in enemyList. Each wave
					// therefore has distinct IDs, also against enemies still registered from
					// earlier calls.
					eUnitID randomEnemy;
					for (int i = 0; i < GetEnemyCount(); ++i)
					{
						while (true)
						{
							randomEnemy = GetRandomEnemy();
							if (IsSpecialEnemy(randomEnemy)) continue;
							
							bool isDupl = false;
							for (int j = 0; j < enemyList.Count; ++j)
							{
								if (enemyList[j].unitID == randomEnemy)
								{
									isDupl = true;
									break;
								}
							}

							if (isDupl) continue;
							
							break;
						}

                        // Wave enemies are Elite in the infinity dungeon game type or on every
                        // 50th stage. For example, stage 150 gives Elite, stage 151 gives Normal,
                        // and stage 500 never gets here because the boss branch takes it.
                        eUnitLevelType level = eUnitLevelType.Normal;
                        if (GameManager.Instance.GetCurrentGameType() == eGameType.InfinityDungeon) level = eUnitLevelType.Elite;
                        else if (GameManager.Instance.GetCurrentStage() % 50 == 0) level = eUnitLevelType.Elite;

                        
                        CreateUnit(team, randomEnemy, GetEnemyPosition(i), null, level);                        
					}					
				}
            }
        }
    }

    /// <summary>
    /// Wave size grows with the stage. For example, stage 45 falls in the under-70 band and gives 6
    /// enemies, and stage 200 or above gives 9. The bands match GetEnemyPosition, which gives each
    /// index in the wave its own slot.
    /// </summary>
    private int GetEnemyCount()
    {
        int stage = GameManager.Instance.GetCurrentStage();
        if (stage < 10) return 3;
        if (stage < 20) return 4;
        if (stage < 40) return 5;
        if (stage < 70) return 6;
        if (stage < 150) return 7;
        if (stage < 200) return 8;
        return 9;
    }

    /// <summary>
    /// Recreates allocated heroes that have no unit in allyList, matched by reference on
    /// characterInfo. Each one restarts with 10% plus the artifact fraction of the HP it has after
    /// creation.
    /// </summary>
    public void ReviveHero()
    {
        float etcPercent = DataManager.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.DeadHeroHPRecoveryWhenStageClear);
        List<UserCharacterInfo> allocatedheroList = DataManager.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
        for (int i = 0; i < allocatedheroList.Count; ++i)
        {
            UserCharacterInfo heroInfo = allocatedheroList[i];
            bool exist = true;
            for (int j = 0; j < allyList.Count; ++j)
            {
                if (allyList[j].characterInfo == heroInfo)
                {
                    exist = false;
                    break;
                }
            }

            // Heroes still on the field are skipped; only missing ones are recreated.
            if (exist == false) continue;

            // No level is passed, but a non-null characterInfo makes CreateUnit mark the unit as
            // Hero anyway.
            Unit hero = CreateUnit(eUnitTeam.Ally, heroInfo.unitID, heroInfo.allPosition, heroInfo);
            // For example, 1000 HP after creation with an artifact value of 0.05 gives 100 + 50 =
            // 150 HP.
            hero.SetHP(Util.ToLong((hero.GetCurHP() * 0.1f) + (hero.GetCurHP() * etcPercent)));
        }
    }

    /// <summary>
    /// Reads the player's own formation for the Ally team and otherUserData's formation for any
    /// other team. Each hero goes in its allPosition slot with group -1, so outside guild head
    /// battles it lands on the fixed grid in GetInitPos.
    /// </summary>
    public void CreateHero(eUnitTeam unitTeam = eUnitTeam.Ally)
    {
        List<UserCharacterInfo> heroInfoList = null;
        if(unitTeam == eUnitTeam.Ally)  heroInfoList = DataManager.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
        else heroInfoList = DataManager.Instance.otherUserData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
        for (int i = 0; i < heroInfoList.Count; ++i)
        {
            UserCharacterInfo heroInfo = heroInfoList[i];

            Unit hero = CreateUnit(unitTeam, heroInfo.unitID, heroInfo.allPosition, heroInfo, eUnitLevelType.Hero);
        }
    }

    /// <summary>
    /// World map lineup. Friend j becomes group j with a colored selection ring and a TeamFlag. The
    /// local player's heroes are created last as group friendList.Count with a white ring.
    /// positionColor has three entries, and worldMapPositionAlly needs a child for each group index
    /// used, including the player's.
    /// </summary>
    public void CreateWorldMapHero(List<UserData> friendList)
    {
        List<UserCharacterInfo> heroInfoList = null;

        Color[] positionColor = new Color[3];
        positionColor[0] = Util.ToColor(0, 23, 255);
        positionColor[1] = Util.ToColor(255, 0, 0);
        positionColor[2] = Util.ToColor(146, 0, 255);
        for (int j = 0; j < friendList.Count; ++j)
        {
            heroInfoList = friendList[j].userCharacterData.GetAllocatedCharacterList(eFormationType.All);
            for (int i = 0; i < heroInfoList.Count; ++i)
            {
                UserCharacterInfo heroInfo = heroInfoList[i];

                Unit hero = CreateUnit(eUnitTeam.Ally, heroInfo.unitID, heroInfo.allPosition, heroInfo, eUnitLevelType.Hero, j);

                hero.ShowSelected(true);
                hero.SetSelectRingColor(positionColor[j]);
            }

            // The flag is created under flagContainer with unit scale and zero local position
            // before it is moved to the group's on-screen spot.
            GameObject flagInstance = Util.CreateGameObject(eGamePrefabType.UI, "TeamFlag");
            flagInstance.transform.SetParent(flagContainer.transform);
            flagInstance.transform.localScale = new Vector3(1, 1, 1);
            flagInstance.transform.localPosition = Vector3.zero;

            // The anchor is the last slot child of the group, raised 4.52 world units. It is
            // projected to screen space with the main camera, z is zeroed, and it is converted
            // back through the UI camera so the flag shows over that group.
            Transform tmpTrans = worldMapPositionAlly.transform.GetChild(j);
            Vector3 flagActivationPosition = tmpTrans.GetChild(tmpTrans.childCount - 1).position;
            flagActivationPosition.y += 4.52f;
            Vector3 screenPoition = SingletonMono_Destroyable<UIManager>.Instance.mainCamera.WorldToScreenPoint(flagActivationPosition);
            screenPoition.z = 0;
            flagInstance.transform.position = SingletonMono_Destroyable<UIManager>.Instance.uiCamera.ScreenToWorldPoint(screenPoition);

            TeamFlag flag = flagInstance.GetComponent<TeamFlag>();
            flag.Init(friendList[j], j);
        }

        heroInfoList = DataManager.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
        for (int i = 0; i < heroInfoList.Count; ++i)
        {
            UserCharacterInfo heroInfo = heroInfoList[i];

            Unit hero = CreateUnit(eUnitTeam.Ally, heroInfo.unitID, heroInfo.allPosition, heroInfo, eUnitLevelType.Hero, friendList.Count);

            hero.ShowSelected(true);
            hero.SetSelectRingColor(Color.white);
        }
    }

    /// <summary>
    /// Guild elite version of the world map lineup, with four ring colors, so it supports up to
    /// four users. Flags for the Enemy team are mirrored in x like their units. The local player's
    /// heroes are added only when building the Ally side.
    /// </summary>
    public void CreateGuildBattleEliteHero(List<UserData> userList, eUnitTeam team)
    {
        List<UserCharacterInfo> heroInfoList = null;

        Color[] positionColor = new Color[4];
        positionColor[0] = Util.ToColor(0, 23, 255);
        positionColor[1] = Util.ToColor(255, 0, 0);
        positionColor[2] = Util.ToColor(146, 0, 255);
        positionColor[3] = Util.ToColor(233, 212, 153);
        for (int j = 0; j < userList.Count; ++j)
        {
            heroInfoList = userList[j].userCharacterData.GetAllocatedCharacterList(eFormationType.All);
            for (int i = 0; i < heroInfoList.Count; ++i)
            {
                UserCharacterInfo heroInfo = heroInfoList[i];

                Unit hero = CreateUnit(team, heroInfo.unitID, heroInfo.allPosition, heroInfo, eUnitLevelType.Hero, j);

                hero.ShowSelected(true);
                hero.SetSelectRingColor(positionColor[j]);
            }

            GameObject flagInstance = Util.CreateGameObject(eGamePrefabType.UI, "TeamFlag");
            flagInstance.transform.SetParent(flagContainer.transform);
            flagInstance.transform.localScale = new Vector3(1, 1, 1);
            flagInstance.transform.localPosition = Vector3.zero;
            
            Transform tmpTrans = worldMapPositionAlly.transform.GetChild(j);
            Vector3 flagActivationPosition = tmpTrans.GetChild(tmpTrans.childCount - 1).position;
            flagActivationPosition.y += 4.52f;
            // Mirrors the anchor the same way GetInitPos mirrors enemy units in GuildEliteBattle,
            // so enemy flags sit over enemy groups.
            if(team == eUnitTeam.Enemy) flagActivationPosition.x = -flagActivationPosition.x;
            Vector3 screenPoition = SingletonMono_Destroyable<UIManager>.Instance.mainCamera.WorldToScreenPoint(flagActivationPosition);
            screenPoition.z = 0;
            flagInstance.transform.position = SingletonMono_Destroyable<UIManager>.Instance.uiCamera.ScreenToWorldPoint(screenPoition);

            TeamFlag flag = flagInstance.GetComponent<TeamFlag>();
            flag.Init(userList[j], j);
        }

        // Only the ally side gets the local player's heroes, as group userList.Count with a white
        // ring.
        if(team == eUnitTeam.Ally)
        {
            heroInfoList = DataManager.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
            for (int i = 0; i < heroInfoList.Count; ++i)
            {
                UserCharacterInfo heroInfo = heroInfoList[i];

                Unit hero = CreateUnit(eUnitTeam.Ally, heroInfo.unitID, heroInfo.allPosition, heroInfo, eUnitLevelType.Hero, userList.Count);

                hero.ShowSelected(true);
                hero.SetSelectRingColor(Color.white);
            }
        }
    }

    /// <summary>
    /// One head hero per user, in group i, with a green ring for allies and a red ring for enemies,
    /// and a HeroNickname label bound to the unit. Null users are skipped, but the index still
    /// advances, so the other users keep their group slots.
    /// </summary>
    public void CreateGuildBattleRepHero(List<UserData> userList, eUnitTeam team)
    {
        for (int i = 0; i < userList.Count; ++i)
        {
            if (userList[i] == null) continue;

            UserCharacterInfo headHero = userList[i].GetHeadHero();
            // The nickname and user number are copied onto the head hero's info before creation.
            // GetMineHero later compares that userNo with the local user number.
            headHero.SetUserNickname(userList[i].GetNickName());
            headHero.userNo = userList[i].GetUserNo();
            Unit hero = CreateUnit(team, headHero.unitID, headHero.allPosition, headHero, eUnitLevelType.Hero, i);
            hero.ShowSelected(true);

            if (team == eUnitTeam.Ally)
            {
                hero.SetSelectRingColor(Util.ToColor(0, 255, 0));
            }
            else
            {
                hero.SetSelectRingColor(Util.ToColor(255, 0, 0));
            }

            GameObject flagInstance = Util.CreateGameObject(eGamePrefabType.UI, "HeroNickname");
            flagInstance.transform.SetParent(flagContainer.transform);
            flagInstance.transform.localScale = new Vector3(1, 1, 1);
            flagInstance.transform.localPosition = Vector3.zero;

            HeroNickname flag = flagInstance.GetComponent<HeroNickname>();
            flag.Init(hero, userList[i].GetNickName());
        }
    }

    /// <summary>
    /// Fills the enemy side from layout 0. Boss-level slots draw from the boss list and other slots
    /// from the melee and range pools, rerolling any ID already in enemyList.
    /// </summary>
    public void CreateInfinityDungeonMonster()
    {
        // This local enemyList hides the field of the same name, so the duplicate check below has
        // to use this.enemyList to reach the registered units.
        List<Sysanex.InfinityDungeonEnemyInfo> enemyList = infinityDungeonEnemy[0].list;

        for (int i = 0; i < enemyList.Count; ++i)
        {
            Sysanex.eUnitID randomEnemy = Sysanex.eUnitID.Acolyte;

            while (true)
            {
                if (enemyList[i].level == eUnitLevelType.InfinityDungeonBoss) randomEnemy = GetRandomInfinityDungeonBoss();
                else randomEnemy = GetRandomInfinityDungeonMonster();

                bool isDupl = false;
                for (int j = 0; j < this.enemyList.Count; ++j)
                {
                    if (this.enemyList[j].unitID == randomEnemy)
                    {
                        isDupl = true;
                        break;
                    }
                }

                if (isDupl) continue;

                break;
            }

            // Layout slot numbers go through the stage-based GetEnemyPosition mapping. For
            // example, at stage 200 or above, slot 4 becomes (eUnitPosition)5.
            CreateUnit(eUnitTeam.Enemy, randomEnemy, GetEnemyPosition(enemyList[i].position), null, enemyList[i].level);
        }
    }

    /// <summary>
    /// Asks the current dungeon for its boss and creates it in slot E with a doubled effect scale.
    /// </summary>
    public void CreateBoss()
    {
        eUnitID boss = GameManager.Instance.GetDungeon().GetBoss();
        Unit unit = CreateUnit(eUnitTeam.Enemy, boss, eUnitPosition.E, null, eUnitLevelType.DungeonBoss);
        unit.SetEffectScale(2f);
    }

    /// <summary>
    /// Creates each listed dungeon unit as its own group i with slot value i + 1. GetInitPos places
    /// world map dungeon enemies at the first child of their group, so the slot value does not move
    /// them. The local unitList hides the field.
    /// </summary>
    public void CreateWorldMapDungeonBoss()
    {
        List<eUnitID> unitList = GameManager.Instance.GetWorldMapDungeonUnit().GetDungeonInfo().unitList;
        for (int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = CreateUnit(eUnitTeam.Enemy, unitList[i], (eUnitPosition)(i + 1), null, eUnitLevelType.WorldMapDungeonBoss, i);
            // Siegeyeti is scaled 2 and every other listed unit 3.
            if (unitList[i] == eUnitID.Siegeyeti)
            {
                unit.SetOrgScale(2.0f);
            }
            else
            {
                unit.SetOrgScale(3f);
            }
        }
    }

    /// <summary>
    /// Calls ProcessDieImmediately on each unit of one team. It runs from the end so the loop would
    /// still reach each unit if a unit removes itself through RemoveUnit during the call. The lists
    /// are not cleared here.
    /// </summary>
    public void DestroyTeam(eUnitTeam team)
    {
        List<Unit> targetList = null;

        if (team == eUnitTeam.Ally) targetList = allyList;
        else targetList = enemyList;

        for (int i = targetList.Count - 1; i >= 0; --i)
        {
            Unit unit = targetList[i];
            unit.ProcessDieImmediately();
        }
    }

    /// <summary>
    /// Kills both teams, then clears all three lists explicitly so they are empty whether or not
    /// the units removed themselves. It also destroys flags and labels and tells BulletManager to
    /// destroy its bullets.
    /// </summary>
    public void DestroyAll()
    {
        DestroyTeam(eUnitTeam.Ally);
        DestroyTeam(eUnitTeam.Enemy);

        Util.DestroyChild(flagContainer, true);
        unitList.Clear();
        allyList.Clear();
        enemyList.Clear();

        SingletonMono_Destroyable<BulletManager>.Instance.DestroyAll();
    }

    /// <summary>
    /// Core creation used by every other path. It takes a pooled object, adds the class component,
    /// parents it to its team container, sets team, ID, slot and level, computes initPos, runs
    /// Init, sets the depth and only then adds the unit to unitList.
    /// </summary>
    public Unit CreateUnit(eUnitTeam team, eUnitID unitID, eUnitPosition unitPosition, UserCharacterInfo characterInfo = null, eUnitLevelType unitLevel = eUnitLevelType.Normal, int group = -1)
    {
        Unit unit = null;

        PoolingObjectInfo poi = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.Unit, unitID.ToString());
        // The name gets the current unit count as a suffix. For example, the third unit created
        // becomes the ID name followed by 2.
        poi.go.name = string.Format("{0}{1}", unitID.ToString(), unitList.Count);

        // The class from Util.GetUnitClass decides which Unit subclass is attached to the pooled
        // object.
        eUnitClass unitClass = Util.GetUnitClass(unitID);
        switch (unitClass)
        {
            case eUnitClass.Melee: unit = poi.go.AddComponent<Melee>(); break;
            case eUnitClass.Mage: unit = poi.go.AddComponent<Mage>(); break;
            case eUnitClass.Range: unit = poi.go.AddComponent<Range>(); break;
        }

        // Passing characterInfo always makes the unit a Hero; unitLevel is applied only when
        // characterInfo is null.
        if(characterInfo != null)
        {
            unit.unitLevelType = eUnitLevelType.Hero;
            unit.characterInfo = characterInfo;
        }

        if (team == eUnitTeam.Ally)
        {
            poi.go.gameObject.transform.SetParent(allyContainer.transform);
            allyList.Add(unit);
        }
        else
        {
            poi.go.gameObject.transform.SetParent(enemyContainer.transform);
            enemyList.Add(unit);
        }
        // Local transform values are reset before Init, because a pooled object may still carry
        // old values.
        poi.go.gameObject.transform.localPosition = Vector3.zero;
        poi.go.gameObject.transform.localScale = Vector3.one;

        unit.poi = poi;

        if (characterInfo == null) unit.unitLevelType = unitLevel;
        unit.unitPosition = unitPosition;
        unit.unitTeam = team;
        unit.unitID = unitID;

        // Guild head battles use fixed anchors per group. Enemies are mirrored in x, and both get
        // the same 3.52 lift that GetInitPos adds.
        if(GameManager.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle)
        {
            unit.initPos = guildBattlePosAllyContainer[group].transform.position;
            if (team == eUnitTeam.Enemy) unit.initPos.x = -unit.initPos.x;
            unit.initPos.y += 3.52f;
        }
        else
        {
            unit.initPos = GetInitPos(unit, group);
        }

		// Init runs after team, slot, level and initPos are set. At this point the unit is already
		// in its team list but not yet in unitList.
		unit.Init();

		// Depth is 3 plus the integer value of the slot.
		unit.SetDepth(3 + (int)unitPosition);

        unitList.Add(unit);

        return unit;
    }

    /// <summary>
    /// Spawn position. With group -1 it uses a 3×3 grid: columns at x 1.07, 2 and 2.87, rows at y
    /// 0.81, 0 and -0.81. Enemies keep positive x and allies are mirrored. For example, an ally in
    /// slot E gets (-2, 0) and then (-2, 3.52).
    /// </summary>
    public Vector2 GetInitPos(Unit unit, int group)
    {
        Vector2 ret = Vector2.zero;

        if(group == -1)
        {
            switch (unit.unitPosition)
            {
                case eUnitPosition.A: ret = new Vector2(1.07f, 0.81f); break;
                case eUnitPosition.B: ret = new Vector2(1.07f, 0f); break;
                case eUnitPosition.C: ret = new Vector2(1.07f, -0.81f); break;
                case eUnitPosition.D: ret = new Vector2(2f, 0.81f); break;
                case eUnitPosition.E: ret = new Vector2(2f, 0f); break;
                case eUnitPosition.F: ret = new Vector2(2f, -0.81f); break;
                case eUnitPosition.G: ret = new Vector2(2.87f, 0.81f); break;
                case eUnitPosition.H: ret = new Vector2(2.87f, 0f); break;
                case eUnitPosition.I: ret = new Vector2(2.87f, -0.81f); break;
            }
        }
        else
        {
            // With a group, only WorldMapDungeon and GuildEliteBattle set a position. Any other
            // game type leaves (0, 0), which becomes (0, 3.52).
            if(GameManager.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
            {
                if(unit.unitTeam == eUnitTeam.Ally)
                {
                    Transform tmpTransform = worldMapPositionAlly.transform.GetChild(group);
                    ret = tmpTransform.GetChild((int)unit.unitPosition - 1).position;
                }
                else
                {
                    Transform tmpTransform = worldMapPositionEnemy.transform.GetChild(group);
                    ret = tmpTransform.GetChild(0).position;
                }
            }
            else if (GameManager.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle)
            {
                Transform tmpTransform = worldMapPositionAlly.transform.GetChild(group);
                ret = tmpTransform.GetChild((int)unit.unitPosition - 1).position;
                if (unit.unitTeam == eUnitTeam.Enemy) ret.x = -ret.x;
            }
            
        }

        // Only the grid case is mirrored here. Group positions either come from scene anchors or
        // were mirrored in the guild elite branch.
        if(group == -1 && unit.GetTeam() == eUnitTeam.Ally)ret.x = -ret.x;
        ret.y += 3.52f;

        return ret;
    }

    /// <summary>
    /// Maps a wave index to a slot using the same stage bands as GetEnemyCount. The last branch in
    /// each band catches every higher index. For example, at stage 15 index 2 gives E and index 3
    /// or above gives F. From stage 200 on, the result is the cast of index + 1.
    /// </summary>
    eUnitPosition GetEnemyPosition(int index)
    {
        int currentStage = GameManager.Instance.GetCurrentStage();
        if (currentStage < 10)
        {
            if (index == 0) return eUnitPosition.B;
            else if (index == 1) return eUnitPosition.D;
            else return eUnitPosition.F;
        }
        else if (currentStage < 20)
        {
            if (index == 0) return eUnitPosition.B;
            else if (index == 1) return eUnitPosition.D;
            else if (index == 2) return eUnitPosition.E;
            else return eUnitPosition.F;
        }
        else if (currentStage < 40)
        {
            if (index == 0) return eUnitPosition.B;
            else if (index == 1) return eUnitPosition.D;
            else if (index == 2) return eUnitPosition.E;
            else if (index == 3) return eUnitPosition.F;
            else return eUnitPosition.H;
        }
        else if (currentStage < 70)
        {
            if (index == 0) return eUnitPosition.A;
            else if (index == 1) return eUnitPosition.B;
            else if (index == 2) return eUnitPosition.C;
            else if (index == 3) return eUnitPosition.D;
            else if (index == 4) return eUnitPosition.E;
            else return eUnitPosition.F;
        }
        else if (currentStage < 150)
        {
            if (index == 0) return eUnitPosition.A;
            else if (index == 1) return eUnitPosition.B;
            else if (index == 2) return eUnitPosition.C;
            else if (index == 3) return eUnitPosition.D;
            else if (index == 4) return eUnitPosition.E;
            else if (index == 5) return eUnitPosition.F;
            else return eUnitPosition.H;
        }
        else if (currentStage < 200)
        {
            if (index == 0) return eUnitPosition.A;
            else if (index == 1) return eUnitPosition.B;
            else if (index == 2) return eUnitPosition.C;
            else if (index == 3) return eUnitPosition.D;
            else if (index == 4) return eUnitPosition.E;
            else if (index == 5) return eUnitPosition.F;
            else if (index == 6) return eUnitPosition.H;
            else return eUnitPosition.I;
        }
        return (eUnitPosition)(index + 1);
    }
    
    /// <summary>
    /// Returns the first opposing unit in creation order that is not dead, or null if there is
    /// none.
    /// </summary>
    public Unit GetEnemy(Unit searcher)
    {
        List<Unit> targetList = null;
        if (searcher.GetTeam() == eUnitTeam.Ally) targetList = enemyList;
        else targetList = allyList;

        for (int i = 0; i < targetList.Count; ++i)
        {
            Unit enemyUnit = targetList[i];
            if (enemyUnit.IsDead()) continue;
            return enemyUnit;
        }
        return null;
    }

    /// <summary>
    /// Nearest living opponent by current position. The 999 start means anything farther than that
    /// is never picked, and ties keep the earlier unit. Returns null when none qualifies.
    /// </summary>
    public Unit GetNearestEnemy(Unit searcher)
    {
        List<Unit> targetList;
        if (searcher.IsAlly()) targetList = enemyList;
        else targetList = allyList;

        float nearestDistance = 999;
        Unit enemy = null;

        for (int i = 0; i < targetList.Count; ++i)
        {
            if (targetList[i].IsDead()) continue;
            float distance = Vector2.Distance(searcher.GetCurPos(), targetList[i].GetCurPos());
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                enemy = targetList[i];
            }
        }

        return enemy;
    }

    /// <summary>
    /// Scans allyList only; the searcher supplies just the center. Dead units are included, and the
    /// bound is inclusive (distance equal to range counts).
    /// </summary>
    public List<Unit> GetRangeInUnit(Unit searcher, float range, Unit excludeUnit)
    {
        List<Unit> ret = new List<Unit>();
        for (int i = 0; i < allyList.Count; ++i)
        {
            Unit unit = allyList[i];
            if (unit == excludeUnit) continue;
            if (Vector2.Distance(searcher.GetCurPos(), unit.GetCurPos()) > range) continue;
            ret.Add(unit);
        }
        return ret;
    }

    /// <summary>
    /// Units of the given team within range of a point, dead ones included, with an inclusive
    /// bound.
    /// </summary>
    public List<Unit> GetRangeInUnit(Vector2 pos, float range, eUnitTeam team)
    {
        List<Unit> ret = new List<Unit>();
        List<Unit> tmpList = null;
        if (team == eUnitTeam.Ally) tmpList = allyList;
        else tmpList = enemyList;
        for (int i = 0; i < tmpList.Count; ++i)
        {
            Unit unit = tmpList[i];
            if (Vector2.Distance(pos, unit.GetCurPos()) > range) continue;
            ret.Add(unit);
        }
        return ret;
    }

    /// <summary>
    /// Unregisters a unit from unitList and its team list. When the removed unit is an ally, every
    /// remaining enemy gets SetStat(true).
    /// </summary>
    public void RemoveUnit(Unit unit)
    {
        unitList.Remove(unit);
        if (unit.GetTeam() == eUnitTeam.Ally)
        {
            allyList.Remove(unit);
        }
        else
        {
            enemyList.Remove(unit);
        }

        if(unit.IsAlly())
        {
            for(int i = 0; i < enemyList.Count; ++i)
            {
                Unit enemy = enemyList[i];
                enemy.SetStat(true);
            }
        }
    }

    /// <summary>
    /// Rolls 0–9: values 0–3 (40%) use the first ID range; 4 (10%) splits evenly between three
    /// ranges; 5–9 each give one range (10% each). Unity's integer Random.Range excludes the upper
    /// bound, so Range(108, 374) yields 108 to 373. Results may be special IDs, which CreateUnit
    /// filters.
    /// </summary>
    public eUnitID GetRandomEnemy()
    {
        int otherType = UnityEngine.Random.Range(0, 10);
        if (otherType <= 3)
        {
            return (eUnitID)UnityEngine.Random.Range(108, 374);
        }
        else if (otherType == 4)
        {
            int type = UnityEngine.Random.Range(0, 3);
            if (type == 0)
            {
                return (eUnitID)UnityEngine.Random.Range(376, 392);
            }
            else if (type == 1)
            {
                return (eUnitID)UnityEngine.Random.Range(394, 409);
            }
            else
            {
                return (eUnitID)UnityEngine.Random.Range(95, 106);
            }
        }
        else if (otherType == 5)
        {
            return (eUnitID)UnityEngine.Random.Range(411, 447);
        }
        else if (otherType == 6)
        {
            return (eUnitID)UnityEngine.Random.Range(508, 521);
        }
        else if (otherType == 7)
        {
            return (eUnitID)UnityEngine.Random.Range(523, 533);
        }
        else if (otherType == 8)
        {
            return (eUnitID)UnityEngine.Random.Range(486, 506);
        }
        else
        {
            return (eUnitID)UnityEngine.Random.Range(449, 484);
        }
    }

    /// <summary>
    /// Counts units that are not IsCompletedDead. This is a different check from the IsDead filter
    /// that the targeting queries use.
    /// </summary>
    public int GetAliveUnitCount()
    {
        int cnt = 0;
        for(int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            if (unit.IsCompletedDead()) continue;
            ++cnt;
        }
        return cnt;
    }

    /// <summary>
    /// Per-team count with the same IsCompletedDead rule; BattleUpdate uses it to decide win or
    /// loss.
    /// </summary>
    public int GetAliveUnitCount(eUnitTeam team)
    {
        List<Unit> targetList;
        if (team == eUnitTeam.Ally) targetList = allyList;
        else targetList = enemyList;
        int cnt = 0;
        for (int i = 0; i < targetList.Count; ++i)
        {
            Unit unit = targetList[i];
            if (unit.IsCompletedDead()) continue;
            ++cnt;
        }
        return cnt;
    }

    /// <summary>
    /// Resets each unit's attack timer.
    /// </summary>
    public void ResetAllUnitAttackSumTime()
    {
        for(int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            unit.ResetAttackSumTime();
        }
    }

    /// <summary>
    /// New list of living opponents in creation order; changing it does not touch the manager's
    /// lists.
    /// </summary>
    public List<Unit> GetEnemies(Unit searcher)
    {
        List<Unit> targetList;
        if (searcher.IsAlly()) targetList = enemyList;
        else targetList = allyList;
        List<Unit> ret = new List<Unit>();
        for (int i = 0; i < targetList.Count; ++i)
        {
            if (targetList[i].IsDead()) continue;
            ret.Add(targetList[i]);
        }

        return ret;
    }

    /// <summary>
    /// Living opponents whose hit position lies within range of pivotPos, boundary included.
    /// </summary>
    public List<Unit> GetInRangeEnemyTeamUnit(Unit searcher, Vector2 pivotPos, float range)
    {
        List<Unit> ret = new List<Unit>();
        Unit unit = null;
        float calculatedRange = 0f;
        List<Unit> targetList;
        if (searcher.GetTeam() == eUnitTeam.Ally) targetList = enemyList;
        else targetList = allyList;
        for(int i = 0; i < targetList.Count; ++i)
        {
            unit = targetList[i];
            if (unit.IsDead()) continue;
            calculatedRange = Vector2.Distance(pivotPos, unit.GetHitPos());
            if(calculatedRange <= range)
            {
                ret.Add(unit);
            }
        }
        return ret;
    }

    /// <summary>
    /// Living units of a team within range of a point, measured to their current position with a
    /// strict bound. A unit at the pivot itself is included.
    /// </summary>
    public List<Unit> GetInRangeSameTeamUnit(eUnitTeam team, Vector2 pivotPos, float range)
    {
        List<Unit> ret = new List<Unit>();
        Unit unit = null;
        float calculatedRange = 0f;
        for (int i = 0; i < unitList.Count; ++i)
        {
            unit = unitList[i];
            if (unit.IsDead()) continue;
            if (unit.GetTeam() != team) continue;
            calculatedRange = Vector2.Distance(pivotPos, unit.GetCurPos());
            if (calculatedRange < range)
            {
                ret.Add(unit);
            }
        }
        return ret;
    }

    /// <summary>
    /// Same as the point version but centered on pivotUnit, which is excluded from the result.
    /// </summary>
    public List<Unit> GetInRangeSameTeamUnit(Unit pivotUnit, float range)
    {
        List<Unit> ret = new List<Unit>();
        Unit unit = null;
        float calculatedRange = 0f;
        for (int i = 0; i < unitList.Count; ++i)
        {
            unit = unitList[i];
            if (unit.IsDead()) continue;
            if (unit.GetTeam() != pivotUnit.GetTeam()) continue;
            if (pivotUnit == unit) continue;
            calculatedRange = Vector2.Distance(pivotUnit.GetCurPos(), unit.GetCurPos());
            if (calculatedRange < range)
            {
                ret.Add(unit);
            }
        }
        return ret;
    }

    /// <summary>
    /// Measures from pos to each teammate's hit position; pos becomes a Vector2, so its z is
    /// dropped. pivotUnit only supplies the team and is excluded.
    /// </summary>
    public List<Unit> GetInRangeSameTeamUnit(Unit pivotUnit, float range, Vector3 pos)
    {
        List<Unit> ret = new List<Unit>();
        Unit unit = null;
        float calculatedRange = 0f;
        for (int i = 0; i < unitList.Count; ++i)
        {
            unit = unitList[i];
            if (unit.IsDead()) continue;
            if (unit.GetTeam() != pivotUnit.GetTeam()) continue;
            if (pivotUnit == unit) continue;
            calculatedRange = Vector2.Distance(pos, unit.GetHitPos());
            if (calculatedRange < range)
            {
                ret.Add(unit);
            }
        }
        return ret;
    }

    /// <summary>
    /// Closest opponent strictly within searchDistance of pivotPos. Dead units are not filtered.
    /// The first pass collects candidates and the second picks the nearest; returns null if none is
    /// in range.
    /// </summary>
    public Unit GetInDistanceEnemy(Unit attacker, Vector2 pivotPos, float searchDistance)
    {
        List<Unit> targetList;
        if (attacker.GetTeam() == eUnitTeam.Ally) targetList = enemyList;
        else targetList = allyList;
        List<Unit> tmpList = new List<Unit>();

        for (int i = 0; i < targetList.Count; ++i)
        {
            float dist = Vector2.Distance(pivotPos, targetList[i].GetCurPos());
            if (searchDistance > dist)
            {
                tmpList.Add(targetList[i]);
            }
        }


        Unit closestEnemy = null;
        float closestDist = 9999999;
        for (int i = 0; i < tmpList.Count; ++i)
        {
            float dist = Vector2.Distance(pivotPos, tmpList[i].GetCurPos());
            if (closestDist > dist)
            {
                closestDist = dist;
                closestEnemy = tmpList[i];
            }
        }

        return closestEnemy;
    }

    /// <summary>
    /// Up to cnt living opponents, nearest first. Each round picks the nearest unit not already
    /// chosen, so fewer are returned when not enough living opponents exist. For example, with cnt
    /// 3 and two living opponents, two are returned.
    /// </summary>
    public List<Unit> GetNearestEnemy(Unit searcher, int cnt)
    {
        List<Unit> targetList;
        if (searcher.IsAlly()) targetList = enemyList;
        else targetList = allyList;
        
        List<Unit> tmpList = new List<Unit>();
        for(int j = 0; j < cnt; ++j)
        {
            float nearestDistance = 999;
            Unit enemy = null;
            for (int i = 0; i < targetList.Count; ++i)
            {
                if (targetList[i].IsDead()) continue;
                bool dupl = false;
                for(int k = 0; k < tmpList.Count; ++k)
                {
                    if (targetList[i] == tmpList[k])
                    {
                        dupl = true;
                        break;
                    }
                }

                if (dupl) continue;
            
                float distance = Vector2.Distance(searcher.GetCurPos(), targetList[i].GetCurPos());
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    enemy = targetList[i];
                }
            }

            if(enemy != null)
                tmpList.Add(enemy);
        }

        return tmpList;
    }

    /// <summary>
    /// The ally unit whose characterInfo is this same object, or null.
    /// </summary>
    public Unit GetHero(UserCharacterInfo hero)
    {        
        for(int i = 0; i < allyList.Count; ++i)
        {
            if(hero == allyList[i].characterInfo)
            {
                return allyList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the live list, not a copy; callers that change it change the manager's state.
    /// </summary>
    public List<Unit> GetAllyList()
    {
        return allyList;
    }

    /// <summary>
    /// Living units of the team in list order, cut to the first searchCount. No random choice is
    /// made.
    /// </summary>
    public List<Unit> GetAllyRandom(eUnitTeam team, int searchCount)
    {
        Unit target = null;
        List<Unit> retList = new List<Unit>();
        List<Unit> targetList;
        if (team == eUnitTeam.Ally) targetList = allyList;
        else targetList = enemyList;

        for(int i = 0, j = 0; i < targetList.Count; ++i, ++j)
        {
            target = targetList[i];
            if (target.IsDead()) continue;
            retList.Add(target);
        }

        if (retList.Count < searchCount) return retList;

        return retList.GetRange(0, searchCount);
    }

    

    /// <summary>
    /// Living units of a team, sorted by HP ratio from lowest, cut to searchCount. If fewer are
    /// alive than requested, they come back unsorted. For example, with ratios 0.3, 0.9, 1, 1, 1
    /// and searchCount 2, the 0.3 and 0.9 units are returned.
    /// </summary>
    public List<Unit> GetSortyMinHPSameTeamUnitList(eUnitTeam team, int searchCount)
    {
        Unit target = null;
        List<Unit> retList = new List<Unit>();
        List<Unit> targetList;
        if(team == eUnitTeam.Ally) targetList = allyList;
        else targetList = enemyList;

        for (int i = 0, j = 0; i < targetList.Count; ++i, ++j)
        {
            target = targetList[i];
            if (target.IsDead()) continue;
            retList.Add(target);
        }

        if (retList.Count < searchCount) return retList;

        retList.Sort(
            delegate (Unit a, Unit b)
            {
                return a.GetHPRatio().CompareTo(b.GetHPRatio());
            }
        );

        // This check runs over the whole team list, dead units included. When every unit is at max
        // HP and one target is requested, a random living unit is returned instead of the first.
        bool allMax = true;
        for(int i = 0; i < targetList.Count; ++i)
        {
            if (targetList[i].IsMaxHp() == false)
            {
                allMax = false;
                break;
            }
        }

        if (allMax == false)
        {
            return retList.GetRange(0, searchCount);
        }
        else
        {
            if(searchCount == 1)
            {
                target = retList[UnityEngine.Random.Range(0, retList.Count)];
                retList.Clear();
                retList.Add(target);
                return retList;
            }
            else
            {
                return retList.GetRange(0, searchCount);
            }
        }
    }

    /// <summary>
    /// When more opponents are alive than count, random picks are drawn until count distinct units
    /// are collected. Here isDupl is true when the pick is not yet in the result. Otherwise all
    /// living opponents are returned. For example, 5 alive and count 2 gives 2 random distinct
    /// units.
    /// </summary>
    public List<Unit> GetRandomEnemy(Unit searcher, int count)
    {
        List<Unit> targetList;
        List<Unit> retList = new List<Unit>();
        if (searcher.IsAlly()) targetList = enemyList;
        else targetList = allyList;
        List<Unit> tmpList = new List<Unit>();

        for (int i = 0; i < targetList.Count; ++i)
        {
            if (targetList[i].IsDead()) continue;
            tmpList.Add(targetList[i]);
        }

        if(tmpList.Count > count)
        {
            while (true)
            {
                bool isDupl = true;
                Unit target = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                for (int i = 0; i < retList.Count; ++i)
                {
                    if (retList[i] == target)
                    {
                        isDupl = false;
                    }
                }

                if (isDupl) retList.Add(target);

                if (retList.Count == count) break;
            }

            return retList;
        }

        return tmpList;
    }

    /// <summary>
    /// One uniformly random living opponent, or null if none is alive.
    /// </summary>
    public Unit GetRandomEnemy(Unit searcher)
    {
        List<Unit> targetList;
        if (searcher.IsAlly()) targetList = enemyList;
        else targetList = allyList;
        List<Unit> tmpList = new List<Unit>();
        for (int i = 0; i < targetList.Count; ++i)
        {
            if (targetList[i].IsDead()) continue;
            tmpList.Add(targetList[i]);
        }
        if(tmpList.Count > 0)return tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
        return null;
    }

    /// <summary>
    /// Accepts at most one pick per 0.2 s of battle time and resets the timer on acceptance. The
    /// picked unit is the one whose hit position is nearest to pos, within 1 for allies or 0.5 for
    /// others. Dead units are not skipped.
    /// </summary>
    public void PickUnit(Vector2 pos)
    {
        if(sumTimeForPicking >= 0.2f)
        {
            sumTimeForPicking = 0f;
        }
        else
        {
            return;
        }

        float minDist = 9999f;
        Unit targetUnit = null;
        float unitRange = 0.5f;

        for (int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            unitRange = 0.5f;
            float dist = Vector2.Distance(unit.GetHitPos(), pos);
            if (unit.IsAlly()) unitRange = 1f;
            if (dist < unitRange)
            {
                if(dist < minDist)
                {
                    minDist = dist;
                    targetUnit = unit;
                }
            }
        }

        if (targetUnit != null) targetUnit.Picking();
    }

    /// <summary>
    /// True when no unit reports not ready, which includes an empty list.
    /// </summary>
    public bool IsAllReadyToBattle()
    {
        for (int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            if (unit.IsReadyToBattle() == false) return false;
        }
        return true;
    }

    /// <summary>
    /// When the artifact value is above zero, each ally unit heals itself by that fraction of its
    /// max HP. For example, 2000 max HP with 0.1 heals 200.
    /// </summary>
    public void DoHealAliveHero()
    {
        List<UserCharacterInfo> characterList = DataManager.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
        float etcValue = DataManager.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.HPRecoveryWhenStageClear);
        if (etcValue > 0)
        {
            for(int i = 0; i < allyList.Count; ++i)
            {
                Unit ally = allyList[i];
                ally.SetDamage(ally, eDamageType.Heal, Util.ToLong(ally.GetMaxHP() * etcValue), eSkillEffectType.None, 0f, 1f, 0f);
            }
        }
    }

    /// <summary>
    /// Stops this manager's coroutines and invokes. Unless justStop is true, each unit's
    /// StopProcess is also called.
    /// </summary>
    public void StopProcess(bool justStop = false)
    {
        base.StopAllCoroutines();
        base.CancelInvoke();
        if(justStop == false)
        {
            for (int i = 0; i < unitList.Count; ++i)
            {
                Unit unit = unitList[i];
                unit.StopProcess();
            }
        }
    }

    /// <summary>
    /// Ancientdragon while the prologue is unfinished, HeroAssassinStart afterwards.
    /// </summary>
    public eUnitID GetProlougeBoss()
    {
        if(DataManager.Instance.userData.IsFinishedShowPrologue() == false)
            return eUnitID.Ancientdragon;

        return eUnitID.HeroAssassinStart;
    }

    /// <summary>
    /// A stage of 0 means the current stage. The tier is stage / 500 with integer division: an even
    /// tier gives Golddragon and an odd tier Ancientdragon. For example, stage 500 is tier 1 and
    /// gives Ancientdragon; stage 1000 is tier 2 and gives Golddragon.
    /// </summary>
    public eUnitID GetStageBoss(int stage = 0)
    {
        if(stage == 0)
            stage = GameManager.Instance.GetCurrentStage();

        int stageTier = stage / 500;
        if (stageTier % 2 == 0)
            return eUnitID.Golddragon;

        return eUnitID.Ancientdragon;
    }

    /// <summary>
    /// True for infinity dungeon bosses, IDs in the infinity dungeon ranges and anything in
    /// specialEnemyList. CreateUnit rejects these in random waves.
    /// </summary>
    public bool IsSpecialEnemy(eUnitID enemy)
    {
        if (IsInfinityDungeonBoss(enemy)) return true;
        if (IsInfinityDungeonEnemy(enemy)) return true;

        for (int i = 0; i < specialEnemyList.Length; ++i)
        {
            if (specialEnemyList[i] == enemy)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Range bounds here are inclusive at both ends, so 313 and 373 both count.
    /// </summary>
    bool IsInfinityDungeonEnemy(eUnitID enemy)
    {
        if ((int)enemy >= 313 && (int)enemy <= 373) return true;
        if ((int)enemy >= 398 && (int)enemy <= 408) return true;
        if ((int)enemy >= 498 && (int)enemy <= 505) return true;
        if ((int)enemy >= 479 && (int)enemy <= 482) return true;
        return false;
    }

    /// <summary>
    /// Chooses the melee or range pool with equal chance and rerolls any pick that is in the boss
    /// list.
    /// </summary>
    eUnitID GetRandomInfinityDungeonMonster()
    {
        eUnitID target = eUnitID.Acolyte;

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            while (true)
            {
                target = infinityDungeonMonsterMelee[UnityEngine.Random.Range(0, infinityDungeonMonsterMelee.Count)];
                if (IsInfinityDungeonBoss(target))
                    continue;
                else
                    break;
            }
        }
        else
        {
            while (true)
            {
                target = infinityDungeonMonsterRange[UnityEngine.Random.Range(0, infinityDungeonMonsterRange.Count)];
                if (IsInfinityDungeonBoss(target))
                    continue;
                else
                    break;
            }
        }
        
        return target;
    }

    /// <summary>
    /// Uniform pick from the boss list; Init must have filled it.
    /// </summary>
    eUnitID GetRandomInfinityDungeonBoss()
    {
        return infinityDungeonBoss[UnityEngine.Random.Range(0, infinityDungeonBoss.Count)];
    }

    /// <summary>
    /// IDs listed here get text from Locale.Text using the source strings shown. Any other ID falls
    /// back to its enum name.
    /// </summary>
    public static string GetUnitName(eUnitID unitID)
    {
        switch (unitID)
        {
            case eUnitID.Gargantuanclam: return Locale.Text("거대 조개");
            case eUnitID.Forager: return Locale.Text("킹크랩");
            case eUnitID.Unicorn: return Locale.Text("유니콘");
            case eUnitID.Warriortt: return Locale.Text("거북 전사");
            case eUnitID.Eldercactosewose: return Locale.Text("선인장");
            case eUnitID.Xxcrab: return Locale.Text("거대 가재");
            case eUnitID.Golem: return Locale.Text("스톤 골렘");
            case eUnitID.Hunternewx: return Locale.Text("나가 헌터");
            case eUnitID.Sylphxx: return Locale.Text("실프");
            case eUnitID.Greateogre: return Locale.Text("오거");
            case eUnitID.Xoverlordbow: return Locale.Text("오크 정예 궁수");
            case eUnitID.Tyrserker: return Locale.Text("버서커");
            case eUnitID.Armouredtroll: return Locale.Text("트롤킹");
            case eUnitID.Brazierimp: return Locale.Text("임프");
            case eUnitID.Maiden: return Locale.Text("나가 마법사");
            case eUnitID.Major: return Locale.Text("나가 족장");
            case eUnitID.Marksmanewx: return Locale.Text("나가 궁수");
            case eUnitID.White: return Locale.Text("나가 제사장");
            case eUnitID.Bloodwarrior: return Locale.Text("광전사");
            case eUnitID.Horsearcher: return Locale.Text("기마 궁수");
            case eUnitID.Cleric: return Locale.Text("이교도 사제");
            case eUnitID.Goblinking: return Locale.Text("고블린 킹");
            case eUnitID.Prowler: return Locale.Text("여도적");
            case eUnitID.Sorceressmn: return Locale.Text("나가 마술사");
            case eUnitID.Siegeyeti: return Locale.Text("공성 설인");
            case eUnitID.Forestwardenbow: return Locale.Text("이교도 궁수");
            case eUnitID.Eldershaman: return Locale.Text("샤먼");
            case eUnitID.Decimator: return Locale.Text("중갑 학살자");
            case eUnitID.Boneshooter: return Locale.Text("본 슈터");
            case eUnitID.Elderlichlord: return Locale.Text("엘더 리치");
            case eUnitID.Slitherblade: return Locale.Text("슬리셔");
            case eUnitID.Soulshooter: return Locale.Text("소울 슈터");
            case eUnitID.Warlockx: return Locale.Text("워락");
            case eUnitID.Emperor: return Locale.Text("엠페러");
            case eUnitID.Prophetoflight: return Locale.Text("이교도 대사제");
            case eUnitID.Heavyprotector: return Locale.Text("중갑병");
            case eUnitID.Hummingbird: return Locale.Text("석궁병");
            case eUnitID.Efraim: return Locale.Text("다크 어쌔신");
            default: return unitID.ToString();
        }
    }

    /// <summary>
    /// The characterInfo of the first ally whose userNo equals the local user's number, or null. It
    /// reads characterInfo on every ally it visits.
    /// </summary>
    public UserCharacterInfo GetMineHero()
    {
        for(int i = 0; i < allyList.Count; ++i)
        {
            if(allyList[i].characterInfo.userNo == DataManager.Instance.GetUserNo())
            {
                return allyList[i].characterInfo;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Nine slots numbered 0–8. Slot 4 is the boss; the others keep InfinityDungeonEnemyInfo's
    /// default level.
    /// </summary>
    void SetInfinityDungeonEnemyList()
    {
        InfinityDungeonEnemy info = new InfinityDungeonEnemy();
        infinityDungeonEnemy.Add(info);
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 0 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 1 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 2 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 3 });
        info.list.Add(new InfinityDungeonEnemyInfo() { level = eUnitLevelType.InfinityDungeonBoss, position = 4 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 5 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 6 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 7 });
        info.list.Add(new InfinityDungeonEnemyInfo() { position = 8 });
    }

    /// <summary>
    /// Appends 28 boss IDs; a second Init call appends them again.
    /// </summary>
    void SetInfinityBossList()
    {
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dshaman2);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dmara43);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Minotaur);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Siegeyeti);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Titaniumdrake);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dchaoswyvern);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dwatergod);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dwyvern);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Woseancient);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Ddestroyer);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Wosearch);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Warriortt);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Warmonger);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Ddemondespot);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Goblinking);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Goblinravager);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Emperor);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Destroyer);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Decimator);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Deathmarshal);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Deathlord);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Grimknight);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Blackknight);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dgoliath);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dlordofthedeep);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dmystic);        
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dxfireshaman);
        infinityDungeonBoss.Add(Sysanex.eUnitID.Dfireshaman3);
    }
    /// <summary>
    /// Linear membership test on the boss list.
    /// </summary>
    bool IsInfinityDungeonBoss(eUnitID unitID)
    {
        for(int i = 0; i < infinityDungeonBoss.Count; ++i)
        {            
            if (infinityDungeonBoss[i] == unitID) return true;
        }
        return false;
    }

    /// <summary>
    /// Loop upper bounds are exclusive. For example, 313 to 372 gives 60 IDs, while
    /// IsInfinityDungeonEnemy's range includes 373. In total the melee pool gets 77 IDs (60 + 10 +
    /// 2 + 5) and the range pool 12 from loops plus 5 named IDs.
    /// </summary>
    void SetInfinityDungeonMonster()
    {
        for (int i = 313; i < 373; ++i)
        {
            infinityDungeonMonsterMelee.Add((eUnitID)i);
        }
        for(int i = 398; i < 408; ++i)
        {
            infinityDungeonMonsterMelee.Add((eUnitID)i);
        }
        for (int i = 103; i < 105; ++i)
        {
            infinityDungeonMonsterMelee.Add((eUnitID)i);
        }
        for (int i = 386; i < 391; ++i)
        {
            infinityDungeonMonsterMelee.Add((eUnitID)i);
        }

        for (int i = 498; i < 505; ++i)
        {
            infinityDungeonMonsterRange.Add((eUnitID)i);
        }
        for (int i = 479; i < 482; ++i)
        {
            infinityDungeonMonsterRange.Add((eUnitID)i);
        }
        for (int i = 518; i < 520; ++i)
        {
            infinityDungeonMonsterRange.Add((eUnitID)i);
        }
        infinityDungeonMonsterRange.Add(Sysanex.eUnitID.Dsatyrarcher);
        infinityDungeonMonsterRange.Add(Sysanex.eUnitID.Baroncrossbow);
        infinityDungeonMonsterRange.Add(Sysanex.eUnitID.Hummingbird);
        infinityDungeonMonsterRange.Add(Sysanex.eUnitID.Banebow);
        infinityDungeonMonsterRange.Add(Sysanex.eUnitID.Xoverlordbow);
    }
}
