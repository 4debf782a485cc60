/// <summary>
/// Plain enumerations shared across the game for units, skills, effects, items, stores, menus,
/// message boxes, guilds and server calls, with no logic of their own. Except eLayerType,
/// eLevelUpReward and eUnitAttribute, every enum numbers its members implicitly from 0 in written
/// order. A member's value is therefore its position, and inserting one before the end renumbers
/// every member after it. In the implicitly numbered enums, a closing Max or Count member equals
/// the number of members before it. Names shared between enums often carry different numbers, so
/// converting from one enum to another by value does not keep the name.
/// </summary>
public enum eConditionToUse
{
    None,
    BelowValue,
}

public enum eConsumeType
{
    SpecialConsumeItem,
    Portion,
}

public enum eDamageType
{
    None,
    PhysicsDamage,
    MagicDamage,
    Heal,
}

public enum eDialogDirection
{
    LEFT,
    RIGHT,
}

/// <summary>
/// Values run NONE 0, STEP1_LEFT 1, STEP1_RIGHT 2, STEP2_RIGHT 3, STEP2_LEFT 4, STEP3_LEFT 5; the
/// left and right order swaps between step 1 and step 2.
/// </summary>
public enum eDialogStep
{
    NONE,
    STEP1_LEFT,
    STEP1_RIGHT,
    STEP2_RIGHT,
    STEP2_LEFT,
    STEP3_LEFT,
}

public enum eDungeonType
{
    Swamp,
    DragonLair,
    Hell,
}

public enum eEffectContainerType
{
    Head,
    Body,
}

/// <summary>
/// None is 0, and Max is 116, one past HitCritical at 115; Slash01 to Slash12 are 57 to 68. Several
/// names also appear in eSkillEffectType with other numbers, for example Clean is 102 here but 9
/// there.
/// </summary>
public enum eEffectType
{
    None,
    Bullet,
    ArcaneFlash2,
    FireballFlash,
    GreenfireFlash,
    GreenFireExplosion,
    HitEffect3,
    IceExplosion,
    ElectricExplosion,
    SleepyEffect,
    DarkExplosion,
    DeathExplosion,
    LightningBolt,
    HolyDefense,
    RedSparkleShield,
    BlueSparkleShield,
    CFX3_Hit_SmokePuff,
    FX_Gore,
    RageOfBlood,
    Gigantic,
    GroundImpact,
    GroundRockHit,
    PoisonCloud,
    CFX_SpikyAura_Character,
    StunEffect,
    HitEffect1,
    FireRain,
    VisionBuff,
    MagicArrow,
    BlackHole,
    BlackHoleExplosion,
    Blind,
    HitReduce,
    FireBreath,
    CFX3_IceBall_A,
    CFX3_LightBall_A,
    HolyFlash,
    RainbowExplosion,
    FireballExplosion,
    ArcaneFlash,
    ArcaneFlashExplosion,
    Lightning,
    MegaFire,
    LightningBall,
    Howl,
    LightningFlashExplosion,
    HealEffect1,
    RegenBuff,
    ArrowFX_Fire,
    Arrow1,
    Spear,
    BlueLaserObj,
    BloodEffect1Flash,
    WaterMissle,
    WaterMissleExplosion,
    PoisonMissile,
    PoisonExplosion,
    Slash01,
    Slash02,
    Slash03,
    Slash04,
    Slash05,
    Slash06,
    Slash07,
    Slash08,
    Slash09,
    Slash10,
    Slash11,
    Slash12,
    CFX4_PlasmaBall,
    Bomb,
    Bolt,
    ElvenArrow,
    BombExplosion,
    MagicMissile,
    ConfusionEffect,
    MajorHealEffect,
    CaptivateEffect,
    RainbowBall,
    BigFireBall,
    BigFireBallExplosion,
    ProvocationEffect,
    SkillPointEffect,
    MegaDarkExplosion,
    Meteo,
    MeteoExplosion,
    FireRock,
    FireRockExplosion,
    FireArea,
    MagicRing,
    DarkBoltExplosion,
    DarkSoulMissile,
    DarkSoulExplosion,
    EarthFissure,
    FireHorseMassive,
    WaterHorseMassive,
    BloodExplosion,
    IceHammer,
    FireGroundExplosion,
    GodShield,
    GodShieldLow,
    GodShieldMid,
    Clean,
    DotHeal,
    BloodLust,
    DarkSoul,
    Smoke,
    SkullMissile,
    SkullMissileExplosion,
    DarknessArrow,
    DarknessArrowExplosion,
    Blessing,
    LevelUpEffect,
    LevelUpEffect2,
    LevelUpEffect3,
    HitCritical,
    Max,
}

public enum eEmoticonType
{
    Smile1,
    Shocking1,
    Boring1,
    Smile2,
    Angry1,
    Angry2,
    Sad1,
    Smile3,
    Confused1,
}

/// <summary>
/// Weapon, Armor and Accessory are 0 to 2 here but 2 to 4 in eItemSellOption, so the same names
/// differ by 2.
/// </summary>
public enum eEquipmentCategoryType
{
    Weapon,
    Armor,
    Accessory,
}

/// <summary>
/// None is 0 and the default; the slots Weapon to Ring run 1 to 9.
/// </summary>
public enum eEquipmentType
{
    None,
    Weapon,
    Helmet,
    Armor,
    Pants,
    Boots,
    Glove,
    Necklace,
    Trinket,
    Ring,
}

public enum eFadeEffectType
{
    Screen,
    Mesh,
}

public enum eFadeType
{
    FadeIn,
    FadeOut,
}

/// <summary>
/// Max, 4, equals the member count before it; Stage and PvP are 1 and 2 here but 0 and 1 in
/// eGameType.
/// </summary>
public enum eFormationType
{
    All,
    Stage,
    PvP,
    AutoExplorer,
    Max,
}

public enum eGameMarketType
{
    Normal,
    Special,
}

public enum eGamePrefabType
{
    Unit,
    Bullet,
    CombatText,
    Effect,
    UI,
}

/// <summary>
/// Max is 8, the number of game types before it; InfinityDungeon, the last real member, is 7.
/// </summary>
public enum eGameType
{
    Stage,
    PvP,
    Dungeon,
    WorldMapDungeon,
    TestMatch,
    GuildHeadHeroBattle,
    GuildEliteBattle,
    InfinityDungeon,
    Max,
}

public enum eGetMoveDirection
{
    SE,
    SW,
    N,
    S,
}

/// <summary>
/// Steps run from Welcome1 at 0 to StageClear2 at 21, with Max at 22.
/// </summary>
public enum eGuideStep
{
    Welcome1,
    Welcome2,
    Welcome3,
    Welcome4,
    Welcome5,
    Welcome6,
    QuestOpen1,
    QuestOpen2,
    QuestOpenComplete1,
    QuestOpenComplete2,
    QuestOpenComplete3,
    AutoQuest1,
    AutoQuest2,
    AutoQuestComplete1,
    HeroLevelUp1,
    HeroLevelUp2,
    HeroLevelUp3,
    HeroLevelUpComplete1,
    HeroLevelUpComplete2,
    HeroLevelUpComplete3,
    StageClear1,
    StageClear2,
    Max,
}

/// <summary>
/// The first eight members form two groups of four in the same defence, magic defence, vitality,
/// attack order as eUserResearchType, at 0 to 3 and 4 to 7; the two ticket-hold members are 8 and 9
/// and Max is 10.
/// </summary>
public enum eGuildMasterResearchItem
{
    IncreasePhysicsDefenceStage,
    IncreaseMagicDefenceStage,
    IncreaseVitalitysDefenceStage,
    IncreaseAttackDefenceStage,
    IncreasePhysicsDefenceWorldMapDungeon,
    IncreaseMagicDefenceWorldMapDungeon,
    IncreaseVitalitysDefenceWorldMapDungeon,
    IncreaseAttackDefenceWorldMapDungeon,
    IncreaseMaximumDungeonTicketHold,
    IncreaseMaximumPvPTicketHold,
    Max,
}

public enum eHPAffectType
{
    Damage,
    Heal,
    Regen,
}

public enum eHeroMenu
{
    Main,
    DPS,
    TeamManagement,
    HeroInfo,
}

public enum eInventoryType
{
    Inventory,
    Storage,
}

/// <summary>
/// Rune and Jewel are 0 and 1, the equipment categories 2 to 4, and QualityC to QualityS 5 to 8, in
/// the same C, B, A, S order that eUpgradeRange numbers 0 to 3.
/// </summary>
public enum eItemSellOption
{
    Rune,
    Jewel,
    Weapon,
    Armor,
    Accessory,
    QualityC,
    QualityB,
    QualityA,
    QualityS,
}

/// <summary>
/// The two ordering directions come first as 0 and 1; the four sort keys follow as 2 to 5.
/// </summary>
public enum eItemSortOption
{
    OrderByDesc,
    OrderByAsc,
    OptionItemType,
    OptionItemQuality,
    OptionItemReinforceLevel,
    OptionItemLock,
}

public enum eItemType
{
    Rune,
    Equipment,
    Material,
    Consumeable,
    Artifact,
    Jewel,
}

/// <summary>
/// The first six members have explicit values with gaps at 3, 6 and 7, matching the indices Unity
/// gives its built-in layers of those names; after Unit at 8 the rest count on implicitly, so Popup
/// is 9 and RVUI is 25, inside Unity's layer range of 0 to 31.
/// </summary>
public enum eLayerType
{
    Default = 0,
    TransparentFX = 1,
    IgnoreRaycast = 2,
    Water = 4,
    UI = 5,
    Unit = 8,
    Popup,
    MessageBox,
    SystemPopup,
    Graph,
    NGUIEffect,
    WorldMap,
    WorldMapUI,
    WorldMapUnit,
    MessageBoxBack,
    WorldMapMenuUI,
    WorldMapUI2,
    GuildUI,
    GuildUIUnit,
    GuildNameUI,
    ModalUI,
    MoveUI,
    RVUI,
}

public enum eLeaderBoardType
{
    STAGE_CLEAR_RANKING,
    UserLevel,
}

/// <summary>
/// None is 0; the increase and decrease kinds run 1 to 17 in written order.
/// </summary>
public enum eLevelUpIncreaseType
{
    None,
    StunDurationTimeIncrease,
    DamageIncrease,
    CoolTimeDecrease,
    TargetCountIncrease,
    SkillDurationTimeIncrease,
    AttackSpeedIncrease,
    MaxHPIncrease,
    DamageDecrease,
    HealAmountIncrease,
    HealAmountPercentIncrease,
    EnemyHitRateReduce,
    HPReduceRate,
    DamageReflectRate,
    HPSteelRate,
    HitCriticalRateIncrease,
    FixedDamage1Increase,
    FixedDamage2Increase,
}

/// <summary>
/// Numbering starts at 1, so StageSilverGain is 1, TicketChargingDecrease is 10 and Max is 11; no
/// member has the value 0, which is what an unassigned field of this type holds.
/// </summary>
public enum eLevelUpReward
{
    StageSilverGain = 1,
    QuestSilverGain,
    StageGoldGain1,
    AttendanceGoldGain1,
    MineGoldGain1,
    RebirthPointGain,
    StageGoldGain2,
    AttendanceGoldGain2,
    MineGoldGain2,
    TicketChargingDecrease,
    Max,
}

public enum eLoadingDataResult
{
    Loading,
    Done,
    Error,
}

public enum eLootWhere
{
    All,
    WorldMapDungeon,
}

public enum eMagicCubeProductID
{
    SocketJewelry,
    SocketJewelry2,
    PromoteStoneToSoulDust,
    Max,
}

/// <summary>
/// WorldMap takes 0 here, so every name shared with eMainMenu is one higher: Hero is 1 here and 0
/// there, Store 6 here and 5 there; Max is 7.
/// </summary>
public enum eMainManu
{
    WorldMap,
    Hero,
    Quest,
    Inventory,
    Artifact,
    PvP,
    Store,
    Max,
}

/// <summary>
/// There is no WorldMap and no Max member; Hero through Store are 0 to 5.
/// </summary>
public enum eMainMenu
{
    Hero,
    Quest,
    Inventory,
    Artifact,
    PvP,
    Store,
}

/// <summary>
/// Nine research kinds are numbered 0 to 8, with Max at 9.
/// </summary>
public enum eMasterResearchType
{
    StoreFreeGoldAmountIncrease,
    AutoExtractNeedGoldDecrease,
    AutoLevelUpNeedJewelDecrease,
    StageGoldIncrease,
    Game3xSpeedDurationIncrease,
    MagicItemChangeB,
    MagicItemChangeA,
    DungeonTicketMaxHoldIncrease,
    PvPTicketMaxHoldIncrease,
    Max,
}

/// <summary>
/// Confirm is 0 and so the default.
/// </summary>
public enum eMessageBoxResult
{
    Confirm,
    Cancel,
    Close,
}

/// <summary>
/// None is 0 and the default; members count up to Youtube at 106, and with no Max member, appending
/// after Youtube keeps existing values while inserting elsewhere shifts them.
/// </summary>
public enum eMessageBoxType
{
    None,
    AutoEquipItem,
    ItemSortOption,
    ItemSellFilter,
    ItemSell,
    AutoMagicExtractionItem,
    SimpleConfirm,
    SimpleOK,
    NeedAssetQuestion,
    NotEnoughAssetConfirm,
    AllHeroList,
    SkillInfo,
    RebirthConfirm,
    Setting,
    SettingPerformance,
    SettingSound,
    SettingPush,
    SettingContact,
    SettingAccount,
    SettingDeviceChange,
    SettingLanguage,
    MyAssetList,
    RuneStatInfo,
    ItemReinforce,
    ItemSynthesis,
    ItemPromotion,
    ItemConvert,
    SynthesisItemSelect,
    ReinforceProgress,
    HeroPromotion,
    ItemShop,
    MyArtifactList,
    ArtifactShop,
    NotEnoughItemConfirm,
    Ranking,
    ShowUserInfo,
    BattleLog,
    PurchaseConfirm,
    PvPReward,
    MailBox,
    Archivement,
    SingleItemSell,
    TipDetailInfo,
    SettingNickname,
    SettingNicknamePay,
    SettingUserInfo,
    SettingUserIcon,
    Mission,
    RandomBoxOpen,
    HeroPromotionProgress,
    ItemPromotionProgress,
    AccountList,
    HeroReset,
    RespectLog,
    AutoBattleResult,
    AutoLevelUp,
    HeroLevelPowerUp,
    SettingGame,
    Review,
    ItemUpgradeInfo,
    WorldMapDungeon,
    SettingCoupon,
    AlchemistCamp,
    SelectPotionUI,
    BillingProgress,
    SyncToServer,
    AutoExtract,
    WorldMapNPCUpgrade,
    SpecialMarket,
    Notice,
    Community,
    AttendanceReward,
    SocketItemSelect,
    ConfirmSelectServer,
    Smithy,
    SelectLanguage,
    HeroMaxStat,
    MagicCube,
    CubeItemSelect,
    MagicCubeProgress,
    AllEquipment,
    GuildList,
    SearchGuild,
    CreateGuild,
    GuildManage,
    GuildExpLog,
    ChangeRepresentationHero,
    GuildDetailInfo,
    UserResearchLog,
    GuildRanking,
    GuildBattleReward,
    GuildBattleLog,
    GuildBattleSearch,
    GuildBattleFormation,
    SearchGuildBattleProgress,
    GuildBattleHelp,
    GuildBattleActivityLog,
    GuildMemberBattleFormation,
    GuildResearchRanking,
    GuildEliteBattleSelectMember,
    GuildEliteBattleSquad,
    Guildlnfo,
    ItemReinforceTest,
    WorldMapInfinityDungeon,
    BuffItemControl,
    Credit,
    Youtube,
}

public enum eMinerType
{
    ProbationaryMiner,
    Miner,
    ExpertMinder,
}

/// <summary>
/// QuestOpen is 0 and MissionAllClear 22, with Max at 23; ReQuestOpen and ReSetQuestAuto sit at 14
/// and 15, apart from QuestOpen and SetQuestAuto at 0 and 1.
/// </summary>
public enum eMissionID
{
    QuestOpen,
    SetQuestAuto,
    HeroLevelUp,
    AutoEquipItem,
    RuneEquip,
    ItemExtract,
    ItemReinforce,
    StageClear,
    Rebirth,
    HeroReinforce,
    HeroSkillLevelUp,
    HeroPromote,
    HeroPurchase,
    HeroFormation,
    ReQuestOpen,
    ReSetQuestAuto,
    HeroAutoLevelUp,
    DungeonClear,
    ArtifactPurchase,
    ArtifactAllocate,
    FreeGameSpeedUse,
    BeginnerPvP,
    MissionAllClear,
    Max,
}

/// <summary>
/// None is 7, after the seven spots 0 to 6, and Max is 8; the default value 0 is Garden, not None.
/// </summary>
public enum eNPCSpotID
{
    Garden,
    Forest,
    AlchemistWorkshop,
    WorkerBase,
    Smithy,
    SpecialShop,
    Castle,
    None,
    Max,
}

public enum eNPCState
{
    Idle,
    Move,
}

public enum eOptionControl
{
    Button,
    Slider,
}

/// <summary>
/// Eleven options are numbered 0 to 10, from GamePerformance to SeasonBestUserDisplay.
/// </summary>
public enum eOptionType
{
    GamePerformance,
    EffectSoundOnOff,
    EffectSoundVolume,
    BackgroundSoundOnOff,
    BackgroundSoundVolume,
    GameLanguage,
    PushArlamOnOff,
    CombatShowText,
    CombatTextSize,
    AutoSaveDelay,
    SeasonBestUserDisplay,
}

/// <summary>
/// Auto is 0 and the default; None is 4, the last member.
/// </summary>
public enum ePosDirection
{
    Auto,
    Center,
    Left,
    Right,
    None,
}

public enum ePvPMenu
{
    Dungeon,
    PvP,
}

/// <summary>
/// Calls are numbered by position from GetNewAppURL at 0, with SaveUserData at 7,
/// RequestGetAttendanceReward at 76 and Max at 77.
/// </summary>
public enum eServerAPIType
{
    GetNewAppURL,
    GetDownloadURL,
    CheckConnect,
    GetVersion,
    LoadAccountData,
    GetServerTime,
    LoadUserData,
    SaveUserData,
    SendEventInfo,
    SearchPvP,
    SearchGuildBattle,
    SendPvPWin,
    SendGuildBattleWin,
    RankingList,
    GuildRankingList,
    GetUserInfo,
    SetBlock,
    GetPvPInfo,
    GetGuildBattleInfo,
    GetMyPvPInfo,
    GetRefreshMyPvPInfo,
    BattleLogList,
    GuildBattleLogList,
    VertifyBilling,
    GetPvPRewardInfo,
    GetGuildBattleRewardInfo,
    DeleteMail,
    GetEventList,
    SendContact,
    SetSendDailyPackage,
    GetAccountList,
    ChangeDevice,
    DoRespect,
    GetRespectLog,
    AdLog,
    RequestOtherStageUser,
    RequestResetOtherStageUser,
    RequestOtherStageUserUpdate,
    RequestSeasonBestUser,
    RequestOtherStageUserClearStageUpdate,
    RequestStageProgress,
    RequestWorldMapBattleFriendList,
    RequestCoupon,
    GetServerAccountList,
    GetMainServerURL,
    GetServerInfo,
    GetEventServerInfo,
    SetGetAttendanceReward,
    SendQuickMessage,
    RequestGuildList,
    CreateGuild,
    ChangeGuild,
    RequestGuildJoin,
    RequestGuildRequestJoinDecision,
    RequestGuildChatList,
    RequestGuildChatSend,
    RequestGuildInfo,
    RequestLeaveGuild,
    RequestSetGuildMaster,
    RequestGuildRequestJoinList,
    RequestGuildExperienceLog,
    RequestChangeRepresentationHero,
    RequestGuildResearchInfo,
    RequestGuildResearchLevelUp,
    RequestGuildResearchAbort,
    RequestGuildDetailInfo,
    RequestGuildArmy,
    SaveGuildDefaultBattlePosition,
    SaveGuildBattlePosition,
    ConsumeGuildBattleTicket,
    RequestGuildMemberFormation,
    RequestGuildBattleActivityLog,
    CheckDoGuildBattle,
    RequestSetGuildBattleEliteSquad,
    RequestGuildCurrentBattleInfo,
    RequestGuildAttendanceInfo,
    RequestGetAttendanceReward,
    Max,
}

/// <summary>
/// Success is 0, so an unassigned eServerResult reads as Success.
/// </summary>
public enum eServerResult
{
    Success,
    NotFound,
    ERROR,
}

/// <summary>
/// None is 0 and the default; Stun2 is 26, placed last rather than next to Stun at 1.
/// </summary>
public enum eSkillEffectType
{
    None,
    Stun,
    InvincibleAll,
    InvinciblePhysics,
    InvincibleMagic,
    ReduceDamage,
    AttackSpeedUp,
    AttackDamageReduce,
    Chilling,
    Clean,
    BloodLust,
    DotHeal,
    Blessing,
    AllDamageHitRateReduce,
    PoisonCloud,
    DamageReflect,
    RageOfBlood,
    Gigantic,
    HPSteel,
    LastHit,
    HitCritical,
    IgnoreArmor,
    FixedDamage1,
    HitRateReduce,
    ToughRateReduce,
    HealEffectRateReduce,
    Stun2,
}

/// <summary>
/// None is the last member, 6, so the default value 0 is Active rather than None.
/// </summary>
public enum eSkillType
{
    Active,
    ActiveDebuff,
    Passive,
    Buff,
    Debuff,
    ActiveStand,
    None,
}

public enum eSkillUIType
{
    ReadySkillList,
    HaveSkillList,
}

/// <summary>
/// Digits in names are not values: BlessingJewel130 is 7, Potion10A1 to Potion10A5 are 12 to 16,
/// Potion10B1 to Potion10B5 are 17 to 21, and Max is 26.
/// </summary>
public enum eSpecialMarketItemID
{
    Sword1,
    Staff1,
    Bow1,
    Sword2,
    Staff2,
    Bow2,
    BlessingJewel10,
    BlessingJewel130,
    Honor100,
    Honor200,
    WorldMapResetTicket2,
    WorldMapResetTicket5,
    Potion10A1,
    Potion10A2,
    Potion10A3,
    Potion10A4,
    Potion10A5,
    Potion10B1,
    Potion10B2,
    Potion10B3,
    Potion10B4,
    Potion10B5,
    DragonHeart20,
    AcientStone20,
    SoulOfTheDead20,
    OblivionBead,
    Max,
}

public enum eStatValueCalcType
{
    Value,
    Percentage,
    Max,
}

public enum eStatValueType
{
    Long,
    Float,
}

/// <summary>
/// Members are numbered by position, so amounts in names are not their values: Jewel4_80 is 57,
/// Honor10 is 69, and Max is 94, one past DoubleJewelEvent at 93.
/// </summary>
public enum eStoreItemID
{
    FreeSpeed2X,
    FreeCoin,
    RandomRuneB,
    RandomWeaponB,
    RandomArmorB,
    RandomAccessoryB,
    StageJump100A,
    GoldToSilver1,
    GoldToSilver2,
    GoldToSilver3,
    GoldToSilver4,
    GoldToSilver5,
    BlessingJewel,
    StageJump100B,
    IncreaseMaxCountForDungeonTicket,
    IncreaseMaxCountForPvPTicket,
    RandomRuneAS1,
    RandomWeaponAS1,
    RandomArmorAS1,
    RandomAccessoryAS1,
    PaidSpeed2X,
    RandomRuneAS2,
    RandomWeaponAS2,
    RandomArmorAS2,
    RandomAccessoryAS2,
    JewelToGold1,
    JewelToGold2,
    JewelToGold3,
    JewelToGold4,
    LiteDailyJewelPackage,
    DailyJewelPackage,
    StarterPackage1,
    StarterPackage2,
    BlessingJewelPackage,
    CashToJewel1,
    CashToJewel2,
    CashToJewel3,
    CashToJewel4,
    CashToJewel5,
    CashToJewel6,
    AdvertisementSpeed3X,
    Speed3x1,
    Speed3x2,
    HonorSpeed3x1,
    HonorResetTicket,
    JewelResetTicket,
    RandomJewel1,
    RandomJewel2,
    RandomJewel3,
    Welcome,
    JewelPack,
    AutoBattle6Hour,
    StatReset,
    EventPackage,
    EventPackage2,
    EventPackage3,
    EventPackage4,
    Jewel4_80,
    Jewel4_220,
    Jewel4_1300,
    Jewel5,
    JewelBlessingJewelPack1,
    Jewel4_6500,
    AutoBattleFlatrate,
    AutoFastPitchFlatrate,
    AntiSealFlatrate,
    NoAdFlatrate,
    NoAdFlatrateEvent,
    DoubleGoldJewelFlatrate,
    Honor10,
    Honor30,
    Honor240,
    Honor600,
    Honor1000,
    Honor2000,
    Honor3000,
    Honor5000,
    Honor10000,
    GoldFlatrate,
    GoldFlatrate30,
    GoldFlatrate20,
    GoldFlatrate10,
    GoldFlatrate5,
    JewelGuild,
    JewelEpicSurpport,
    JewelLegendSurpport,
    JewelFlatrate,
    JewelFlatrate30,
    JewelFlatrate20,
    JewelFlatrate10,
    JewelFlatrate5,
    JewelEvent2000,
    DoubleJewel,
    DoubleJewelEvent,
    Max,
}

public enum eStoreType
{
    FreeShop,
    GoldShop,
    HonorShop,
    JewelShop,
    CashShop,
    FunctionItem,
}

public enum eSwipeDirection
{
    Left,
    Right,
    Up,
    Down,
}

/// <summary>
/// Enemy is 1 and Ally 2, the reverse of eUnitAttribute, where Ally is 1 and Enemy 2.
/// </summary>
public enum eTargetType
{
    None,
    Enemy,
    Ally,
    Self,
}

public enum eToastMessage
{
    FullInventory,
    FullStorage,
    NotEnoughAsset,
    NotEnoughMaterial,
    OccurError,
}

public enum eToastType
{
    NormalMessage,
    CenterMessage,
    EventMessage,
    WorldMapMessage,
}

public enum eURLType
{
    Notice,
    CommunityQuickMessage,
}

/// <summary>
/// Values are distinct powers of two, so members can be combined with bitwise OR and tested with
/// AND; without the Flags attribute, ToString of a combination such as Ally | Enemy, 3, gives "3".
/// </summary>
public enum eUnitAttribute
{
    None = 0,
    Ally = 1,
    Enemy = 2,
    NPC = 4,
}

/// <summary>
/// Normal is 0; Hero, 5, sits between InfinityDungeonBoss and WorldMapDungeonBoss.
/// </summary>
public enum eUnitLevelType
{
    Normal,
    Elite,
    StageBoss,
    DungeonBoss,
    InfinityDungeonBoss,
    Hero,
    WorldMapDungeonBoss,
    WorldBoss,
}

/// <summary>
/// NONE is 0 and the default; from SKILL at 10, each SKILLn is followed by its CASTING_SKILLn, so
/// SKILL1 is 11 and CASTING_SKILL1 12, up to CASTING_SKILL3 at 16.
/// </summary>
public enum eUnitState
{
    NONE,
    IDLE,
    PAUSE,
    MOVE,
    RETURN,
    ATTACK,
    ATTACKING,
    DIE,
    DEAD,
    WAIT,
    SKILL,
    SKILL1,
    CASTING_SKILL1,
    SKILL2,
    CASTING_SKILL2,
    SKILL3,
    CASTING_SKILL3,
}

/// <summary>
/// Ally is 0 and Enemy 1 here, while eUnitAttribute gives them 1 and 2.
/// </summary>
public enum eUnitTeam
{
    Ally,
    Enemy,
}

/// <summary>
/// Grades are numbered C 0, B 1, A 2, S 3, so comparing values orders them C &lt; B &lt; A &lt; S.
/// </summary>
public enum eUpgradeRange
{
    C,
    B,
    A,
    S,
}

/// <summary>
/// Stage kinds are 0 to 3 and dungeon kinds 4 to 7 in the same order, so each dungeon kind is its
/// stage kind plus 4; Max is 8.
/// </summary>
public enum eUserResearchType
{
    StageDefence,
    StageMDefence,
    StageVitality,
    StageAttack,
    DungeonDefence,
    DungeonMDefence,
    DungeonVitality,
    DungeonAttack,
    Max,
}

public enum eWeaponType
{
    None,
    Sword,
    Bow,
    Staff,
}

public enum eWorkerState
{
    Empty,
    Working,
}

/// <summary>
/// Storage, the single member, is 0 and so also the default.
/// </summary>
public enum eWorldMapMenu
{
    Storage,
}

public enum eWorldMapObjectType
{
    MineWagon,
    LumberBox,
    FlowerBox,
    WorkerBase,
}

public enum eActivePopupType
{
    None,
    MessageBox,
}

public enum eAlramType
{
    Mail,
    Archivement,
}

/// <summary>
/// Twelve ids are numbered 0 to 11, from ClearStage to TeamMember.
/// </summary>
public enum eArchivementID
{
    ClearStage,
    ClearBossStage,
    ClearDungeon,
    RebirthCount,
    RebirthPoint,
    NormalPvPWin,
    SeasonPvPWin,
    BeginnerPvPWin,
    IntermediatePvPWin,
    ExpertPvPWin,
    ArtifactList,
    TeamMember,
}

/// <summary>
/// The counts in names are not values; STAGE_CLEAR_10 to STAGE_CLEAR_500 are 0 to 4.
/// </summary>
public enum eArchivementType
{
    STAGE_CLEAR_10,
    STAGE_CLEAR_50,
    STAGE_CLEAR_100,
    STAGE_CLEAR_300,
    STAGE_CLEAR_500,
}

public enum eArmorType
{
    None,
    Fabric,
    Leather,
    Chain,
    Plate,
}

/// <summary>
/// This enum and eArtifactType both have twelve members numbered 0 to 11, and their last three
/// share names and values: StageJump 9, WorldMapDungeonTimer 10, GoldenFishingNeedle 11.
/// </summary>
public enum eArtifactAbilityType
{
    HPRecoveryWhenStageClear,
    DeadHeroHPRecoveryWhenStageClear,
    GameSpeedUpDurationIncrease,
    QuestRewardIncrease,
    QuestOpenCostDecrease,
    SilverDropRateIncrease,
    MeleeAttackIncrease,
    RangeAttackIncrease,
    MageAttackIncrease,
    StageJump,
    WorldMapDungeonTimer,
    GoldenFishingNeedle,
}

public enum eArtifactType
{
    AncientScroll,
    ReviveBook,
    MagicTimer,
    PiggyBank,
    RuneScroll,
    SilverDrop,
    AncientSword,
    AncientBow,
    AncientStaff,
    StageJump,
    WorldMapDungeonTimer,
    GoldenFishingNeedle,
}

public enum eAtlasType
{
    UIIcon,
    ShopIcon,
    SpellIcon1,
    SpellIcon2,
    SpellIcon3,
    EtcIcon,
}

public enum eBuffMenuType
{
    Speed,
    Pause,
    AutoLevelUp,
    AutoExtract,
    StageGold2x,
}

public enum eBuffType
{
    None,
    Buff,
    Debuff,
}

public enum eBulletType
{
    Bullet,
    Direct,
    FlyToGoal,
    FlyToDirection,
    CurveToGoal,
    DelayDamage,
}

public enum eCharacterStatType
{
    All,
    HeroAbility,
    Equipment,
    Etc,
}

public enum eColor
{
    White,
    Red,
    Green,
}

public enum eCombatTextType
{
    NormalDamage,
    CriticalDamage,
    Heal,
    Evade,
}

public enum eDungeonStateType
{
    Ready,
    Progress,
    Timeout,
}

/// <summary>
/// Count, 4, equals the number of tabs before it.
/// </summary>
public enum eGuildInfoTab
{
    BattleInfo,
    Attendance,
    Log,
    Achievement,
    Count,
}

/// <summary>
/// Its only member, Attendance, is 0, whereas eGuildInfoTab.Attendance is 1.
/// </summary>
public enum eSubGuildInfoTab
{
    Attendance,
}

public enum eWorldMapInfinityDungeonButton
{
    BattleStart,
    NoBattleInfo,
}

public enum eWorldMapTab
{
    BattleReadyInfo,
    RewardInfo,
}

/// <summary>
/// Open is 0, so an unassigned value reads as Open.
/// </summary>
public enum PopupAnimationType
{
    Open,
    Close,
}
