/*
 * Named integer IDs grouped in one class so other code can refer to them as PremiumSkillCommon
 * constants without an instance. They are C# const fields, so their values are compiled into any
 * code that uses them, and changing a value needs that code rebuilt. The entries are not sorted by
 * value, and no two of them share a value; keeping values distinct matters wherever they are
 * compared against one ID or used as switch case labels, where a duplicate would not compile.
 */
using UnityEngine;

/// <summary>
///  レア(必殺技ではない)必殺技用に使う共通スクリプト
/// </summary>
public class PremiumSkillCommon : MonoBehaviour
{
	//キャラ自身の技が付いているキャラの定数
	public const int	c_StoneskinCharaId					= 177;
	/// <summary>
	/// Three separate IDs carry job change in their names: c_JobChangeSing 204, this one 205 and
	/// c_JobChange 343; they are not interchangeable.
	/// </summary>
	public const int	c_JobChangeCharaId					= 205;
	public const int	c_SoulVoiceCharaId					= 207;
	public const int	c_MightyGuardCharaId				= 102;
	/// <summary>
	/// The name ends in lower-case id, unlike its neighbours; refer to it exactly as written.
	/// </summary>
	public const int	c_ImpactBreakCharaid				= 90;
	public const int	c_NocturneCharaId					= 6;
	public const int	c_AutoCrossbow						= 65;
	public const int	c_GalianBeast						= 59;
	public const int	c_Sprinkle							= 45;
	public const int	c_RoughDivide						= 43;
	public const int	c_EnFire							= 58;
	public const int	c_MasterOfArms						= 29;
	public const int	c_TransForm							= 35;
	public const int	c_Mafuken							= 37;
	public const int	c_Fusuishi							= 206;
	public const int	c_WhiteMagicCura					= 174;
	public const int	c_GilSteal							= 261;
	public const int	c_ShieldOfLight						= 176;
	public const int	c_AutoPotion						= 47;
	public const int	c_DamageCharge						= 191;
	public const int	c_Arousal							= 250;
	public const int	c_Flare								= 181;
	/// <summary>
	/// Besides the first group only this constant ends in Id; the suffix does not mark a different
	/// kind of value.
	/// </summary>
	public const int	c_BackwaterId						= 253;
	public const int	c_RevengeMode						= 57;
	public const int	c_BurningRave						= 114;
	public const int	c_RaijinFlyingDragon				= 259;
	/// <summary>
	/// c_HissatuWaza is 66 and c_Hissatu is 109; they are distinct IDs despite the shared prefix.
	/// </summary>
	public const int	c_HissatuWaza						= 66;
	public const int	c_Dragon							= 32;
	public const int	c_SpiritWave						= 112;
	public const int	c_MasterSummon						= 50;
	public const int	c_HealSong							= 108;
	public const int	c_BlackRequiem						= 235;
	public const int	c_ForceOfMore						= 221;
	public const int	c_CrystalCore						= 239;
	public const int	c_GuardianDeity						= 122;
	public const int	c_16Hit								= 127;
	public const int	c_RoundSlash						= 266;
	public const int	c_Dice								= 94;
	public const int	c_Flashing							= 258;
	public const int	c_Blink16							= 126;
	public const int	c_Shout								= 186;
	public const int	c_Shippujinrai						= 93;
	public const int	c_CanonLaser						= 168;
	public const int	c_Feida								= 89;
	public const int	c_MagicSwordDisturbance				= 272;
	public const int	c_Butigire							= 52;
	public const int	c_TWater							= 101;
	public const int	c_WMeteor							= 196;
	public const int	c_JobChangeSing						= 204;
	public const int	c_AngeloStrike						= 44;
	public const int	c_Enochian							= 178;
	public const int	c_Ninjutsu							= 106;
	public const int	c_AbsoluteTemperature				= 232;
	public const int	c_SynchroDrive						= 86;
	public const int	c_RedSnowstorm						= 264;
	public const int	c_ShadowFang						= 64;
	public const int	c_Training							= 99;
	public const int	c_StellarBurst						= 318;
	public const int	c_Youjinbou							= 282;
	public const int	c_BahamutShin						= 310;
	public const int	c_AttackReel						= 100;
	public const int	c_GleamOfKename						= 245;
	public const int	c_Shock								= 247;
	public const int	c_HelpOfFairy						= 269;
	public const int	c_Tornado							= 274;
	public const int	c_SensualDance						= 280;
	public const int	c_DarkFlame							= 30;
	public const int	c_HissatuKenRetsu					= 63;
	public const int	c_QuickDraw							= 249;
	public const int	c_FriendThrow						= 70;
	public const int	c_Eclipse							= 275;
	public const int	c_GiantSwing						= 317;
	public const int	c_AngerMax							= 92;
	public const int	c_BlitzAce							= 341;
	public const int	c_DoublePhase						= 342;
	public const int	c_JobChange							= 343;
	public const int	c_ImmobilityIgnorance				= 187;
	public const int	c_AimArm							= 188;
	public const int	c_Hades								= 285;
	public const int	c_BladeStorm						= 268;
	public const int	c_Siren								= 284;
	public const int	c_Fujin								= 308;
	public const int	c_BladeBeam							= 240;
	public const int	c_SafetyGuard						= 241;
	public const int	c_FrostWave							= 316;
	public const int	c_Shell16							= 309;
	public const int	c_ArmourThrust						= 322;
	/// <summary>
	/// c_Apocalypse 289 and c_ApocalypseChaos 323 are separate entries, as are c_Flare 181,
	/// c_MegaFlare 265 and c_ShadowFlare 371.
	/// </summary>
	public const int	c_Apocalypse						= 289;
	public const int	c_Ark								= 283;
	public const int	c_EnergyShare						= 238;
	public const int	c_WalkThePlank						= 321;
	public const int	c_PretendStrong						= 110;
	public const int	c_ImperialAuthority					= 326;
	public const int	c_Hekatonkheires					= 328;
	public const int	c_MineBullets						= 260;
	public const int	c_EnCourage							= 315;
	public const int	c_SuperNova							= 96;
	public const int	c_BigBurn							= 231;
	public const int	c_ShadowFlare						= 371;
	public const int	c_Meteorite10						= 230;
	public const int	c_ThunderOfReferee					= 242;
	public const int	c_Hissatu							= 109;
	public const int	c_FrogCatch							= 124;
	public const int	c_SceneDrive						= 87;
	public const int	c_BearKilling						= 333;
	public const int	c_Earthquake						= 307;
	public const int	c_QuickShot							= 115;
	public const int	c_Aria								= 313;
	public const int	c_Missing							= 257;
	public const int	c_JechtShoot						= 251;
	public const int	c_BlowOfAkatsuki					= 83;
	public const int	c_Seiki								= 254;
	public const int	c_WaveChannon						= 276;
	public const int	c_MegaFlare							= 265;
	public const int	c_Enterprise						= 113;
	public const int	c_CompleteAltema					= 312;
	public const int	c_Valefor							= 359;
	public const int	c_RedBeard							= 357;
	public const int	c_UltraBaall						= 103;
	public const int	c_GigaflareSword					= 281;
	public const int	c_MagicReflection					= 121;
	public const int	c_BackLarge							= 358;
	public const int	c_NewtonsRings						= 311;
	public const int	c_ApocalypseChaos					= 323;
	public const int	c_Impration							= 360;
	public const int	c_GrandCross						= 334;
	public const int	c_GrandTrine						= 67;
	public const int	c_Violent							= 68;
	public const int	c_Summon							= 314;
	public const int	c_Sketch							= 61;
	public const int	c_OverSoul							= 345;
	public const int	c_ShockWave							= 116;
	public const int	c_Bomber							= 389;
	public const int	c_Architecture						= 291;
	public const int	c_HolyBlade							= 327;
	public const int	c_ElementWhip						= 331;
	public const int	c_SoulShot							= 417;
	public const int	c_MagicWall							= 384;
	public const int	c_AerialPulse						= 354;
	public const int	c_OverDeath							= 399;
	public const int	c_GuidingLight						= 337;
	public const int	c_Hyakka							= 388;
	/// <summary>
	/// Highest value in the list, 439; new constants are appended here and must pick a value not
	/// already used above.
	/// </summary>
	public const int	c_EyebrowsDragon					= 439;
}
