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
			"BattleMain/gobjDamageNum=DamageNum", "BattleMain/gobjBattleTurn=BattleTurn", "BattleMain/gobjBattleBg=BattleBgController",
			// the party: one template character, copied for the five
			"BattleMain/PlayerChara=PlayerCharaController", "CharaLoader=CharacterLoader",
			"BattleMain/PlayerChara/gobjCopyObject/Chara=PlayerChara,BattleCharaCommon",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjCharaPosition=CharaMgr,BoxCollider",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjAttackEffect=AttackEffectController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjJobSkill=JobSkillController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjPremiumSkill=JobSkillController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjDebuffController=PlayerCharaDebuffController",
			"BattleMain/PlayerChara/gobjCopyObject/Chara/gobjStateHitEffect=StateHitEffectController",
			// the enemies: one template, copied for the six
			"BattleMain/EnemyController=EnemyController",
			"BattleMain/EnemyController/gobjCopyObject/Enemy=Enemy,BattleCharaCommon,EnemySub,BoxCollider",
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
			"GameObj/AttributeChara/gobjAbilityPanel=AbilityPanelController",
			"GameObj/Memento=Memento,MementoMultiInput", "GameObj/Memento/gobjChangeBtn>OnOptimaChangeBtn",
			"Gauge/BreakGauge=BreakGauge", "Gauge/Hp=HpController",
			"MsgWindow=MsgWindow", "AbilityState=AbilityStateController",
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
