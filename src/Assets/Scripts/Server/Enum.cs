/*
 * Declares the integer codes the program shares for languages, scenes, platforms, popups, combat,
 * guilds, items, stores and events; it holds only enums and runs no code. Each enum uses int, and
 * a member without an initializer takes the previous value plus one, so wherever no explicit
 * numbers are given, declaration order decides the value. Several enums close with a Max or Count
 * member equal to the number of members before it, usable as an array length or loop bound, while
 * eItemID's Max is only one past its highest ID. Aliases, gaps and a negative member mean an
 * integer does not always map to exactly one name.
 */
namespace Sysanex
{
    /// <summary>
    /// 언어
    /// </summary>
    public enum eSupportLanguage
    {
        /// <summary>
        /// 영어
        /// </summary>
        English = 0,
        /// <summary>
        /// 한국어
        /// </summary>
        Korean,
        /// <summary>
        /// 일본어
        /// </summary>
        Japanese,
        /// <summary>
        /// 중국어
        /// </summary>
        ChineseSimplified,
        /// <summary>
        /// 독일어
        /// </summary>
        German,
        /// <summary>
        /// 러시아어
        /// </summary>
        Russian,
        /// <summary>
        /// 포루투갈어
        /// </summary>
        Portuguese,
        /// <summary>
        /// 폴란드어
        /// </summary>
        Polish,
        /// <summary>
        /// 스페인어
        /// </summary>
        Spanish,
        /// <summary>
        /// 프랑스어
        /// </summary>
        French,
        /// <summary>
        /// 이탈리어
        /// </summary>
        Italian,
        /// <summary>
        /// 인도네시아어
        /// </summary>
        Indonesian,
        /// <summary>
        /// 태국어
        /// </summary>
        Thai,
        /// <summary>
        /// 덴마크어
        /// </summary>
        Danish,
        /// <summary>
        /// 최대치
        /// </summary>
        Max,
    }

    /// <summary>
    /// 씬
    /// </summary>
    public enum eSCENE
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        Start = 0,
        /// <summary>
        /// 게임
        /// </summary>
        Game,
        /// <summary>
        /// 다리
        /// </summary>
        Bridge,
    }

    /// <summary>
    /// 시스템OS
    /// </summary>
    public enum eSystemOS
    {
        /// <summary>
        /// Android = 0, iOS = 1, Window = 2, Mac = 3. There are no initializers, so adding a
        /// platform anywhere but the end renumbers the ones after it. default(eSystemOS) is
        /// Android.
        /// </summary>
        Android,
        iOS,
        Window,
        Mac,
    }

    /// <summary>
    /// 시스템 팝업 타입
    /// </summary>
    public enum eSystemPopupType
    {
        /// <summary>
        /// 쓰지마
        /// </summary>
        None,
        /// <summary>
        /// 커스텀
        /// </summary>
        Custom,
        /// <summary>
        /// 공지
        /// </summary>
        Notice,
        /// <summary>
        /// 강제업뎃
        /// </summary>
        MustUpdate,
        /// <summary>
        /// 업뎃권유
        /// </summary>
        ShallUpdate,
        /// <summary>
        /// 서버연결실패
        /// </summary>
        ErrorConnectToServer,
        /// <summary>
        /// 재시도
        /// </summary>
        RetryConnectToServer,
        /// <summary>
        /// 심각한오류
        /// </summary>
        CriticalError,
        /// <summary>
        /// 재접요청
        /// </summary>
        NeedToReLogin,
        /// <summary>
        /// 계정블록
        /// </summary>
        Block,
        /// <summary>
        /// 계정잠금
        /// </summary>
        Lock,
        /// <summary>
        /// AB다운로드
        /// </summary>
        ABDownload,
        /// <summary>
        /// 서버공지실패
        /// </summary>
        NoticeServerError,
        /// <summary>
        /// 다운로드팝업
        /// </summary>
        NewDownload,
        /// <summary>
        /// 접속종료
        /// </summary>
        GameQuit,
        /// <summary>
        /// 서버점검
        /// </summary>
        ServerMaintance,
        /// <summary>
        /// 접속대기
        /// </summary>
        StandbyConnect,
        /// <summary>
        /// 최대치
        /// </summary>
        Max,
    }

    /// <summary>
    /// 유닛종류
    /// </summary>
    public enum eUnitClass
    {
        /// <summary>
        /// Melee = 0, Mage = 1, Range = 2. A zeroed or unset eUnitClass reads as Melee.
        /// </summary>
        Melee = 0,
        Mage,
        Range,
    }

    /// <summary>
    /// PvP타입
    /// </summary>
    public enum ePvPType
    {
        /// <summary>
        /// The numbers follow declaration order, not the order the names suggest: BeginnerDaily =
        /// 2, ExpertDaily = 3, IntermediateDaily = 4. Comparing these values by size does not rank
        /// them beginner, intermediate, expert.
        /// </summary>
        Normal = 0,
        Season,
        BeginnerDaily,
        ExpertDaily,
        IntermediateDaily,
        TotalServerPvP,
        /// <summary>
        /// Max = 6 is the count of PvP types before it, so it can size a per-type array indexed 0
        /// to 5.
        /// </summary>
        Max,
    }

    /// <summary>
    /// 경험값로그
    /// </summary>
    public enum eGuildExperienceLogType
    {
        /// <summary>
        /// 길드 출석(일반)
        /// </summary>
        MemberAttendance = 0,

        /// <summary>
        /// 길드 출석(5명)
        /// </summary>
        MemberAttendance5,

        /// <summary>
        /// 길드 출석(10명)
        /// </summary>
        MemberAttendance10,

        /// <summary>
        /// 길드 출석(20명)
        /// </summary>
        MemberAttendance20,

        /// <summary>
        /// 길드 길드전 승리
        /// </summary>
        MemberGuildBattleWin,

        /// <summary>
        /// 길드 연구 완료
        /// </summary>
        ResearchCompleted,
    }

    /// <summary>
    /// 연구종류
    /// </summary>
    public enum eResearchType
    {
        /// <summary>
        /// 마스터 연구
        /// </summary>
        Master = 0,

        /// <summary>
        /// 유저 연구
        /// </summary>
        User,
    }

    /// <summary>
    /// 길드 나가기
    /// </summary>
    public enum eLeaveGuildType
    {
        /// <summary>
        /// 직접 나감
        /// </summary>
        Self = 0,

        /// <summary>
        /// 강퇴
        /// </summary>
        Banishment,
    }

    /// <summary>
    /// 길드 가입 결과.
    /// </summary>
    public enum eRequestGuildJoinResult
    {
        /// <summary>
        /// [오픈 길드] 가입 성공
        /// </summary>
        SuccessJoinImmediately = 0,

        /// <summary>
        /// [클로즈 길드] 가입 신청 성공
        /// </summary>
        SuccessRequestJoin,

        /// <summary>
        /// 해당 길드 없음.
        /// </summary>
        Error,
    }

    /// <summary>
    /// 길드 가입 요청 결정 결과.
    /// </summary>
    public enum eRequestGuildRequestJoinDecisionResult
    {
        /// <summary>
        /// 수락 완료
        /// </summary>
        SuccessAccept = 0,

        /// <summary>
        /// 거절 완료
        /// </summary>
        SuccessDenial,

        /// <summary>
        /// 길드 없음.
        /// </summary>
        Error,
    }

    /// <summary>
    /// 레벨업 결과
    /// </summary>
    public enum eResultLevelUpResult
    {
        /// <summary>
        /// 레벨업 완료.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// 포인트 부족.
        /// </summary>
        NotEnoughGuildPoint,

        /// <summary>
        /// 길드 없음.
        /// </summary>
        Error,
    }

    /// <summary>
    /// 스킬
    /// </summary>
    public enum eSkillID
    {
        /// <summary>
        /// Every skill has an explicit value, from 0 through 46 with no gaps, giving 47 skills.
        /// Because each value is pinned, reordering lines changes no number, but a new skill needs
        /// the next free value, 47, to keep the run contiguous.
        /// </summary>
        Blow = 0,
        HPSteel = 1,
        HeroSmash = 2,
        ShieldHit = 3,
        Gigantic = 4,
        EarthQuake = 5,
        Smoke = 6,
        GroundRockHit = 7,
        ThundClap = 8,
        FireHorse = 9,
        WaterHorse = 10,
        PoisonCloud = 11,
        Slaughter = 12,
        LastHit = 13,
        SpikyAura = 14,
        Meteo = 15,
        BigFireBall = 16,
        SkullMissile = 17,
        RageOfBlood = 18,
        RapidShot = 19,
        MultiShot = 20,
        ArrowRain = 21,
        AttackSpeedBuff = 22,
        MagicArrow = 23,
        PhysicsShield = 24,
        MagicShield = 25,
        GodShield = 26,
        MinorHeal = 27,
        IceExplosion = 28,
        ElectricExplosion = 29,
        LightningBolt = 30,
        DarkExplosion = 31,
        BlackHole = 32,
        DeathExplosion = 33,
        Blind = 34,
        DarknessArrow = 35,
        LightExplosion = 36,
        Sleep = 37,
        HolyDefense = 38,
        Clean = 39,
        BloodLust = 40,
        DotHeal = 41,
        Blessing = 42,
        MindControl = 43,
        SunderArmor = 44,
        Extermination = 45,
        MultiPoisonMissile = 46,
    }

    /// <summary>
    /// 마켓
    /// </summary>
    public enum eMarketType
    {
        /// <summary>
        /// GooglePlay = 0, AppStore = 1, OneStore = 2, assigned by order. An unset value reads as
        /// GooglePlay.
        /// </summary>
        GooglePlay,
        AppStore,
        OneStore,
    }

    /// <summary>
    /// Two-outcome purchase result: Purchased = 0, Cancelled = 1.
    /// </summary>
    public enum ePurchaseResult
    {
        Purchased,
        /// <summary>
        /// Cancelled is 1 here but 2 in eStorePurchaseResult. Converting between the two enums by
        /// integer therefore turns Cancelled into Failed, since (eStorePurchaseResult)1 is Failed.
        /// Convert by name or with an explicit switch.
        /// </summary>
        Cancelled
    }

    /// <summary>
    /// Store-side result with a third outcome: Purchased = 0, Failed = 1, Cancelled = 2.
    /// </summary>
    public enum eStorePurchaseResult
    {
        Purchased,
        Failed,
        Cancelled,
    }

    /// <summary>
    /// MessageAndItem = 0 is also the default, so a mail whose content type is never set reads as
    /// MessageAndItem. Message = 1 and Item = 2 follow by order.
    /// </summary>
    public enum eMailContentType
    {
        MessageAndItem = 0,
        Message,
        Item,
    }

    /// <summary>
    /// Grades rise in declaration order from Bronze2 = 0 to Challenger = 9, and within a metal the
    /// 2 tier comes first, so Bronze2 &lt; Bronze1 &lt; Silver2. Inserting a grade shifts the value
    /// of every grade after it.
    /// </summary>
    public enum eRankGrade
    {
        Bronze2,
        Bronze1,
        Silver2,
        Silver1,
        Gold2,
        Gold1,
        Platinum,
        Diamond,
        Master,
        Challenger,
    }

    /// <summary>
    /// Qualities ascend C = 0, B = 1, A = 2, S = 3.
    /// </summary>
    public enum eItemQuality
    {
        C = 0,
        B,
        A,
        S,
        /// <summary>
        /// Max = 4 equals the number of qualities, so it can bound a loop from C and size a
        /// per-quality array. It is not itself a quality.
        /// </summary>
        Max,
    }

    /// <summary>
    /// None = 0 is the default, so an unassigned slot is None rather than Top. Top = 1 and Bottom =
    /// 2.
    /// </summary>
    public enum eTowerSlot
    {
        None,
        Top,
        Bottom
    }

    /// <summary>
    /// Stat indices run from Attack = 0 to MagicDamageReduce = 13 in declaration order; for
    /// example, Critical = 6 and CriticalDamage = 9.
    /// </summary>
    public enum eStatType
    {
        Attack,
        Stamina,
        Defence,
        MagicDefence,
        Resist,
        Evade,
        Critical,
        Haste,
        Cooltime,
        CriticalDamage,
        Hit,
        Tough,
        DamageReduce,
        MagicDamageReduce,
        /// <summary>
        /// Max = 14, the number of stats, is usable as the length of a per-stat array. A new stat
        /// must go before Max for that to stay true.
        /// </summary>
        Max
    }

    /// <summary>
    /// Item IDs fall into numbered bands: gear and accessories 1 to 36, misc items 37 to 41,
    /// resources 42 to 46, materials 47 to 57, rune tiers from 2000, 2200 and 2400, jewels from
    /// 3000 and 4000, and a run from 10000. Values between bands, such as 58 to 1999, name no item,
    /// so casting an arbitrary int can yield an eItemID with no defined name.
    /// </summary>
    public enum eItemID
    {
        /// <summary>
        /// None = 0 is the default, so an unset item reads as None.
        /// </summary>
        None,

        // Equipment & Accesory
        Bow = 1,
        /// <summary>
        /// Weapons follow Bow = 1 by order: Staff = 2, Sword = 3, AssassinSword = 4.
        /// </summary>
        Staff,
        Sword,
        AssassinSword,

        /// <summary>
        /// Each of the five armour pieces takes four IDs in the order Cloth, Leather, Chain, Plate:
        /// hats 5 to 8, armours 9 to 12, pants 13 to 16, shoes 17 to 20, gloves 21 to 24. From the
        /// values, material = (id - 5) % 4 and piece = (id - 5) / 4. For PlateShoes = 20, that
        /// gives 15 % 4 = 3 (Plate) and 15 / 4 = 3 (shoes).
        /// </summary>
        ClothHat = 5,
        LeatherHat,
        ChainHat,
        PlateHat,

        /// <summary>
        /// The explicit 9 equals the implicit value after PlateHat = 8. Because it is pinned, a
        /// member added after PlateHat would also get 9 and share it with ClothArmor, since C#
        /// allows duplicate enum values.
        /// </summary>
        ClothArmor = 9,
        LeatherArmor,
        ChainArmor,
        PlateArmor,

        ClothPants = 13,
        LeatherPants,
        ChainPants,
        PlatePants,

        ClothShoes = 17,
        LeatherShoes,
        ChainShoes,
        PlateShoes,

        ClothGlove = 21,
        LeatherGlove,
        ChainGlove,
        PlateGlove,

        /// <summary>
        /// Accessories run from 25 to 36 in three groups of four, each ordered Mage, Hunter,
        /// Dealer, Tanker: necklaces 25 to 28, trinkets 29 to 32, rings 33 to 36.
        /// </summary>
        NecklaceMage = 25, //목걸이, 마법사
        NecklaceHunter = 26,//헌터
        NecklaceDealer = 27,//딜러
        NecklaceTanker = 28,//탱커
        TrinketMage = 29,
        TrinketHunter = 30,
        TrinketDealer = 31,
        TrinketTanker = 32,
        RingMage = 33,
        RingHunter = 34,
        RingDealer = 35,
        RingTanker = 36,

        //ETC
        FairyStone = 37,
        /// <summary>
        /// The misc group runs from FairyStone = 37 to BlessingJewel = 41, and every value is
        /// explicit.
        /// </summary>
        AngleWing = 38,
        OblivionBead = 39,
        NicknameChangeScroll = 40,
        BlessingJewel = 41,

        // Resource
        Essence = 42,
        /// <summary>
        /// Resources continue by order from Essence = 42: Metal = 43, Fabric = 44, Panel = 45,
        /// Powder = 46.
        /// </summary>
        Metal,
        Fabric,
        Panel,
        Powder,

        // Material
        SynthesisMaterial = 47,
        /// <summary>
        /// Materials follow SynthesisMaterial = 47 by order and end at SpritDead = 57. The next
        /// explicit value is 2000, so 58 to 1999 stay unused.
        /// </summary>
        PromotionStone,
        StrangeEgg,
        MagicFlower,
        AncientStone,
        DragonTeeth,
        DragonWing,
        DragonHeart,
        EvilEssence,
        BlackBlood,
        SpritDead,

        // Rune
        RareRune0 = 2000,
        /// <summary>
        /// Rare runes take 2000 to 2155, which is 156 IDs in all. The number in a name is not the
        /// offset from 2000: the names skip 12, 25, 38, 51 and every further 13th number up to 155.
        /// So RareRune13 = 2012 and RareRune167 = 2155. Look a rune up by its member, not by adding
        /// its name number to 2000.
        /// </summary>
        RareRune1 = 2001,
        RareRune2 = 2002,
        RareRune3 = 2003,
        RareRune4 = 2004,
        RareRune5 = 2005,
        RareRune6 = 2006,
        RareRune7 = 2007,
        RareRune8 = 2008,
        RareRune9 = 2009,
        RareRune10 = 2010,
        RareRune11 = 2011,
        /// <summary>
        /// RareRune12 has no member. From here on, a rare rune's value is 2000 plus its name number
        /// minus the count of skipped numbers below it: 13 - 1 = 12, giving 2012.
        /// </summary>
        RareRune13 = 2012,
        RareRune14 = 2013,
        RareRune15 = 2014,
        RareRune16 = 2015,
        RareRune17 = 2016,
        RareRune18 = 2017,
        RareRune19 = 2018,
        RareRune20 = 2019,
        RareRune21 = 2020,
        RareRune22 = 2021,
        RareRune23 = 2022,
        RareRune24 = 2023,
        RareRune26 = 2024,
        RareRune27 = 2025,
        RareRune28 = 2026,
        RareRune29 = 2027,
        RareRune30 = 2028,
        RareRune31 = 2029,
        RareRune32 = 2030,
        RareRune33 = 2031,
        RareRune34 = 2032,
        RareRune35 = 2033,
        RareRune36 = 2034,
        RareRune37 = 2035,
        RareRune39 = 2036,
        RareRune40 = 2037,
        RareRune41 = 2038,
        RareRune42 = 2039,
        RareRune43 = 2040,
        RareRune44 = 2041,
        RareRune45 = 2042,
        RareRune46 = 2043,
        RareRune47 = 2044,
        RareRune48 = 2045,
        RareRune49 = 2046,
        RareRune50 = 2047,
        RareRune52 = 2048,
        RareRune53 = 2049,
        RareRune54 = 2050,
        RareRune55 = 2051,
        RareRune56 = 2052,
        RareRune57 = 2053,
        RareRune58 = 2054,
        RareRune59 = 2055,
        RareRune60 = 2056,
        RareRune61 = 2057,
        RareRune62 = 2058,
        RareRune63 = 2059,
        RareRune65 = 2060,
        RareRune66 = 2061,
        RareRune67 = 2062,
        RareRune68 = 2063,
        RareRune69 = 2064,
        RareRune70 = 2065,
        RareRune71 = 2066,
        RareRune72 = 2067,
        RareRune73 = 2068,
        RareRune74 = 2069,
        RareRune75 = 2070,
        RareRune76 = 2071,
        RareRune78 = 2072,
        RareRune79 = 2073,
        RareRune80 = 2074,
        RareRune81 = 2075,
        RareRune82 = 2076,
        RareRune83 = 2077,
        RareRune84 = 2078,
        RareRune85 = 2079,
        RareRune86 = 2080,
        RareRune87 = 2081,
        RareRune88 = 2082,
        RareRune89 = 2083,
        RareRune91 = 2084,
        RareRune92 = 2085,
        RareRune93 = 2086,
        RareRune94 = 2087,
        RareRune95 = 2088,
        RareRune96 = 2089,
        RareRune97 = 2090,
        RareRune98 = 2091,
        RareRune99 = 2092,
        RareRune100 = 2093,
        RareRune101 = 2094,
        RareRune102 = 2095,
        RareRune104 = 2096,
        RareRune105 = 2097,
        RareRune106 = 2098,
        RareRune107 = 2099,
        RareRune108 = 2100,
        RareRune109 = 2101,
        RareRune110 = 2102,
        RareRune111 = 2103,
        RareRune112 = 2104,
        RareRune113 = 2105,
        RareRune114 = 2106,
        RareRune115 = 2107,
        RareRune117 = 2108,
        RareRune118 = 2109,
        RareRune119 = 2110,
        RareRune120 = 2111,
        RareRune121 = 2112,
        RareRune122 = 2113,
        RareRune123 = 2114,
        RareRune124 = 2115,
        RareRune125 = 2116,
        RareRune126 = 2117,
        RareRune127 = 2118,
        RareRune128 = 2119,
        RareRune130 = 2120,
        RareRune131 = 2121,
        RareRune132 = 2122,
        RareRune133 = 2123,
        RareRune134 = 2124,
        RareRune135 = 2125,
        RareRune136 = 2126,
        RareRune137 = 2127,
        RareRune138 = 2128,
        RareRune139 = 2129,
        RareRune140 = 2130,
        RareRune141 = 2131,
        RareRune143 = 2132,
        RareRune144 = 2133,
        RareRune145 = 2134,
        RareRune146 = 2135,
        RareRune147 = 2136,
        RareRune148 = 2137,
        RareRune149 = 2138,
        RareRune150 = 2139,
        RareRune151 = 2140,
        RareRune152 = 2141,
        RareRune153 = 2142,
        RareRune154 = 2143,
        RareRune156 = 2144,
        RareRune157 = 2145,
        RareRune158 = 2146,
        RareRune159 = 2147,
        RareRune160 = 2148,
        RareRune161 = 2149,
        RareRune162 = 2150,
        RareRune163 = 2151,
        RareRune164 = 2152,
        RareRune165 = 2153,
        RareRune166 = 2154,
        RareRune167 = 2155,

        /// <summary>
        /// Epic runes mirror the rare block 200 higher, name for name: EpicRuneN = RareRuneN + 200.
        /// For example, EpicRune13 = 2212 and EpicRune167 = 2355.
        /// </summary>
        EpicRune0 = 2200,
        EpicRune1 = 2201,
        EpicRune2 = 2202,
        EpicRune3 = 2203,
        EpicRune4 = 2204,
        EpicRune5 = 2205,
        EpicRune6 = 2206,
        EpicRune7 = 2207,
        EpicRune8 = 2208,
        EpicRune9 = 2209,
        EpicRune10 = 2210,
        EpicRune11 = 2211,
        EpicRune13 = 2212,
        EpicRune14 = 2213,
        EpicRune15 = 2214,
        EpicRune16 = 2215,
        EpicRune17 = 2216,
        EpicRune18 = 2217,
        EpicRune19 = 2218,
        EpicRune20 = 2219,
        EpicRune21 = 2220,
        EpicRune22 = 2221,
        EpicRune23 = 2222,
        EpicRune24 = 2223,
        EpicRune26 = 2224,
        EpicRune27 = 2225,
        EpicRune28 = 2226,
        EpicRune29 = 2227,
        EpicRune30 = 2228,
        EpicRune31 = 2229,
        EpicRune32 = 2230,
        EpicRune33 = 2231,
        EpicRune34 = 2232,
        EpicRune35 = 2233,
        EpicRune36 = 2234,
        EpicRune37 = 2235,
        EpicRune39 = 2236,
        EpicRune40 = 2237,
        EpicRune41 = 2238,
        EpicRune42 = 2239,
        EpicRune43 = 2240,
        EpicRune44 = 2241,
        EpicRune45 = 2242,
        EpicRune46 = 2243,
        EpicRune47 = 2244,
        EpicRune48 = 2245,
        EpicRune49 = 2246,
        EpicRune50 = 2247,
        EpicRune52 = 2248,
        EpicRune53 = 2249,
        EpicRune54 = 2250,
        EpicRune55 = 2251,
        EpicRune56 = 2252,
        EpicRune57 = 2253,
        EpicRune58 = 2254,
        EpicRune59 = 2255,
        EpicRune60 = 2256,
        EpicRune61 = 2257,
        EpicRune62 = 2258,
        EpicRune63 = 2259,
        EpicRune65 = 2260,
        EpicRune66 = 2261,
        EpicRune67 = 2262,
        EpicRune68 = 2263,
        EpicRune69 = 2264,
        EpicRune70 = 2265,
        EpicRune71 = 2266,
        EpicRune72 = 2267,
        EpicRune73 = 2268,
        EpicRune74 = 2269,
        EpicRune75 = 2270,
        EpicRune76 = 2271,
        EpicRune78 = 2272,
        EpicRune79 = 2273,
        EpicRune80 = 2274,
        EpicRune81 = 2275,
        EpicRune82 = 2276,
        EpicRune83 = 2277,
        EpicRune84 = 2278,
        EpicRune85 = 2279,
        EpicRune86 = 2280,
        EpicRune87 = 2281,
        EpicRune88 = 2282,
        EpicRune89 = 2283,
        EpicRune91 = 2284,
        EpicRune92 = 2285,
        EpicRune93 = 2286,
        EpicRune94 = 2287,
        EpicRune95 = 2288,
        EpicRune96 = 2289,
        EpicRune97 = 2290,
        EpicRune98 = 2291,
        EpicRune99 = 2292,
        EpicRune100 = 2293,
        EpicRune101 = 2294,
        EpicRune102 = 2295,
        EpicRune104 = 2296,
        EpicRune105 = 2297,
        EpicRune106 = 2298,
        EpicRune107 = 2299,
        EpicRune108 = 2300,
        EpicRune109 = 2301,
        EpicRune110 = 2302,
        EpicRune111 = 2303,
        EpicRune112 = 2304,
        EpicRune113 = 2305,
        EpicRune114 = 2306,
        EpicRune115 = 2307,
        EpicRune117 = 2308,
        EpicRune118 = 2309,
        EpicRune119 = 2310,
        EpicRune120 = 2311,
        EpicRune121 = 2312,
        EpicRune122 = 2313,
        EpicRune123 = 2314,
        EpicRune124 = 2315,
        EpicRune125 = 2316,
        EpicRune126 = 2317,
        EpicRune127 = 2318,
        EpicRune128 = 2319,
        EpicRune130 = 2320,
        EpicRune131 = 2321,
        EpicRune132 = 2322,
        EpicRune133 = 2323,
        EpicRune134 = 2324,
        EpicRune135 = 2325,
        EpicRune136 = 2326,
        EpicRune137 = 2327,
        EpicRune138 = 2328,
        EpicRune139 = 2329,
        EpicRune140 = 2330,
        EpicRune141 = 2331,
        EpicRune143 = 2332,
        EpicRune144 = 2333,
        EpicRune145 = 2334,
        EpicRune146 = 2335,
        EpicRune147 = 2336,
        EpicRune148 = 2337,
        EpicRune149 = 2338,
        EpicRune150 = 2339,
        EpicRune151 = 2340,
        EpicRune152 = 2341,
        EpicRune153 = 2342,
        EpicRune154 = 2343,
        EpicRune156 = 2344,
        EpicRune157 = 2345,
        EpicRune158 = 2346,
        EpicRune159 = 2347,
        EpicRune160 = 2348,
        EpicRune161 = 2349,
        EpicRune162 = 2350,
        EpicRune163 = 2351,
        EpicRune164 = 2352,
        EpicRune165 = 2353,
        EpicRune166 = 2354,
        EpicRune167 = 2355,

        /// <summary>
        /// Legend runes mirror the rare block 400 higher: LegendRuneN = RareRuneN + 400, so
        /// LegendRune167 = 2555. By the values, the tier of any rune ID is (id - 2000) / 200 (0
        /// rare, 1 epic, 2 legend), and (id - 2000) % 200 is the same for a rune in every tier.
        /// </summary>
        LegendRune0 = 2400,
        LegendRune1 = 2401,
        LegendRune2 = 2402,
        LegendRune3 = 2403,
        LegendRune4 = 2404,
        LegendRune5 = 2405,
        LegendRune6 = 2406,
        LegendRune7 = 2407,
        LegendRune8 = 2408,
        LegendRune9 = 2409,
        LegendRune10 = 2410,
        LegendRune11 = 2411,
        LegendRune13 = 2412,
        LegendRune14 = 2413,
        LegendRune15 = 2414,
        LegendRune16 = 2415,
        LegendRune17 = 2416,
        LegendRune18 = 2417,
        LegendRune19 = 2418,
        LegendRune20 = 2419,
        LegendRune21 = 2420,
        LegendRune22 = 2421,
        LegendRune23 = 2422,
        LegendRune24 = 2423,
        LegendRune26 = 2424,
        LegendRune27 = 2425,
        LegendRune28 = 2426,
        LegendRune29 = 2427,
        LegendRune30 = 2428,
        LegendRune31 = 2429,
        LegendRune32 = 2430,
        LegendRune33 = 2431,
        LegendRune34 = 2432,
        LegendRune35 = 2433,
        LegendRune36 = 2434,
        LegendRune37 = 2435,
        LegendRune39 = 2436,
        LegendRune40 = 2437,
        LegendRune41 = 2438,
        LegendRune42 = 2439,
        LegendRune43 = 2440,
        LegendRune44 = 2441,
        LegendRune45 = 2442,
        LegendRune46 = 2443,
        LegendRune47 = 2444,
        LegendRune48 = 2445,
        LegendRune49 = 2446,
        LegendRune50 = 2447,
        LegendRune52 = 2448,
        LegendRune53 = 2449,
        LegendRune54 = 2450,
        LegendRune55 = 2451,
        LegendRune56 = 2452,
        LegendRune57 = 2453,
        LegendRune58 = 2454,
        LegendRune59 = 2455,
        LegendRune60 = 2456,
        LegendRune61 = 2457,
        LegendRune62 = 2458,
        LegendRune63 = 2459,
        LegendRune65 = 2460,
        LegendRune66 = 2461,
        LegendRune67 = 2462,
        LegendRune68 = 2463,
        LegendRune69 = 2464,
        LegendRune70 = 2465,
        LegendRune71 = 2466,
        LegendRune72 = 2467,
        LegendRune73 = 2468,
        LegendRune74 = 2469,
        LegendRune75 = 2470,
        LegendRune76 = 2471,
        LegendRune78 = 2472,
        LegendRune79 = 2473,
        LegendRune80 = 2474,
        LegendRune81 = 2475,
        LegendRune82 = 2476,
        LegendRune83 = 2477,
        LegendRune84 = 2478,
        LegendRune85 = 2479,
        LegendRune86 = 2480,
        LegendRune87 = 2481,
        LegendRune88 = 2482,
        LegendRune89 = 2483,
        LegendRune91 = 2484,
        LegendRune92 = 2485,
        LegendRune93 = 2486,
        LegendRune94 = 2487,
        LegendRune95 = 2488,
        LegendRune96 = 2489,
        LegendRune97 = 2490,
        LegendRune98 = 2491,
        LegendRune99 = 2492,
        LegendRune100 = 2493,
        LegendRune101 = 2494,
        LegendRune102 = 2495,
        LegendRune104 = 2496,
        LegendRune105 = 2497,
        LegendRune106 = 2498,
        LegendRune107 = 2499,
        LegendRune108 = 2500,
        LegendRune109 = 2501,
        LegendRune110 = 2502,
        LegendRune111 = 2503,
        LegendRune112 = 2504,
        LegendRune113 = 2505,
        LegendRune114 = 2506,
        LegendRune115 = 2507,
        LegendRune117 = 2508,
        LegendRune118 = 2509,
        LegendRune119 = 2510,
        LegendRune120 = 2511,
        LegendRune121 = 2512,
        LegendRune122 = 2513,
        LegendRune123 = 2514,
        LegendRune124 = 2515,
        LegendRune125 = 2516,
        LegendRune126 = 2517,
        LegendRune127 = 2518,
        LegendRune128 = 2519,
        LegendRune130 = 2520,
        LegendRune131 = 2521,
        LegendRune132 = 2522,
        LegendRune133 = 2523,
        LegendRune134 = 2524,
        LegendRune135 = 2525,
        LegendRune136 = 2526,
        LegendRune137 = 2527,
        LegendRune138 = 2528,
        LegendRune139 = 2529,
        LegendRune140 = 2530,
        LegendRune141 = 2531,
        LegendRune143 = 2532,
        LegendRune144 = 2533,
        LegendRune145 = 2534,
        LegendRune146 = 2535,
        LegendRune147 = 2536,
        LegendRune148 = 2537,
        LegendRune149 = 2538,
        LegendRune150 = 2539,
        LegendRune151 = 2540,
        LegendRune152 = 2541,
        LegendRune153 = 2542,
        LegendRune154 = 2543,
        LegendRune156 = 2544,
        LegendRune157 = 2545,
        LegendRune158 = 2546,
        LegendRune159 = 2547,
        LegendRune160 = 2548,
        LegendRune161 = 2549,
        LegendRune162 = 2550,
        LegendRune163 = 2551,
        LegendRune164 = 2552,
        LegendRune165 = 2553,
        LegendRune166 = 2554,
        LegendRune167 = 2555,

        // Set Item
        EpicJewel0 = 3000,
        /// <summary>
        /// Epic jewels run from 3000 to 3013 with no skipped names, so EpicJewelN = 3000 + N for
        /// all 14 of them.
        /// </summary>
        EpicJewel1 = 3001,
        EpicJewel2 = 3002,
        EpicJewel3 = 3003,
        EpicJewel4 = 3004,
        EpicJewel5 = 3005,
        EpicJewel6 = 3006,
        EpicJewel7 = 3007,
        EpicJewel8 = 3008,
        EpicJewel9 = 3009,
        EpicJewel10 = 3010,
        EpicJewel11 = 3011,
        EpicJewel12 = 3012,
        EpicJewel13 = 3013,

        /// <summary>
        /// Legend jewels start at 4000 and skip the same name numbers as the runes (12, 25, 38 and
        /// so on), then continue to 168 and 169. So LegendJewel13 = 4012, LegendJewel167 = 4155 and
        /// LegendJewel169 = 4157, for 158 IDs in all.
        /// </summary>
        LegendJewel0 = 4000,
        LegendJewel1 = 4001,
        LegendJewel2 = 4002,
        LegendJewel3 = 4003,
        LegendJewel4 = 4004,
        LegendJewel5 = 4005,
        LegendJewel6 = 4006,
        LegendJewel7 = 4007,
        LegendJewel8 = 4008,
        LegendJewel9 = 4009,
        LegendJewel10 = 4010,
        LegendJewel11 = 4011,
        LegendJewel13 = 4012,
        LegendJewel14 = 4013,
        LegendJewel15 = 4014,
        LegendJewel16 = 4015,
        LegendJewel17 = 4016,
        LegendJewel18 = 4017,
        LegendJewel19 = 4018,
        LegendJewel20 = 4019,
        LegendJewel21 = 4020,
        LegendJewel22 = 4021,
        LegendJewel23 = 4022,
        LegendJewel24 = 4023,
        LegendJewel26 = 4024,
        LegendJewel27 = 4025,
        LegendJewel28 = 4026,
        LegendJewel29 = 4027,
        LegendJewel30 = 4028,
        LegendJewel31 = 4029,
        LegendJewel32 = 4030,
        LegendJewel33 = 4031,
        LegendJewel34 = 4032,
        LegendJewel35 = 4033,
        LegendJewel36 = 4034,
        LegendJewel37 = 4035,
        LegendJewel39 = 4036,
        LegendJewel40 = 4037,
        LegendJewel41 = 4038,
        LegendJewel42 = 4039,
        LegendJewel43 = 4040,
        LegendJewel44 = 4041,
        LegendJewel45 = 4042,
        LegendJewel46 = 4043,
        LegendJewel47 = 4044,
        LegendJewel48 = 4045,
        LegendJewel49 = 4046,
        LegendJewel50 = 4047,
        LegendJewel52 = 4048,
        LegendJewel53 = 4049,
        LegendJewel54 = 4050,
        LegendJewel55 = 4051,
        LegendJewel56 = 4052,
        LegendJewel57 = 4053,
        LegendJewel58 = 4054,
        LegendJewel59 = 4055,
        LegendJewel60 = 4056,
        LegendJewel61 = 4057,
        LegendJewel62 = 4058,
        LegendJewel63 = 4059,
        LegendJewel65 = 4060,
        LegendJewel66 = 4061,
        LegendJewel67 = 4062,
        LegendJewel68 = 4063,
        LegendJewel69 = 4064,
        LegendJewel70 = 4065,
        LegendJewel71 = 4066,
        LegendJewel72 = 4067,
        LegendJewel73 = 4068,
        LegendJewel74 = 4069,
        LegendJewel75 = 4070,
        LegendJewel76 = 4071,
        LegendJewel78 = 4072,
        LegendJewel79 = 4073,
        LegendJewel80 = 4074,
        LegendJewel81 = 4075,
        LegendJewel82 = 4076,
        LegendJewel83 = 4077,
        LegendJewel84 = 4078,
        LegendJewel85 = 4079,
        LegendJewel86 = 4080,
        LegendJewel87 = 4081,
        LegendJewel88 = 4082,
        LegendJewel89 = 4083,
        LegendJewel91 = 4084,
        LegendJewel92 = 4085,
        LegendJewel93 = 4086,
        LegendJewel94 = 4087,
        LegendJewel95 = 4088,
        LegendJewel96 = 4089,
        LegendJewel97 = 4090,
        LegendJewel98 = 4091,
        LegendJewel99 = 4092,
        LegendJewel100 = 4093,
        LegendJewel101 = 4094,
        LegendJewel102 = 4095,
        LegendJewel104 = 4096,
        LegendJewel105 = 4097,
        LegendJewel106 = 4098,
        LegendJewel107 = 4099,
        LegendJewel108 = 4100,
        LegendJewel109 = 4101,
        LegendJewel110 = 4102,
        LegendJewel111 = 4103,
        LegendJewel112 = 4104,
        LegendJewel113 = 4105,
        LegendJewel114 = 4106,
        LegendJewel115 = 4107,
        LegendJewel117 = 4108,
        LegendJewel118 = 4109,
        LegendJewel119 = 4110,
        LegendJewel120 = 4111,
        LegendJewel121 = 4112,
        LegendJewel122 = 4113,
        LegendJewel123 = 4114,
        LegendJewel124 = 4115,
        LegendJewel125 = 4116,
        LegendJewel126 = 4117,
        LegendJewel127 = 4118,
        LegendJewel128 = 4119,
        LegendJewel130 = 4120,
        LegendJewel131 = 4121,
        LegendJewel132 = 4122,
        LegendJewel133 = 4123,
        LegendJewel134 = 4124,
        LegendJewel135 = 4125,
        LegendJewel136 = 4126,
        LegendJewel137 = 4127,
        LegendJewel138 = 4128,
        LegendJewel139 = 4129,
        LegendJewel140 = 4130,
        LegendJewel141 = 4131,
        LegendJewel143 = 4132,
        LegendJewel144 = 4133,
        LegendJewel145 = 4134,
        LegendJewel146 = 4135,
        LegendJewel147 = 4136,
        LegendJewel148 = 4137,
        LegendJewel149 = 4138,
        LegendJewel150 = 4139,
        LegendJewel151 = 4140,
        LegendJewel152 = 4141,
        LegendJewel153 = 4142,
        LegendJewel154 = 4143,
        LegendJewel156 = 4144,
        LegendJewel157 = 4145,
        LegendJewel158 = 4146,
        LegendJewel159 = 4147,
        LegendJewel160 = 4148,
        LegendJewel161 = 4149,
        LegendJewel162 = 4150,
        LegendJewel163 = 4151,
        LegendJewel164 = 4152,
        LegendJewel165 = 4153,
        LegendJewel166 = 4154,
        LegendJewel167 = 4155,
        /// <summary>
        /// LegendJewel168 and LegendJewel169 go past 167, where the rune blocks stop, so this block
        /// is two IDs longer than each rune tier.
        /// </summary>
        LegendJewel168 = 4156,
        LegendJewel169 = 4157,

        /// <summary>
        /// Excalibur = 10000 is the last explicit value, and every member after it up to Max is
        /// numbered by position: SpiritBow = 10001, SunStaff = 10002, DungeonClothHat = 10003.
        /// Inserting or removing a line anywhere below shifts the value of every item after it.
        /// </summary>
        Excalibur = 10000,
        SpiritBow,
        SunStaff,
        /// <summary>
        /// Dungeon gear repeats the Cloth, Leather, Chain, Plate order for each piece: hats 10003
        /// to 10006, armours 10007 to 10010, pants 10011 to 10014, shoes 10015 to 10018, gloves
        /// 10019 to 10022. Subtracting 9998 gives the matching normal gear ID; for example,
        /// DungeonPlateShoes is 10018 - 9998 = 20 = PlateShoes.
        /// </summary>
        DungeonClothHat,
        DungeonLeatherHat,
        DungeonChainHat,
        DungeonPlateHat,
        DungeonClothArmor,
        DungeonLeatherArmor,
        DungeonChainArmor,
        DungeonPlateArmor,
        DungeonClothPants,
        DungeonLeatherPants,
        DungeonChainPants,
        DungeonPlatePants,
        DungeonClothShoes,
        DungeonLeatherShoes,
        DungeonChainShoes,
        DungeonPlateShoes,
        DungeonClothGlove,
        DungeonLeatherGlove,
        DungeonChainGlove,
        DungeonPlateGlove,
        
        /// <summary>
        /// Potions take 10023 to 10027, and their rare forms take 10028 to 10032 in the same stat
        /// order. A rare potion's value is therefore its normal potion plus 5, so
        /// RarePortionDefence = 10029 = PortionDefence + 5.
        /// </summary>
        PortionAttackStamina,
        PortionDefence,
        PortionCriticalTough,
        PortionHasteCriticalDamage,
        PortionCooltimeHit,
        
        RarePortionAttackStamina,
        RarePortionDefence,
        RarePortionCriticalTough,
        RarePortionHasteCriticalDamage,
        RarePortionCooltimeHit,
        
        /// <summary>
        /// Flower1 to Flower5 are 10033 to 10037, and Lumber1 to Lumber3 follow as 10038 to 10040.
        /// </summary>
        Flower1,
        Flower2,
        Flower3,
        Flower4,
        Flower5,
        
        Lumber1,
        Lumber2,
        Lumber3,
        
        /// <summary>
        /// DustOfSoul = 10041 and JewelPiece = 10042, by position.
        /// </summary>
        DustOfSoul,
        JewelPiece,
        
        /// <summary>
        /// Ore1 to Ore5 take 10043 to 10047.
        /// </summary>
        Ore1,
        Ore2,
        Ore3,
        Ore4,
        Ore5,
        
        /// <summary>
        /// Reinforced items take 10048 to 10052, in the same name order as Metal, Fabric, Panel,
        /// Powder (43 to 46), followed by JewelPiece.
        /// </summary>
        ReinforcedMetal,
        ReinforcedFabric,
        ReinforcedPanel,
        ReinforcedPowder,
        ReinforcedJewelPiece,
        
        /// <summary>
        /// Max = 10053 is one past ReinforcedJewelPiece. Because the IDs have wide gaps, it is not
        /// a count of items, and an array sized by it would hold 10053 slots, most of them for
        /// unused IDs.
        /// </summary>
        Max,
    }

    /// <summary>
    /// None = 0 is the default, and the six NPCs follow as 1 (Logger) to 6 (Merchant).
    /// </summary>
    public enum eNPCID
    {
        None,
        Logger,
        Gardener,
        Alchemist,
        Worker,
        Smith,
        Merchant,
    }

    /// <summary>
    /// Every product has an explicit value from 1 to 13, with None = 0, so reordering the lines
    /// keeps each product's number.
    /// </summary>
    public enum eRealStoreItemID
    {
        None = 0,

        LiteDailyJewelPackage = 1,
        DailyJewelPackage = 2,
        StarterPackage1 = 3,
        StarterPackage2 = 4,
        BlessingJewelPackage = 5,
        Jewel1 = 6,
        Jewel2 = 7,
        Jewel3 = 8,
        Jewel4 = 9,
        Jewel5 = 10,
        Jewel6 = 11,
        Speed1 = 12,
        Speed2 = 13,
    }

    /// <summary>
    /// MemoryHack = 0 and SpeedHack = 1. There is no None member, so a zeroed value reads as
    /// MemoryHack.
    /// </summary>
    public enum eHackType
    {
        MemoryHack,
        SpeedHack,
    }

    /// <summary>
    /// Asset kinds run from Silver = 0 to CashJewelItem = 16, and None comes last at 17 rather than
    /// at 0. So default(eAssetType) and any zeroed field read as Silver, not None, and a check for
    /// no asset must compare with None explicitly.
    /// </summary>
    public enum eAssetType
    {
        Silver,
        Gold,
        Jewel,
        RebirthPoint,
        DungeonTicket,
        PvPTicket,
        HonorPoint,
        ResetTicket,
        Cash,
        Item,
        Speed,
        Speed3X,
        GoldBuff,
        RandomBox,
        StageJump,
        Package,
        CashJewelItem,
        /// <summary>
        /// None = 17 holds only while None stays last; adding a kind before it moves None to 18.
        /// </summary>
        None,
    }

    /// <summary>
    /// Win = 0, so an unset result reads as a win; Lose = 1.
    /// </summary>
    public enum eBattleResult
    {
        Win,
        Lose,
    }

    /// <summary>
    /// Attack = 0 and Defence = 1, by order.
    /// </summary>
    public enum eBattleLogType
    {
        Attack,
        Defence,
    }

    /// <summary>
    /// Slots index 0 to 9 from Weapon to Ring2, with NONE = -1 below that range, so NONE is never a
    /// valid array index. default(eEquipSlotType) is Weapon, not NONE.
    /// </summary>
    public enum eEquipSlotType
    {
        NONE = -1,
        Weapon,
        Helmet,
        Armor,
        Pants,
        Boots,
        Glove,
        Necklace,
        Trinket,
        Ring1,
        Ring2,
        /// <summary>
        /// Max = 10 is the number of real slots, so a 10-element array covers Weapon through Ring2.
        /// </summary>
        Max,
        /// <summary>
        /// COUNT is an alias of Ring2 and equals 9, one less than Max. Because two names share 9,
        /// ToString or Enum.GetName on that value may return either name.
        /// </summary>
        COUNT = Ring2,
    }

    /// <summary>
    /// NONE and Normal both equal 0, so they are one value under two names, and ToString on it may
    /// return either. default(eGuildBattleType) is that shared value.
    /// </summary>
    public enum eGuildBattleType
    {
        NONE,
        Normal = NONE,
        RepresentativeHero,
        Elite,
        GuildExperience,
        /// <summary>
        /// Count = 4 counts the shared 0 once, plus RepresentativeHero = 1, Elite = 2 and
        /// GuildExperience = 3.
        /// </summary>
        Count,
    }

    public enum eUnitPosition
    {
        /// <summary>
        /// None = 0 marks no position, and the nine lettered positions are A = 1 through I = 9. A
        /// letter's index into a zero-based nine-element array is its value minus 1.
        /// </summary>
        None,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
    }

    /// <summary>
    /// Ok = 0 comes first, so an unset result reads as Ok. The failure reasons follow as 1
    /// (NotTerm) to 5 (Overlap).
    /// </summary>
    public enum eCouponResult
    {
        Ok,
        NotTerm,
        NotValid,
        Expired,
        Used,
        Overlap,
    }

    /// <summary>
    /// Event kinds run from Reinforce = 0 to WorldMapDungeon = 5 by order. There is no None member,
    /// so a zeroed value reads as Reinforce.
    /// </summary>
    public enum eEventType
    {
        Reinforce,
        StageClear,
        ItemGet,
        Rebirth,
        Dungeon,
        WorldMapDungeon,
    }

    /// <summary>
    /// None = 0 is the default, and ReinforceSuccess = 1 and ReinforceFail = 2 are the only
    /// outcomes listed.
    /// </summary>
    public enum eEventResult
    {
        None,
        ReinforceSuccess,
        ReinforceFail,
    }
}
