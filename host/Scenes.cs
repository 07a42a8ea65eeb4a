// The scene table: each scene the game loads, with the root objects it holds and their scripts
// ("object path=Script,Script"). Scenes are not written as files; a script that is not in the build yet
// leaves its object empty.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
	{
		{ "Menu_MakerLogo", new[] { "MakerLogo=MakerLogoScript" } },
		{ "Title", new[] { "Title=TitleScript" } },
		{ "Menu_DownLoading", new[] { "DownLoading=Menu_DownloadingScript" } },
		{ "MainMenu", new[] { "Main Menu=MainMenuScript" } },
		{ "Opening", new[] { "Opening=TitleOPScript" } },
		{ "QuestMain", new[] {
			// the puzzle and the quest's flow
			"Anchor/Picross=QuestMain,QuestionController,QuestionCreater,PaintController,HintController",
			"Anchor/Picross/copyPaintObject=PaintObj", "Anchor/Picross/copyHintObject=HintObj",
			"Anchor/Picross/gobjLineEffectController=LineEffectController", "Anchor/Picross/gobjAnswerScore=AnswerSpeed",
			// the battle: the flow, the action queue, damage numbers, messages
			"BattleMain=BattleMain,BattleController,BattleCommon,BattleMsg,DamageController,RecoveryController",
			"BattleMain/gobjDamageNum=DamageNum", 
			// the damage number's digits, each a sprite that plays its pop animation
			"BattleMain/gobjDamageNum/gobjDamageNum0/Num=UISprite,UnityEngine.Animation", "BattleMain/gobjDamageNum/gobjDamageNum1/Num=UISprite,UnityEngine.Animation", "BattleMain/gobjDamageNum/gobjDamageNum2/Num=UISprite,UnityEngine.Animation", "BattleMain/gobjDamageNum/gobjDamageNum3/Num=UISprite,UnityEngine.Animation", "BattleMain/gobjDamageNum/gobjDamageNum4/Num=UISprite,UnityEngine.Animation", 
			"BattleMain/gobjBattleTurn=BattleTurn", "BattleMain/gobjBattleTurn/gobjBattleTurnSet=UnityEngine.Animation", "BattleMain/gobjBattleTurn/gobjEndlessTurnSet=UnityEngine.Animation", "BattleMain/gobjBattleBg=BattleBgController",
			// the party: one template character, copied for the five
			"BattleMain/PlayerChara=PlayerCharaController", "CharaLoader=CharacterLoader",
			"BattleMain/PlayerChara/gobjCopyObject/Chara=PlayerChara,BattleCharaCommon",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjCharaPosition=CharaMgr,UnityEngine.BoxCollider",
			// the character's animation objects, each holding its SpriteStudio root as the prefabs do
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjCharaPosition/gobjAnimList0/Root=Script_SpriteStudio_Root", "BattleMain/PlayerChara/gobjCopyObject/Chara/gobjCharaPosition/gobjAnimList1/Root=Script_SpriteStudio_Root", "BattleMain/PlayerChara/gobjCopyObject/Chara/gobjCharaPosition/gobjAnimList2/Root=Script_SpriteStudio_Root",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjAttackEffect=AttackEffectController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjJobSkill=JobSkillController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjPremiumSkill=JobSkillController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjDebuffController=PlayerCharaDebuffController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjStateHitEffect=StateHitEffectController",
			// the enemies: one template, copied for the six
			"BattleMain/EnemyController=EnemyController",
			"BattleMain/EnemyController/gobjCopyObject/Enemy=Enemy,BattleCharaCommon,EnemySub,UnityEngine.BoxCollider",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjEnemy=CharaMgr",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjHpGauge=CharaHpGauge",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjTurnGauge=EnemyTurnGauge",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjBuffIcon=EnemyDebuffIcon",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjAttackBase=AttackEffectController",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjHate=EnemyHate",
			"BattleMain/EnemyController/gobjCopyObject/Enemy/gobjStateHitEffect=StateHitEffectController",
			"BattleMain/EnemyController/gobjTargetLock=TargetLock",
			"gobjAnimList[3]", "gobjDamageNum[5]", "gobjIconSet[6]", "gobjElements[6]", "gobjHpNumber[6]",
			// the portraits beside the puzzle, the optima button, the gauges
			"GameObj/AttributeChara=AttrCharaController", "gobjChara[5]", "gobjHideFilter[5]",
			"GameObj/AttributeChara/gobjChara0=AttrCharaObj", "GameObj/AttributeChara/gobjChara1=AttrCharaObj",
			"GameObj/AttributeChara/gobjChara2=AttrCharaObj", "GameObj/AttributeChara/gobjChara3=AttrCharaObj",
			"GameObj/AttributeChara/gobjChara4=AttrCharaObj",
			"gobjSkillIconAnime[2]",
			"GameObj/AttributeChara/gobjChara0/gobjSkillIconAnime0=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara0/gobjSkillIconAnime1=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara1/gobjSkillIconAnime0=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara1/gobjSkillIconAnime1=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara2/gobjSkillIconAnime0=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara2/gobjSkillIconAnime1=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara3/gobjSkillIconAnime0=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara3/gobjSkillIconAnime1=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara4/gobjSkillIconAnime0=UnityEngine.Animation", "GameObj/AttributeChara/gobjChara4/gobjSkillIconAnime1=UnityEngine.Animation",
			"GameObj/AttributeChara/gobjAbilityPanel=AbilityPanelController",
			"GameObj/Memento=Memento,MementoMultiInput", "GameObj/Memento/gobjChangeBtn>OnOptimaChangeBtn",
			"Gauge/BreakGauge=BreakGauge", "Gauge/Hp=HpController",
			"MsgWindow=MsgWindow", "MsgWindow/gobjMessage=UILabel", "gobjIcon[6]", "MsgWindow/gobjIcon0=UISprite", "MsgWindow/gobjIcon1=UISprite", "MsgWindow/gobjIcon2=UISprite", "MsgWindow/gobjIcon3=UISprite", "MsgWindow/gobjIcon4=UISprite", "MsgWindow/gobjIcon5=UISprite", 
			"AbilityState=AbilityStateController",
			// defeat and victory
			"Anchor/Picross/gobjContinueWindow/Yes>OnContinueYes", "Anchor/Picross/gobjContinueWindow/No>OnContinueNo",
			"Anchor/Picross/gobjQuestClear=QuestClearMain",
			"Anchor/Picross/gobjQuestClear/gobjCharaController=QuestClearCharaController",
			"Anchor/Picross/gobjQuestClear/gobjDropItemWindow=DropItemWindow",
			"Anchor/Picross/gobjQuestClear/gobjRankUpWindow=QuestClearRankUpWindow",
			"Anchor/Picross/gobjQuestClear/gobjMissionWindow=QuestClearMissionWindow",
			"Anchor/Picross/gobjQuestClear/gobjGroupMissionWindow=QuestClearGroupMissionWindow",
			"Anchor/Picross/gobjQuestClear/gobjSerialMailWindow=QuestClearSerialMailWindow",
			"Anchor/Picross/gobjQuestClear/gobjFriendRequest=QuestClearFriendRequest",
			"Anchor/Picross/gobjQuestClear/gobjNextBtn>OnNextBtn",
		} },
		{ "Exa_OP", new[] { "Exa_OP=MenuExaOpeningScript" } },
		{ "Exa_Success", new[] { "Exa_Success=Menu_ExaSuccess" } },
		{ "Endless_End", new[] { "Endless_End=Menu_EndlessEnd" } },
		{ "ChocoboResult", new[] { "ChocoboResult=ChocoboResult" } },
		{ "EndleseTest", new[] { "EndleseTest=Endless_Test" } },
		{ "Seq_Maintenance", new string[0] },
		{ "Seq_VersionErr", new string[0] },
	};

	/// <summary>Gives the engine stand-in the table and the project's resources folder (src/Resources).</summary>
	public static void Install()
	{
		EngineLoop.Scenes = Table;
		if (string.IsNullOrEmpty(Resources.Root))
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) { Resources.Root = Path.Combine(d.FullName, "src", "Resources"); break; }
		}
	}
}
