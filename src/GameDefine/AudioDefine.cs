/*
 * Holds audio asset names and two folder prefixes, for music and sound, as public static strings
 * on one static class, grouped by comments into UI, intro, tiles, chests, heroes and items.
 * Nothing here loads or plays audio; it only supplies strings. The folder strings are kept apart
 * from the names, so PATH_SOUND joined with SOUND_SFX_Button would give "Sound/SFX_Button_1".
 * Every member is a mutable static field rather than a const, so an assignment anywhere changes
 * the value for all later readers.
 */
namespace GameDefine
{
    /// <summary>
    /// Being static, the class cannot be instantiated; its type initializer sets the fields in
    /// textual order on first access.
    /// </summary>
    public static class AudioDefine
    {
        // 音频资源所在目录
        public static string PATH_MUSIC = "Music/";
        /// <summary>
        /// Both folder strings end in a slash, so a name can be appended directly without adding a
        /// separator.
        /// </summary>
        public static string PATH_SOUND = "Sound/";

        // ===音频资源名字定义====================
        // 背景音乐
        public static string MUSIC_BGM_Battlescreen = "BGM_Battlescreen_1";
        /// <summary>
        /// The two music values begin with BGM_, and every sound value below begins with SFX_,
        /// which keeps the groups apart even though all are plain strings.
        /// </summary>
        public static string MUSIC_BGM_Mainmenu = "BGM_Mainmenu";
        

        // 音效资源
        // UI
        public static string SOUND_SFX_UpgradeButton = "SFX_Button_Upgrade";
        /// <summary>
        /// Field names do not always mirror their values: SOUND_SFX_UpgradeButton above holds
        /// SFX_Button_Upgrade, so search for an asset by its string, not by the field name.
        /// </summary>
        public static string SOUND_SFX_Button_Close = "SFX_Button_Close";
        public static string SOUND_SFX_FoundMatch = "SFX_FoundMatch"; // Matchmaking found match
        // Intro
        public static string SOUND_SFX_EndIntroSeq = "SFX_Intro_Rewind";
        /// <summary>
        /// The value carries a numeric suffix, _1, that the field name lacks; pointing at a
        /// different asset means editing this string, not renaming the field.
        /// </summary>
        public static string SOUND_SFX_Button = "SFX_Button_1";
        public static string SOUND_SFX_OpenChest = "SFX_OpenChest";
        public static string SOUND_SFX_Overtime60Seconds = "SFX_VO_60seconds_3";
        public static string SOUND_SFX_10SecondsCountdown = "SFX_VO_Countdown_3";
        public static string SOUND_SFX_IntroRattleIn = "SFX_Intro_RattleIn";
        public static string SOUND_SFX_IntroRattleOut = "SFX_Intro_RattleOut";
        public static string SOUND_SFX_IntroScopeIn = "SFX_Intro_ScopeIn";
        public static string SOUND_SFX_IntroScopeOut = "SFX_Intro_ScopeOut";
        public static string SOUND_SFX_IntroProjector = "SFX_Intro_Projector";
        public static string SOUND_SFX_IntroBeepName = "SFX_Intro_BeepName";
        public static string SOUND_SFX_IntroWarehouseLight = "SFX_Intro_WarehouseLight";
        public static string SOUND_SFX_IntroThud = "SFX_Intro_Thud";
        public static string SOUND_SFX_IntroThud2 = "SFX_Intro_Thud2";
        public static string SOUND_SFX_VO_Choose = "SFX_VO_Choose_3"; // Choose switches and tiles
        public static string SOUND_SFX_IntroBeep = "SFX_Intro_Beep";
        public static string SOUND_SFX_IntroElevatorBGM = "SFX_Intro_ElevatorBGM";
        // Match Tiles
        public static string SOUND_SFX_TileMatch_0 = "SFX_Match_0";
        /// <summary>
        /// Together with _0 above, the eight match names run from 0 to 7 in both field and value.
        /// They are separate fields, not an array, so choosing one from a number needs an explicit
        /// mapping, and an SFX_Match_8 would need a new field here.
        /// </summary>
        public static string SOUND_SFX_TileMatch_1 = "SFX_Match_1";
        public static string SOUND_SFX_TileMatch_2 = "SFX_Match_2";
        public static string SOUND_SFX_TileMatch_3 = "SFX_Match_3";
        public static string SOUND_SFX_TileMatch_4 = "SFX_Match_4";
        public static string SOUND_SFX_TileMatch_5 = "SFX_Match_5";
        public static string SOUND_SFX_TileMatch_6 = "SFX_Match_6";
        public static string SOUND_SFX_TileMatch_7 = "SFX_Match_7";
        // Lose Sfx
        public static string SOUND_SFX_Lose_OoglyThud = "SFX_Lose_Ooglythud";
        /// <summary>
        /// These two are distinct from SOUND_SFX_Lose near the end of the class, which names a
        /// different asset, SFX_Lose.
        /// </summary>
        public static string SOUND_SFX_Lose_Wilhelmscream = "SFX_Lose_Wilhelmscream";
        // Hero Critical damage
        public static string SOUND_SFX_Damage_Critical = "SFX_Critical";
        public static string SOUND_SFX_SpecialSkillReady = "SFX_Skill_Ready";
        // Tile Specials
        public static string SOUND_SFX_Tile_Swap = "SFX_Swipe";
        /// <summary>
        /// The power tile fields are numbered 1 and 2 but name SFX_Match_Power_3 and
        /// SFX_Match_Power_4, so the field number does not match the asset number.
        /// </summary>
        public static string SOUND_SFX_PowerTile_1 = "SFX_Match_Power_3";
        public static string SOUND_SFX_PowerTile_2 = "SFX_Match_Power_4";
        /// <summary>
        /// Holds the same string as SFX_Teleport1 in the item group, so both fields name one asset.
        /// Each is still a separate field, and reassigning one leaves the other unchanged.
        /// </summary>
        public static string SOUND_SFX_Hero_Spawn = "SFX_Teleport1";
        public static string SOUND_SFX_Tower_Destroy = "SFX_Tower_Destroy";
        // Chest reward
        public static string SOUND_SFX_Chest_Reward_1 = "SFX_ChestReward1";
        /// <summary>
        /// Chest rewards run from 1 to 9, starting at 1 unlike the match sounds, which start at 0;
        /// a mapping from a zero-based index would need to add one, so index 0 gives
        /// SFX_ChestReward1.
        /// </summary>
        public static string SOUND_SFX_Chest_Reward_2 = "SFX_ChestReward2";
        public static string SOUND_SFX_Chest_Reward_3 = "SFX_ChestReward3";
        public static string SOUND_SFX_Chest_Reward_4 = "SFX_ChestReward4";
        public static string SOUND_SFX_Chest_Reward_5 = "SFX_ChestReward5";
        public static string SOUND_SFX_Chest_Reward_6 = "SFX_ChestReward6";
        public static string SOUND_SFX_Chest_Reward_7 = "SFX_ChestReward7";
        public static string SOUND_SFX_Chest_Reward_8 = "SFX_ChestReward8";
        public static string SOUND_SFX_Chest_Reward_9 = "SFX_ChestReward9";
        public static string SOUND_SFX_Tile_Clear = "SFX_Tile_Clear";
        public static string SOUND_SFX_Tile_Move = "SFX_Tile_Move";
        /// <summary>
        ///    Shoot noise
        /// </summary>
        public static string SOUND_SFX_Beluga_Shoot_1 = "SFX_Beluga_Shoot_1";
        /// <summary>
        ///    Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Beluga_Skill_Attack_1 = "SFX_Beluga_Skill_Attack_1";
        /// <summary>
        /// The Beluga support values differ in suffix: End has none, GetHit ends in a bare 1 and
        /// Start ends in _1, so each string must be copied exactly.
        /// </summary>
        public static string SOUND_SFX_Beluga_Skill_Support_End = "SFX_Beluga_Skill_Support_End";
        public static string SOUND_SFX_Beluga_Skill_Support_GetHit = "SFX_Beluga_Skill_Support_GetHit1";
        public static string SOUND_SFX_Beluga_Skill_Support_Start = "SFX_Beluga_Skill_Support_Start_1";
        /// <summary>
        ///    Shoot noise
        /// </summary>
        public static string SOUND_SFX_Elephant_Shoot1 = "SFX_Defense_Elephant_Shoot1";
        /// <summary>
        /// Skill sound
        /// </summary>
        public static string SOUND_SFX_Elephant_Skillshoot = "SFX_Defense_Elephant_Skillshoot";
        /// <summary>
        ///    Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Elephant_Skill_Support = "SFX_Elephant_Skill_Support_1";
        /// <summary>
        /// Transform and Shout drop the _1 that the Elephant support voice above carries, and their
        /// field names shorten Skill_Support to Support.
        /// </summary>
        public static string SOUND_SFX_Elephant_Support_Transform = "SFX_Elephant_Skill_Support_Transform";
        public static string SOUND_SFX_Elephant_Support_Shout = "SFX_Elephant_Skill_Support_Shout";
        public static string SOUND_SFX_Elephant_Skill_Attack = "SFX_Elephant_Skill_Attack_1";
        public static string SOUND_SFX_Heal = "SFX_Heal";
        /// <summary>
        ///    Shoot noise 
        /// </summary>
        public static string SOUND_SFX_Horsie_Shoot = "SFX_Horsie_Shoot";
        /// <summary>
        /// The field says Offense while the value says Attack; the same swap appears for Larva,
        /// Platypus and Squarrel below.
        /// </summary>
        public static string SOUND_SFX_Horsie_Skill_Offense = "SFX_Horsie_Skill_Attack_1";
        public static string SOUND_SFX_Horsie_Skill_Support = "SFX_Horsie_Skill_Support_1";
        /// <summary>
        ///    Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Larva_Skill_Support_Drop = "SFX_Larva_Skill_Support_Drop";
        /// <summary>
        ///    Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Larva_Skill_Support_Trap = "SFX_Larva_Skill_Support_Trap";
        public static string SOUND_SFX_Larva_Transform = "SFX_Larva_Transform";
        public static string SOUND_SFX_Larva_Skill_Offense = "SFX_Larva_Skill_Attack_1";

        public static string SOUND_SFX_Larva_Shoot = "SFX_Larva_Shoot_1";
        /// <summary>
        /// The Larva impact value, like the Platypus shoot value below, carries an Auto_ segment
        /// that the field name leaves out.
        /// </summary>
        public static string SOUND_SFX_Larva_Impact = "SFX_Auto_Larva_Impact";
        /// <summary>
        ///     Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Monkey_Skill_Support = "SFX_Monkey_Skill_Support";
        /// <summary>
        /// The Monkey and Penguin fields match their values once the SOUND_ prefix is dropped, so
        /// these can be found by either.
        /// </summary>
        public static string SOUND_SFX_Monkey_Skill_Support_Break = "SFX_Monkey_Skill_Support_Break";
        public static string SOUND_SFX_Monkey_Skill_Support_GetHit = "SFX_Monkey_Skill_Support_GetHit";
        public static string SOUND_SFX_Monkey_Skill_Attack_Throw = "SFX_Monkey_Skill_Attack_Throw";
        public static string SOUND_SFX_Monkey_Skill_Attack_Impact = "SFX_Monkey_Skill_Attack_Impact";
        public static string SOUND_SFX_Penguin_Transform = "SFX_Penguin_Transform";
        public static string SOUND_SFX_Penguin_Shoot = "SFX_Penguin_Shoot";
        public static string SOUND_SFX_Penguin_Impact = "SFX_Penguin_Impact";
        /// <summary>
        /// Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Platypus_Skill_Support = "SFX_Platypus_Skill_Support_1";
        /// <summary>
        ///    Skill sound
        /// </summary>
        public static string SOUND_SFX_Platypus_Skill_Offense = "SFX_Platypus_Skill_Attack_1";
        public static string SOUND_SFX_Platypus_Shoot = "SFX_Auto_Platypus_Shoot";
        public static string SOUND_SFX_PonyTale_Shoot = "SFX_Ponytale_Shoot";
        /// <summary>
        /// The values spell Ponytale with a lower-case t, unlike the field names, and the support
        /// value shortens it to Pony, so these strings cannot be built from the field names.
        /// </summary>
        public static string SOUND_SFX_PonyTale_Skill_AttackSpecial = "SFX_Ponytale_Skill_Attack";
        public static string SOUND_SFX_PonyTale_Skill_Support = "SFX_Pony_Skill_Support";
        /// <summary>
        /// Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Squarrel_Skill_Support_Squirrels = "SFX_Squarrel_Skill_Support_Squirrels";
        /// <summary>
        ///    Skill sound
        /// </summary>
        public static string SOUND_SFX_Squarrel_Skill_Offense = "SFX_Squarrel_Skill_Attack_1";
        /// <summary>
        /// The field calls this Normal_Attack while the value is SFX_Squarrel_Shoot, the form other
        /// heroes use for their Shoot fields.
        /// </summary>
        public static string SOUND_SFX_Squarrel_Normal_Attack = "SFX_Squarrel_Shoot";
        /// <summary>
        ///    Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Strange_Skill_Support = "SFX_Strange_Skill_Support_1";
        public static string SOUND_SFX_Strange_Shoot = "SFX_Strange_Shoot_1";
        public static string SOUND_SFX_Strange_Skill_Attack = "SFX_Strange_Skill_Attack_1";
        public static string SOUND_SFX_Wombat_Skill_Voice = "SFX_Wombat_Skill_Voice";
        /// <summary>
        ///    Shoot noise
        /// </summary>
        public static string SOUND_SFX_Wombat_Shoot = "SFX_CombatWombat_Shoot";
        /// <summary>
        /// Wombat values vary in form: the shoot value reads CombatWombat, and this target value
        /// uses Attack_Target where the field says Skill_Offense_Target.
        /// </summary>
        public static string SOUND_SFX_Wombat_Skill_Offense_Target = "SFX_Wombat_Attack_Target";
        /// <summary>
        ///    Skill voice sound
        /// </summary>
        public static string SOUND_SFX_Wombat_Skill_Support = "SFX_Wombat_Skill_Support";
        public static string SOUND_SFX_Wombat_Skill_Support_GetHit = "SFX_Wombat_Skill_Support_GetHit";
        public static string SOUND_SFX_Wombat_Impact = "SFX_Wombat_Impact";
        /// <summary>
        /// Shoot noise
        /// </summary>
        public static string SOUND_SFX_Cat_Shoot = "SFX_Cat_Shoot";  
        /// <summary>
        /// Skill noise
        /// </summary>
        public static string SOUND_SFX_Cat_Skill_Support = "SFX_Cat_Skill_Support";
        /// <summary>
        /// Cast special noise
        /// </summary>
        public static string SOUND_SFX_PsychicCat_CastSkill = "SFX_Defense_Cat_CastSkill";
        /// <summary>
        /// Special noise as "psychic attack"
        /// </summary>
        public static string SOUND_SFX_PsychicCat_AttackSpecial_Portal = "SFX_Cat_Skill_Attack_Portal";
        /// <summary>
        /// Regular noise as "Psychic Attack"
        /// </summary>
        public static string SOUND_SFX_PsychicCat_AttackSpecial_Laser = "SFX_Defense_Cat_Shoot";
        /// <summary>
        /// The PsychicCat fields mix two value families: the cast and laser values use
        /// SFX_Defense_Cat_, while portal, impact and channel use SFX_Cat_Skill_Attack_.
        /// </summary>
        public static string SOUND_SFX_PsychicCat_AttackSpecial_Impact = "SFX_Cat_Skill_Attack_Impact";
        public static string SOUND_SFX_PsychicCat_AttackSpecial_Channel = "SFX_Cat_Skill_Attack_Channel";
        public static string SOUND_SFX_Tile_Lightning = "SFX_Tile_Lightning";
        public static string SOUND_SFX_TileClear_Lightning = "SFX_TileClear_Lightning";
        /// <summary>
        /// Sound played when mission accomplished.
        /// </summary>
        public static string SOUND_SFX_Win = "SFX_Prewin_1";
        /// <summary>
        /// Sound played when mission failed.
        /// </summary>
        public static string SOUND_SFX_Lose = "SFX_Lose";

        /// <summary>
        /// From here the fields drop the SOUND_ prefix, and each field name equals its value,
        /// unlike most fields above.
        /// </summary>
        public static string SFX_Item_Claw_Grab = "SFX_Item_Claw_Grab";
        public static string SFX_Item_Claw_Move = "SFX_Item_Claw_Move";
        public static string SFX_Item_Claw_Place = "SFX_Item_Claw_Place";
        public static string SFX_Item_Energybar = "SFX_Item_Energybar";
        public static string SFX_Item_Flashbang = "SFX_Item_Flashbang";
        public static string SFX_Item_Honeycomb = "SFX_Item_Honeycomb";
        public static string SFX_Item_Honeycomb_Break = "SFX_Item_Honeycomb_Break";
        public static string SFX_Item_JollyBomb = "SFX_Item_JollyBomb";
        public static string SFX_Item_MagicCube = "SFX_Item_MagicCube";
        public static string SFX_Item_Ooglitar = "SFX_Item_Ooglitar";
        public static string SFX_Item_OoglyStatue = "SFX_Item_OoglyStatue";
        public static string SFX_Item_OoglyStatue_Impact = "SFX_Item_OoglyStatue_Impact";
        public static string SFX_Item_Replicator_HeroPlace = "SFX_Item_Replicator_HeroPlace";
        public static string SFX_Item_Skunk = "SFX_Item_Skunk";
        /// <summary>
        /// This is the only field in the item group whose name lacks Item_.
        /// </summary>
        public static string SFX_Teleport1 = "SFX_Teleport1";
        public static string SFX_Item_CallingCard_Shoot = "SFX_Item_CallingCard_Shoot";
        public static string SFX_Item_Undying_Aura = "SFX_Item_Undying_Aura";
        public static string SFX_Item_Undying_Impact = "SFX_Item_Undying_Impact";
    }

}
