/*
 * Represents one enemy. Create loads its two idle sprites and scales base hp, attack and exp by
 * level-dependent rates. Update alternates between the sprites on a timer. Attack applies damage
 * and reports the killing blow. hitCount staggers the damage popups of consecutive hits and is
 * cleared by ResetHitCount.
 */
using UnityEngine;

namespace Dungeon
{
    public class Enemy : MonoBehaviour
    {
        private EnemyData enemyData;

        public SpriteRenderer spriteRenderer;
        private Sprite[] waitSprites;
        private int waitFlipCurrent = 0;
        public float waitFlipInterval = 1;

        /// <summary>
        /// Seconds since the last sprite flip; reset to zero on each flip.
        /// </summary>
        private float count = 0;

        private int lv;

        private int hp;
        private int atk;
        private int exp;

        private bool isDead;
        private int hitCount;

        private bool isRare;
        public bool IsRare { get { return isRare; } }

        private bool isBoss;
        public bool IsBoss { get { return isBoss; } }
        
        public void Create(EnemyData data, int lv, bool isBoss)
        {
            enemyData = data;
            this.lv = lv;

            //スプライト設定
            waitSprites = new Sprite[2];

            waitSprites[0] = ABManager.GetAssetFromAssetBundles<Sprite>(enemyData.enemy_img_1_name);
            waitSprites[1] = ABManager.GetAssetFromAssetBundles<Sprite>(enemyData.enemy_img_2_name);
            spriteRenderer.sprite = waitSprites[0];

            // Each stat is the data's minimum value times the table rate for this level, truncated
            // toward zero. For example, enemy_hp_min 100 with a rate of 1.25 gives hp 125.
            hp = (int)(enemyData.enemy_hp_min * ParameterManager.EnemyParameterTable.GetHpRate(lv));
            atk = (int)(enemyData.enemy_atk_min * ParameterManager.EnemyParameterTable.GetAtkRate(lv));
            exp = (int)(enemyData.exp_min * ParameterManager.EnemyParameterTable.GetExpRate(lv));

            isRare = data.rare_enemy;
            this.isBoss = isBoss;
        }

        /// <summary>
        /// Depends on Create having run, since waitSprites is only allocated there.
        /// </summary>
        void Update()
        {
            count += Time.deltaTime;
            if(count > waitFlipInterval) {
                // Cycles 0, 1, 0, 1 over the two sprites. A flip happens once count exceeds the
                // interval, and any leftover time is dropped.
                waitFlipCurrent = (++waitFlipCurrent) % waitSprites.Length;
                spriteRenderer.sprite = waitSprites[waitFlipCurrent];

                count = 0;
            }
        }

        public int GetAtk()
        {
            return atk;
        }

        public void ResetHitCount()
        {
            hitCount = 0;
        }

        public bool Attack(int damage, DAMAGE_TYPE type, bool showEffect, bool isRight)
        {
            // Each further hit before ResetHitCount delays its popup by another 0.15 seconds (0,
            // 0.15, 0.30 …). The popup is shifted 0.2 units right or left according to isRight.
            DamageEffectManager.Set(transform.position + (isRight ? Vector3.right : Vector3.left)*0.2f, damage, type, showEffect, isRight, hitCount * 0.15f);

            hp -= damage;
            hitCount++;

            // Returns true only for the hit that first takes hp to zero or below. isDead keeps
            // later hits from reporting a second kill.
            if(!isDead && hp <= 0) {
                Dead();

                return true;
            }


            return false;
        }

        public void Dead()
        {
            isDead = true;
            gameObject.SetActive(false);
        }

        public EnemyData GetEnemyData()
        {
            return enemyData;
        }

        public int GetExp()
        {
            return exp;
        }
    }
}
