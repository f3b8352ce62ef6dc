/*
 * Runs one battle of a dungeon set. Start picks the first header with battle data, resets the
 * set's results on its first battle, sets up the party and starts the first wave. Update turns
 * taps into opening a treasure box or moving the leader for AP. Attack, on contact, deals damage
 * and takes counters; a kill records exp and kills and drops a box. When a wave empties,
 * NextWaveCoroutine waits for the boxes, then starts another wave, loads the next dungeon or
 * clears the set. EndDungeon commits results and loads the result scene; isEnd stops taps, attacks
 * and repeated endings.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dungeon
{
	/// <summary>
	/// ダンジョンの進行を管理するクラス
	/// </summary>
	public class DungeonManager : MonoBehaviour
	{
		/// <summary>
		/// 宝箱のランク(ドロップランク)が表すもの
		/// </summary>
		const int RANK_COIN = 1;
		const int RANK_HP_POTION = 2;
		const int RANK_AP_POTION = 3;
		const int RANK_EQUIP = 4;
		const int RANK_RARE_EQUIP = 5;
		/// <summary>
		/// These ranks are matched against a box's Rank when it opens. Rank 6 also tells the
		/// tutorial that a locked treasure dropped.
		/// </summary>
		const int RANK_LOCKED_TREASURE = 6;

		/// <summary>
		/// 自身のインスタンス
		/// </summary>
		public static DungeonManager instance;

		/// <summary>
		/// 先頭のキャラクター
		/// </summary>
		public MainCharacter mainCharacter;

		/// <summary>
		/// 後に続くキャラクター
		/// </summary>
		public SubCharacter[] subCharacters;

		public Wave wave;
		public TreasureBox treasureBoxPrefab;
		public Transform banishingPoint;
		public MenuArea menuArea;
		public Camera dungeonCamera;
		public Gauge hpGauge;
		public Text apPotionText;
		public DungeonTutorial tutorialPrefab;

		/// <summary>
		/// 移動に使うAP
		/// </summary>
		public int moveAP = 1;

		/// <summary>
		/// AP回復薬で回復するAP
		/// </summary>
		public int apPotionValue = 10;

		/// <summary>
		/// レア敵の出現率
		/// </summary>
		public float rarePopRate = 0.1f;

		/// <summary>
		/// 次のウェーブまでの時間
		/// </summary>
		public float nextWaveTime = 1f;

		DungeonTutorial tutorial;
		DungeonData dungeonData;
		/// <summary>
		/// Zero-based: a wave is the boss wave when waveCount equals enemy_wave − 1.
		/// </summary>
		int waveCount;
		/// <summary>
		/// Set when the last wave asked for a rare enemy and Create returned false, so the next
		/// wave asks again without a new roll.
		/// </summary>
		bool isRarePending;
		int hp;
		int maxHP;
		bool isEnd;
		/// <summary>
		/// Holds boxes not yet opened. Taps are tested only against these, and the next wave waits
		/// until the list is empty.
		/// </summary>
		List<TreasureBox> treasureBoxes = new List<TreasureBox>();

		void Awake()
		{
			instance = this;
			// The tutorial exists only in tutorial mode, and every use of it is null-checked, so
			// the battle runs the same without it.
			if (ParameterManager.IsTutorial)
			{
				tutorial = Instantiate(tutorialPrefab);
				tutorial.transform.SetParent(transform, false);
			}
		}

		IEnumerator Start()
		{
			// クリア済みのセットはイベントを飛ばしてバトルから始まる
			var header = DungeonHeaderManager.GetCurrentDungeonHeader();
			// Headers without battle data are skipped with Next. For example, with [event-only,
			// battle] the battle starts at the second header.
			while (header.dungeon_data == null && DungeonHeaderManager.Next())
				header = DungeonHeaderManager.GetCurrentDungeonHeader();
			dungeonData = header.dungeon_data;

			// セットの最初のバトルで成果をリセットし、以降のバトルで加算する
			var headers = DungeonHeaderManager.GetCurrentDungeonSet().dungeon_header_list;
			// Results are reset only when no earlier header in the set has a battle. With [A
			// event, B battle, C battle], B resets them, and at C the earlier B means they keep
			// adding.
			if (headers.TakeWhile(h => h != header).All(h => h.dungeon_data == null))
			{
				ParameterManager.IsClear = false;
				ParameterManager.Exp = 0;
				ParameterManager.DropCoin = 0;
				ParameterManager.EvoDatas = null;
				ParameterManager.DropEquipList.Clear();
				ParameterManager.DropTreasureList.Clear();
				ParameterManager.KillCountsClear();
			}

			// Party slot 0 leads; slots 1 to n follow in order.
			mainCharacter.Initialize(UnitManager.GetPartyUnit(0));
			for (int i = 0; i < subCharacters.Length; i++)
			{
				subCharacters[i].Initialize(UnitManager.GetPartyUnit(i + 1));
			}

			SoundManager.PlayBGM(dungeonData.bgm);

			// The party shares one HP pool, which starts full each battle.
			maxHP = hp = UnitManager.GetHP();
			apPotionText.text = APManager.APPotion.ToString();

			// チュートリアルの初期化を待ってから最初のウェーブを出す
			yield return null;
			StartWave();
		}

		void StartWave()
		{
			// レア敵が出なかったときは次のウェーブで再び抽選する
			bool isBossPop = waveCount == dungeonData.enemy_wave - 1;
			isRarePending = !wave.Create(dungeonData, isBossPop, isRarePending || Random.value < rarePopRate);

			if (tutorial != null)
				tutorial.OnWaveStart();
		}

		void Update()
		{
			// The gauge is refreshed before the early returns, so it stays current after the end
			// and under the tutorial overlay.
			hpGauge.Set(hp, maxHP);

			if (isEnd || (tutorial != null && tutorial.IsOverlay))
				return;

			if (!Input.GetMouseButtonDown(0) || menuArea.Contains())
				return;

			var pos = (Vector2)dungeonCamera.ScreenToWorldPoint(Input.mousePosition);

			// 宝箱をタップしたら開ける
			var treasureBox = treasureBoxes.FirstOrDefault(box => box.collider.enabled && box.collider.OverlapPoint(pos));
			if (treasureBox != null)
			{
				treasureBox.Open();
				return;
			}

			// 待機中ならAPを使って移動する
			if (!mainCharacter.IsWait() || !APManager.DecreaseAP(moveAP))
				return;

			// Skills may give back part of the AP just spent.
			int recovery = SkillManager.RecoveryAP(UnitManager.GetPartySkillList(), moveAP);
			if (recovery > 0)
				APManager.IncreaseAP(recovery);

			// The tap point is converted into the leader's parent space, because Move takes a
			// local position.
			mainCharacter.Move(mainCharacter.transform.parent.InverseTransformPoint(pos));
		}

		/// <summary>
		/// 敵に触れた時の攻撃
		/// </summary>
		public void Attack(Enemy enemy)
		{
			if (isEnd)
				return;

			var skillList = UnitManager.GetPartySkillList();
			var enemyData = enemy.GetEnemyData();
			// The enemy's number drifts toward isRight, and the counter's number toward the
			// opposite side.
			bool isRight = enemy.transform.position.x > mainCharacter.transform.position.x;
			int atk = UnitManager.GetAtk();

			enemy.ResetHitCount();

			// 通常攻撃(クリティカル込み)
			float critical = SkillManager.CriticalMagnification(skillList);
			// For example, atk 100, an attack magnification of 1.2 and a critical of 1.5 give
			// (int)180. Any critical above 1 marks the hit CRITICAL.
			int damage = (int)(atk * SkillManager.AttackMagnification(skillList, enemyData) * critical);
			bool isDead = enemy.Attack(damage, critical > 1f ? DAMAGE_TYPE.CRITICAL : DAMAGE_TYPE.NORMAL, true, isRight);

			// 追撃(属性1〜4は水・木・土・火)
			foreach (var additional in SkillManager.AdditionalDamage(skillList, atk))
			{
				// Element e maps to the DAMAGE_TYPE value e + 1, so element 1 becomes value 2;
				// element 0 stays NORMAL.
				var type = additional.element == 0 ? DAMAGE_TYPE.NORMAL : (DAMAGE_TYPE)(additional.element + 1);
				isDead |= enemy.Attack(additional.damage, type, true, isRight);
				// The follow-up damage is added to the total, so drain is computed from everything
				// dealt.
				damage += additional.damage;
			}

			// HP吸収
			Heal(SkillManager.DrainHP(skillList, damage));

			// 倒せなかったら反撃を受ける
			if (!isDead)
			{
				int counter = (int)(enemy.GetAtk() * SkillManager.CounterMagnification(skillList, enemyData));
				DamageEffectManager.Set(mainCharacter.transform.position, counter, DAMAGE_TYPE.COUNTER, true, !isRight, 0f);
				// HP never goes below 0.
				hp = Mathf.Max(0, hp - counter);
			}

			mainCharacter.Attack(!isDead);

			if (isDead)
				OnKill(enemy);

			if (hp <= 0)
			{
				// 全滅
				ParameterManager.IsClear = false;
				EndDungeon();
			}
		}

		void Heal(int value)
		{
			// Healing never lifts HP above maxHP.
			hp = Mathf.Min(hp + value, maxHP);
		}

		IEnumerable<Character> Characters()
		{
			// Only characters whose objects are active take part.
			return new Character[] { mainCharacter }.Concat(subCharacters).Where(c => c.gameObject.activeSelf);
		}

		void OnKill(Enemy enemy)
		{
			wave.RemoveEnemy(enemy);

			int exp = enemy.GetExp();
			ParameterManager.Exp += exp;
			bool isLevelUp = false;
			// |= keeps the loop from short-circuiting, so every active character gets the exp even
			// after one levels up.
			foreach (var character in Characters())
				isLevelUp |= character.AddTempExp(exp);
			if (isLevelUp && tutorial != null)
				tutorial.OnLevelUp();

			ParameterManager.IncreaseKillCount(enemy.GetEnemyData().family, 1);

			DropTreasureBox(enemy);

			if (wave.GetEnemyCount() == 0)
			{
				if (tutorial != null)
					tutorial.OnWaveEnd();
				StartCoroutine(NextWaveCoroutine());
			}
		}

		void DropTreasureBox(Enemy enemy)
		{
			var magnifications = SkillManager.TreasureBoxDropRate(UnitManager.GetPartySkillList());
			DropRankPattern.DropRankPatternItem dropRank = null;
			// The tutorial may script the rank; a null result falls back to the normal lottery.
			if (ParameterManager.IsTutorial)
				dropRank = enemy.IsBoss ? TutorialManager.BossTutorialDropRank() : TutorialManager.NextTutorialDropRank();
			if (dropRank == null)
			{
				// Boss takes precedence over rare, and rare over default.
				var pattern = enemy.IsBoss ? ParameterManager.BossDropPattern : enemy.IsRare ? ParameterManager.RareDropPattern : ParameterManager.DefaultDropPattern;
				dropRank = pattern.LotteryDropRank(magnifications);
			}

			var treasureBox = Instantiate(treasureBoxPrefab);
			treasureBox.transform.SetParent(transform);
			treasureBox.transform.position = enemy.transform.position;
			treasureBox.Initialize(enemy.IsBoss ? dungeonData.boss_drop_pettern : dungeonData.enemy_drop_pattern,
				dropRank.drop_rank, dropRank.num, dungeonData.drop_equip_level);
			treasureBoxes.Add(treasureBox);

			if (tutorial != null)
			{
				if (dropRank.drop_rank == RANK_LOCKED_TREASURE)
					tutorial.OnDropLockedTreasure();
				else
					tutorial.OnDropTreasure();
			}
		}

		/// <summary>
		/// 宝箱を開けた時の処理
		/// </summary>
		public void OnOpenTreasureBox(TreasureBox treasureBox)
		{
			var skillList = UnitManager.GetPartySkillList();
			bool isEquip = false;
			switch (treasureBox.Rank)
			{
			case RANK_COIN:
				ParameterManager.DropCoin += treasureBox.Num;
				break;
			case RANK_HP_POTION:
				Heal((int)(treasureBox.Num * SkillManager.HPPotionMagnification(skillList)));
				foreach (var character in Characters())
					character.StartAnimationHPPotion();
				break;
			case RANK_AP_POTION:
				APManager.IncreaseAP((int)(treasureBox.Num * SkillManager.APPotionMagnification(skillList)));
				foreach (var character in Characters())
					character.StartAnimationAPPotion();
				break;
			case RANK_EQUIP:
			case RANK_RARE_EQUIP:
				// The tutorial always gives its fixed item; otherwise the box's drop pattern draws
				// one for its rank.
				var equipBaseData = ParameterManager.IsTutorial ? TutorialManager.GetTutorialEquipData() : treasureBox.DropPattern.LotteryDropItem(treasureBox.Rank).equip_data;
				ParameterManager.DropEquipList.Add(EquipManager.CreateEquipData(equipBaseData, treasureBox.Lv));
				isEquip = true;
				break;
			case RANK_LOCKED_TREASURE:
				// 鑑定画面で入手場所としてダンジョンセット名を表示するため、セットのIDを持たせる
				ParameterManager.DropTreasureList.Add(EquipManager.CreateLockedTreasure(treasureBox.DropPattern.LotteryDropItem(treasureBox.Rank).equip_data,
					treasureBox.Lv, DungeonHeaderManager.GetCurrentDungeonSet().dungeon_set_id));
				break;
			}

			// Removing the box here lets Update ignore it and lets NextWaveCoroutine stop waiting
			// for it.
			treasureBoxes.Remove(treasureBox);
			treasureBox.StartCollectAnimation(banishingPoint);

			if (tutorial != null)
				tutorial.OnOpenTreasure(isEquip);
		}

		/// <summary>
		/// AP回復薬を使う
		/// </summary>
		public void OnPressAPPotion()
		{
			// With no potion left, nothing happens.
			if (!APManager.DecreaseAPPotion(1))
				return;

			APManager.IncreaseAP((int)(apPotionValue * SkillManager.APPotionMagnification(UnitManager.GetPartySkillList())));
			apPotionText.text = APManager.APPotion.ToString();
			foreach (var character in Characters())
				character.StartAnimationAPPotion();
		}

		/// <summary>
		/// 宝箱をすべて開けてチュートリアルのメッセージが閉じたら次のウェーブへ、最後のウェーブならクリア
		/// </summary>
		IEnumerator NextWaveCoroutine()
		{
			yield return new WaitWhile(() => treasureBoxes.Count > 0 || (tutorial != null && tutorial.IsOverlay));
			yield return new WaitForSeconds(nextWaveTime);

			// A wipe during the wait may already have ended the battle.
			if (isEnd)
				yield break;

			// With enemy_wave 3, the increments to 1 and 2 start new waves, and 3 moves on.
			if (++waveCount < dungeonData.enemy_wave)
			{
				StartWave();
				yield break;
			}

			// 次のダンジョンへ
			if (DungeonHeaderManager.Next())
			{
				// isEnd stops input here without committing results; the next battle of the set
				// keeps adding to them.
				isEnd = true;
				if (DungeonHeaderManager.GetCurrentDungeonHeader().event_data != null)
					SceneBase.MainSceneBase.LoadScene("14_Event", true);
				else
					SceneBase.MainSceneBase.LoadScene(ParameterManager.IsTutorial ? "02_Dungeon" : "08_Loading");
				yield break;
			}

			// セットのクリア
			DungeonHeaderManager.SetClearedDungeonSet();
			ParameterManager.IsClear = true;
			if (ParameterManager.IsTutorial)
				TutorialManager.EndTutorialDungeon();
			EndDungeon();
		}

		/// <summary>
		/// 成果を反映してリザルトへ
		/// </summary>
		void EndDungeon()
		{
			// This guard keeps a wipe and a clear from committing the results twice.
			if (isEnd)
				return;
			isEnd = true;

			UnitManager.AddExp(ParameterManager.Exp);
			// Evolutions are checked after the exp has been added.
			ParameterManager.EvoDatas = UnitManager.CheckEvolution().ToArray();
			EquipManager.AddEquipDatas(ParameterManager.DropEquipList);
			EquipManager.AddLockedTreasures(ParameterManager.DropTreasureList);
			CoinManager.IncreaseCoin(ParameterManager.DropCoin);
			AchievementManager.IncreaseKillCount(ParameterManager.KillCounts);

			SceneBase.MainSceneBase.LoadScene("03_DungeonResult");
		}
	}
}
