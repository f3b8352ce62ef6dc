/*
 * Turns a list of owned skills into battle and reward modifiers: extra hits, HP drain, AP refunds,
 * critical multipliers, drop-rate and party stat multipliers, enemy-specific damage factors,
 * potion and sell multipliers, and max AP. Each public method filters skills by a fixed
 * skill_category number through GetValiditySkills or GetValiditySkillList. Those helpers apply the
 * stacking rule: if every skill in the category has overlap set they all count, otherwise only the
 * copies with the highest skill_id count. Percent values are summed as integers and divided by
 * 100, and proc chances are rolled with Random.Range(0, 100).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// スキルの効果による変動処理担当
public class SkillManager : MonoBehaviour
{
    // singleton
    private static SkillManager instance;

    // INDEX型として扱う inspector上から設定
    public SkillList skillBaseDataList;

    // 現在のスキルマネージャ
    public static SkillManager Instance
    {
        get
        {
            return instance;
        }
    }

    // スタート
    private void Awake()
    {
        // Every static member reads this field, so Awake must have run on a scene instance before
        // any of them is called.
        instance = this;
    }

    // スキルIDを元にスキルのベース情報を取得
    public static SkillBaseData GetSkillBaseData(int id)
    {
        // Delegates the id lookup to the inspector-assigned SkillList through the singleton, so
        // instance must already be set.
        return instance.skillBaseDataList.GetSkillData(id);
    }

    // 追加ダメージ計算
    public static List<Damage> AdditionalDamage(List<SkillData> skillList, int ptAtk)
    {
        // Collects the extra hits as a list; an empty list means no skill procced this call.
        var result = new List<Damage>();

        // ダメージ計算
        for (int i = 1; i <= 4; i++)
        {
            // Categories 1 to 4 are separate elemental extra-hit kinds, and each valid group in
            // each category gets its own roll.
            var validityGroups = GetValiditySkillList(skillList, i);

            foreach (var validitySkills in validityGroups)
            {
                var attr = validitySkills.FirstOrDefault();
                if (attr != null)
                {
                    // Copies of the same skill add their values, so two copies of 30 give a 60%
                    // proc chance; because Random.Range returns 0 to 99, a total of 100 or more
                    // always procs.
                    int rate = validitySkills.Sum(skill => skill.value);
                    int element = attr.baseData.skill_prm1;
                    int magnification = attr.baseData.skill_prm2;

                    if (Random.Range(0, 100) < rate)
                    {
                        var damage = new Damage();
                        // Integer arithmetic, multiplied before dividing: ptAtk 250 with
                        // skill_prm1 150 gives 375, and the remainder is dropped.
                        damage.damage = ptAtk * magnification / 100;
                        damage.element = element;
                        result.Add(damage);
                    }
                }
            }
        }

        // 連続攻撃計算
        var comboGroups = GetValiditySkillList(skillList, 5);

        foreach (var validitySkills in comboGroups)
        {
            var skill = validitySkills.FirstOrDefault();
            if (skill != null)
            {
                int rate = validitySkills.Sum(s => s.value);
                // For category 5, skill_prm1 is the number of extra hits, not a multiplier.
                int count = skill.baseData.skill_prm1;

                // 乱数が確立以下なら追加攻撃
                if (Random.Range(0, 100) < rate)
                {
                    // One roll adds all hits: count 3 with ptAtk 200 adds three entries of 200,
                    // each with element 0.
                    for (int i = 0; i < count; i++)
                    {
                        var damage = new Damage();
                        damage.damage = ptAtk;
                        damage.element = 0;
                        result.Add(damage);
                    }
                }
            }
        }
        return result;
    }

    // 吸収量取得
    public static int DrainHP(List<SkillData> skillList, int damage)
    {
        int result = 0;
        // HP吸収
        var validityGroups = GetValiditySkillList(skillList, 6);
        foreach (var validitySkills in validityGroups)
        {
            var skill = validitySkills.FirstOrDefault();
            if (skill != null)
            {
                int rate = validitySkills.Sum(s => s.value);
                int magnification = skill.baseData.skill_prm1;

                // 乱数が確立以下なら吸収発動
                if (Random.Range(0, 100) < rate)
                {
                    // Each group that procs adds its share of the damage dealt: damage 300 at 20
                    // gives 60, and two procced groups sum.
                    result += damage * magnification / 100;
                }
            }
        }
        return result;
    }

    // APを消費した回復量取得
    public static int RecoveryAP(List<SkillData> skillList, int paidAP)
    {
        int result = 0;
        var validityGroups = GetValiditySkillList(skillList, 7);
        foreach (var validitySkills in validityGroups)
        {
            var skill = validitySkills.FirstOrDefault();
            if (skill != null)
            {
                int rate = validitySkills.Sum(s => s.value);
                int magnification = skill.baseData.skill_prm1;

                // 乱数が確立以下なら吸収発動
                if (Random.Range(0, 100) < rate)
                {
                    // Same scheme as DrainHP but with category 7 applied to the AP just spent:
                    // paidAP 50 at 40 gives 20.
                    result += paidAP * magnification / 100;
                }
            }
        }
        return result;
    }

    // クリティカル倍率
    public static float CriticalMagnification(List<SkillData> skillList)
    {
        var validityGroups = GetValiditySkillList(skillList, 8);
        foreach (var validitySkills in validityGroups)
        {
            int rate = validitySkills.Sum(skill => skill.value);
            // The smallest skill_prm1 in the group is used as the multiplier percent.
            int magnification = validitySkills.Min(skill => skill.baseData.skill_prm1);
            
            // 乱数が確立以下なら発動
            if (Random.Range(0, 100) < rate)
            {
                // The first group whose roll succeeds decides the result and later groups are not
                // rolled; 150 becomes 1.5f. 1f is returned when nothing procs.
                return magnification / 100f;
            }
        }
        return 1f;
    }

    // アイテムドロップレート倍率
    public static Dictionary<int,float> TreasureBoxDropRate(List<SkillData> skillList)
    {
        // Maps a key (the group's smallest skill_prm1) to a multiplier that starts at 1.0 and is
        // shifted by each group's summed value.
        var magnifications = new Dictionary<int, float>();

        // 通常
        for (int i = 9; i <= 11; i++)
        {
            GetValiditySkillList(skillList, i).ForEach(validitySkills =>
            {
                int rate = validitySkills.Sum(skill => skill.value);
                // Groups with the same key in categories 9 to 11 accumulate into one entry instead
                // of replacing it.
                int key = validitySkills.Min(skill => skill.baseData.skill_prm1);

                float magnification;
                // 以前からあるキーだった場合は値を取り出して一度削除
                if (magnifications.TryGetValue(key, out magnification))
                {
                    // Removing before re-adding is what lets Add succeed; Add on an existing key
                    // would throw.
                    magnifications.Remove(key);
                }
                else
                {
                    magnification = 1f;
                }

                // Example: a 20 group then a 15 group on key 3 give 1.0 + 0.2 + 0.15 = 1.35.
                magnification += (rate / 100f);

                // 再び登録
                magnifications.Add(key, magnification);
            });
        }

        // 不遇
        GetValiditySkillList(skillList, 12).ForEach(validitySkills =>
        {
            int rate = validitySkills.Sum(skill => skill.value);
            int key = validitySkills.Min(skill => skill.baseData.skill_prm1);

            float magnification;
            // 以前からあるキーだった場合は値を取り出して一度削除
            if (magnifications.TryGetValue(key, out magnification))
            {
                magnifications.Remove(key);
            }
            else
            {
                magnification = 1f;
            }

            // Category 12 lowers the multiplier after the increases are applied: 1.35 with a 10
            // group becomes 1.25.
            magnification -= (rate / 100f);

            // 再び登録
            magnifications.Add(key, magnification);
        });

        return magnifications;
    }

    // パーティメンバーごとのHP倍率
    public static float UnitHPMagnification(List<SkillData> skillList, UnitData unit)
    {
        // Sums percents on top of 100: a category 13 total of 20 plus a category 23 skill of 10
        // matching the unit's unit_category gives 130, returned as 1.3f.
        int result = 100;

        // リーダースキル
        result += GetValiditySkills(skillList, 13).Sum(skill => skill.value);

        // レーダースキル(クラス限定)
        result += GetValiditySkills(skillList, 23).Where(skill => skill.baseData.skill_prm1 == unit.baseData.unit_category).Sum(skill => skill.value);

        return result / 100f;
    }

    // パーティメンバーごとに攻撃倍率
    public static float UnitAtkMagnification(List<SkillData> skillList, UnitData unit)
    {
        // Same pattern with categories 14 and 24 for attack.
        int result = 100;
        // リーダースキル
        result += GetValiditySkills(skillList, 14).Sum(skill => skill.value);

        // レーダースキル(クラス限定)
        result += GetValiditySkills(skillList, 24).Where(skill => skill.baseData.skill_prm1 == unit.baseData.unit_category).Sum(skill => skill.value);

        return result / 100f;
    }

    // パーティメンバー全体に対してのHP倍率
    public static Dictionary<int,float> PartyHPMagnifications(List<SkillData> skillList)
    {
        // Same key-accumulating scheme as TreasureBoxDropRate but only increasing, for category
        // 15.
        var magnifications = new Dictionary<int, float>();

        GetValiditySkillList(skillList, 15).ForEach(validitySkills =>
        {
            int rate = validitySkills.Sum(skill => skill.value);
            int key = validitySkills.Min(skill => skill.baseData.skill_prm1);

            float magnification;
            // 以前からあるキーだった場合は値を取り出して一度削除
            if (magnifications.TryGetValue(key, out magnification))
            {
                magnifications.Remove(key);
            }
            else
            {
                magnification = 1f;
            }

            magnification += rate / 100f;

            // 再び登録
            magnifications.Add(key, magnification);
        });

        return magnifications;
    }

    // パーティメンバー全体に対して攻撃倍率
    public static Dictionary<int, float> PartyAtkMagnifications(List<SkillData> skillList)
    {
        var magnifications = new Dictionary<int, float>();

        // Category 16 counterpart of PartyHPMagnifications for attack.
        GetValiditySkillList(skillList, 16).ForEach(validitySkills =>
        {
            int rate = validitySkills.Sum(skill => skill.value);
            int key = validitySkills.Min(skill => skill.baseData.skill_prm1);

            float magnification;
            // 以前からあるキーだった場合は値を取り出して一度削除
            if (magnifications.TryGetValue(key, out magnification))
            {
                magnifications.Remove(key);
            }
            else
            {
                magnification = 1f;
            }

            magnification += rate / 100f;

            // 再び登録
            magnifications.Add(key, magnification);
        });

        return magnifications;
    }

    // 敵に与ダメージ倍率
    public static float AttackMagnification(List<SkillData> skillList, EnemyData enemy)
    {
        // Category 17 skills count only when skill_prm1 equals the enemy's element, and category
        // 25 only when it equals its family.
        int result = 100;

        // 敵属性
        result += GetValiditySkills(skillList, 17).Where(skill => skill.baseData.skill_prm1 == enemy.element).Sum(skill => skill.value);

        // 敵種族スキル
        result += GetValiditySkills(skillList, 25).Where(skill => skill.baseData.skill_prm1 == enemy.family).Sum(skill => skill.value);

        return result / 100f;
    }

    // 敵から被ダメージ倍率
    public static float CounterMagnification(List<SkillData> skillList, EnemyData enemy)
    {
        // Subtracts from 100 the matching category 18 (element) and 26 (family) totals.
        int result = 100;

        // 敵属性
        result -= GetValiditySkills(skillList, 18).Where(skill => skill.baseData.skill_prm1 == enemy.element).Sum(skill => skill.value);

        // 敵種族スキル
        result -= GetValiditySkills(skillList, 26).Where(skill => skill.baseData.skill_prm1 == enemy.family).Sum(skill => skill.value);

        // The floor of 0 keeps damage from turning into healing: reductions totalling 120 give 0f,
        // not -0.2f.
        result = Mathf.Max(0, result);
        return result / 100f;
    }

    // HP回復ポーション倍率
    public static float HPPotionMagnification(List<SkillData> skillList)
    {
        int result = 100;
        // Category 19 percent added to 100, so a total of 50 gives 1.5f.
        result += GetValiditySkills(skillList, 19).Sum(skill => skill.value);

        return result / 100f;
    }

    // AP回復ポーション倍率
    public static float APPotionMagnification(List<SkillData> skillList)
    {
        int result = 100;
        // Category 20 counterpart of HPPotionMagnification.
        result += GetValiditySkills(skillList, 20).Sum(skill => skill.value);

        return result / 100f;
    }

    // コイン売却額倍率
    public static float SellCoinMagnification(IEnumerable<SkillData> skillList)
    {
        int result = 100;
        // Accepts any IEnumerable rather than a List, and applies category 21 the same way.
        result += GetValiditySkills(skillList, 21).Sum(skill => skill.value);

        return result / 100f;
    }

    // 最大AP増加値
    public static int MaxAPPlus(List<SkillData> skillList)
    {
        var validitySkills = GetValiditySkills(skillList, 22);
        // Returns 0 early because Max on an empty sequence throws; otherwise the largest single
        // value wins and the values do not add up.
        if (validitySkills.Count() <= 0) return 0;

        return validitySkills.Max(skill => skill.value);
    }

    // スキルリストを元に有効なスキルを取得
    private static IEnumerable<SkillData> GetValiditySkills(IEnumerable<SkillData> skills, int category)
    {
        var attrs = skills.Where(skill => skill.baseData.skill_category == category);
        // All on an empty sequence is true, so a category nobody has returns an empty set and
        // never reaches the Max call below.
        if (attrs.All(skill => skill.baseData.overlap))
        {
            return attrs;
        }

        // Mixed or non-overlapping categories keep only the highest skill_id, and every copy of
        // that id still counts.
        int validityID = attrs.Max(skill => skill.baseData.skill_id);
        return attrs.Where(skill => skill.baseData.skill_id == validityID);
    }

    // スキルリストを元に有効なスキルを取得
    private static List<IEnumerable<SkillData>> GetValiditySkillList(IEnumerable<SkillData> skills, int category)
    {
        var validityList = new List<IEnumerable<SkillData>>();
        var attrs = skills.Where(skill => skill.baseData.skill_category == category);

        if (attrs.All(skill => skill.baseData.overlap))
        {
            // With overlap, each distinct skill_id becomes its own group, so callers roll and
            // accumulate once per skill kind.
            foreach (int id in attrs.Select(skill => skill.baseData.skill_id).Distinct())
            {
                // ToArray snapshots each group so that later enumeration does not re-run the
                // filter.
                validityList.Add(attrs.Where(skill => skill.baseData.skill_id == id).ToArray());
            }
        }
        else
        {
            // Without overlap the result is a single group for the highest id; an empty category
            // never gets here because All returned true for it.
            int validityID = attrs.Max(skill => skill.baseData.skill_id);
            validityList.Add(attrs.Where(skill => skill.baseData.skill_id == validityID).ToArray());
        }
        return validityList;
    }
}
