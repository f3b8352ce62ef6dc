/*
 * Drives a dungeon unit sprite through a small state machine: idle frame flipping, a timed
 * straight move to a target, a pause there, an attack pose, and a faster return to the spot
 * recorded in Awake. Callers use Move, Attack and Back, and Update then moves MOVE or ATTACK on to
 * MOVE_END, MOVE_END to BACK after moveEndTime, and BACK to WAIT. Initialize must run first
 * because it loads the sprites every state uses. A provisional level and experience drive the
 * level-up effect.
 */
using UnityEngine;

namespace Dungeon
{
    public class Character : MonoBehaviour
    {
        public enum STATE
        {
            WAIT,
            MOVE,
            MOVE_END,
            ATTACK,
            BACK,
			PAUSE
        }

        public const float SPEED = 20.0f;

        public float waitFlipInterval = 1.0f;
        public float moveEndTime = 3.0f;
        public float attackEndTime = 0.1f;
        public float attackEndTimeWithCounter = 0.1f;

        /// <summary>
        /// PAUSE has no case in Update, so a unit set to it stays frozen until another call changes
        /// the state.
        /// </summary>
        protected STATE state;

		public SpriteRenderer spriteRenderer;
		public ParticleSystemRenderer afterImageRenderer;
		public Material afterImageMaterialBase;
		Material afterImageMaterial;
        public Animator animator;

        UnitData unitData;

        Sprite[] waitSprites;
        protected int waitFlipCurrent;
        Sprite moveSprite;
        Sprite attackSprite;

        protected Vector2 startPos;             //初期位置
        protected Vector2 prevPos;              //移動スタート地点
        protected Vector2 nextPos;              //移動ゴール地点
        protected float time;                   //移動時間
		protected float count;                  //移動開始してからの経過時間
        /// <summary>
        /// Provisional level and experience are seeded from the unit data in Initialize and
        /// advanced only by AddTempExp; the unit data itself is not changed here.
        /// </summary>
        int tempLevel;
        int tempExp;

        public SpriteRenderer levelupSprite;

        protected virtual void Awake()
        {
            startPos = transform.localPosition;
        }

        public void Initialize(UnitData unitData)
        {
            this.unitData = unitData;
            // A null unit leaves the object inactive, with no sprites loaded.
            if (unitData == null)
            {
                gameObject.SetActive(false);
                return;
            }
            waitSprites = new Sprite[2];
			waitSprites[0] = ABManager.GetAssetFromAssetBundles<Sprite> (unitData.baseData.unit_img_4_name); 
			waitSprites[1] = ABManager.GetAssetFromAssetBundles<Sprite> (unitData.baseData.unit_img_5_name); 
			moveSprite = ABManager.GetAssetFromAssetBundles<Sprite> (unitData.baseData.unit_img_7_name); 
			attackSprite = ABManager.GetAssetFromAssetBundles<Sprite> (unitData.baseData.unit_img_6_name); 
			spriteRenderer.sprite = waitSprites[0];

			// This is a per-instance copy, so setting its texture leaves the shared base material
			// untouched; OnDestroy frees it.
			afterImageMaterial = Instantiate (afterImageMaterialBase);
			// 残像のテクスチャを指定
			afterImageMaterial.mainTexture = moveSprite.texture;

			afterImageRenderer.material = afterImageMaterial;

            tempLevel = unitData.lv;
            tempExp = unitData.exp;
        }

        void Update()
        {
			switch (state)
			{
			case STATE.WAIT:
				WaitUpdate ();
				break;
			case STATE.MOVE:
				MoveUpdate ();
				break;
			case STATE.MOVE_END:
				count += Time.deltaTime;
				if (count > moveEndTime)
                {
                    Back();
				}
				break;
			case STATE.ATTACK:
				count += Time.deltaTime;
				if (count > time)
				{
					OnMoveEnd ();
				}
				break;
			case STATE.BACK:
				BackUpdate ();
				break;
			}
		}

        protected virtual void WaitUpdate()
        {
            count += Time.deltaTime;
            if (count > waitFlipInterval)
            {
                // Cycles 0, 1, 0, ... over the two idle sprites, one step per waitFlipInterval.
                waitFlipCurrent = (waitFlipCurrent + 1) % waitSprites.Length;
                spriteRenderer.sprite = waitSprites[waitFlipCurrent];
                count = 0;
            }
        }

        bool isMoveStartFrame;
        /// <summary>
        /// For a zero-length move, time is 0, so the first frame does nothing and the next frame
        /// ends the move.
        /// </summary>
        protected virtual void MoveUpdate()
        {
            //移動開始フレームは終了判定を行わないようにフラグ制御
            if (isMoveStartFrame == false && time <= count)
            {
                OnMoveEnd();
                return;
            }

            //移動時間が0の場合は位置を更新しない
            if (time > 0)
            {
                // Clamping count to time makes count / time reach exactly 1, so the last frame
                // lands on nextPos.
                count = Mathf.Min(count + Time.deltaTime, time);

                Vector3 pos = transform.localPosition;
                pos.x = Mathf.Lerp(prevPos.x, nextPos.x, count / time);
                pos.y = Mathf.Lerp(prevPos.y, nextPos.y, count / time);

                transform.localPosition = pos;
            }

			isMoveStartFrame = false;
        }

		protected virtual void OnMoveEnd()
		{
			state = STATE.MOVE_END;
			count = 0.0f;
			spriteRenderer.sprite = moveSprite;
		}
			
		public void Move(Vector2 movePos, float magnification=1.0f)
		{
			if (state == STATE.ATTACK)
			{
				return;
			}
                
		    prevPos = transform.localPosition;
		    nextPos = movePos;

		    Vector2 distance = nextPos - prevPos;

			// Example: a target 10 units away at magnification 1 takes 10 / 20 = 0.5 s, and Back's
			// 1.5 makes it 10 / 30, about 0.33 s.
			time = distance.magnitude / (SPEED * magnification);
		    count = 0.0f;

			//近すぎるとガクガクする
			if (Mathf.Abs(distance.x) > 0.02f)
			{
				// Facing comes from the sign of localScale.x, and the level-up sprite's flipX is
				// set to match the direction.
				Vector3 scale = transform.localScale;
				if (distance.x > 0)
				{
					scale.x = 1.0f;
					levelupSprite.flipX = false;
				}
				else if (distance.x < 0)
				{
					scale.x = -1.0f;
					levelupSprite.flipX = true;
				}
				transform.localScale = scale;
			}

		    spriteRenderer.sprite = moveSprite;
		    state = STATE.MOVE;
			isMoveStartFrame = true;
		}

		protected virtual void BackUpdate()
		{
			// If the unit is already at startPos, time is 0, so this ends the return at once,
			// before any division by time.
			if (time <= count)
			{
				OnBackEnd ();
				return;
			}

			count = Mathf.Min(count + Time.deltaTime, time);

			Vector3 pos = transform.localPosition;
			pos.x = Mathf.Lerp(prevPos.x, nextPos.x, count / time);
			pos.y = Mathf.Lerp(prevPos.y, nextPos.y, count / time);

			transform.localPosition = pos;
		}

		protected virtual void OnBackEnd()
		{
			state = STATE.WAIT;
			waitFlipCurrent = 0;
			spriteRenderer.sprite = waitSprites[waitFlipCurrent];
            count = 0.0f;
            Vector3 scale = transform.localScale;
            scale.x = 1.0f;
            levelupSprite.flipX = false;
            transform.localScale = scale;
		}

		public virtual void Back()
		{
			if (state == STATE.WAIT)
			{
				return;
			}

			// Setting BACK first keeps Move from ignoring the call while attacking. Setting it
			// again afterwards replaces the MOVE state that Move assigns.
			state = STATE.BACK;
			Move(startPos, 1.5f);
            state = STATE.BACK;
		}

        public void SetState(STATE nextState)
        {
            state = nextState;
        }

		public virtual void Attack(bool isCounter)
		{
			count = 0;
			// Attack reuses time and count; after this duration Update hands over to OnMoveEnd and
			// the normal return path.
			time = isCounter ? attackEndTimeWithCounter : attackEndTime;
			state = STATE.ATTACK;
			spriteRenderer.sprite = attackSprite;
		}

        //APポーション使用時
    	public void StartAnimationAPPotion()
    	{
        	animator.SetTrigger("APPotion");
    	}

        //HPポーション使用時
    	public void StartAnimationHPPotion()
    	{
        	animator.SetTrigger("HPPotion");
    	}

        //レベルアップ時
    	public void StartAnimationLevelUp()
    	{
        	animator.SetTrigger("LevelUp");
    	}

        public bool AddTempExp(int exp)
        {
            tempExp += exp;

            int oldTempLevel = tempLevel;

            tempLevel = UnitManager.ParameterTable.GetLevel(tempExp);
            // This compares levels rather than counting them, so gaining several levels in one
            // call plays the animation and returns true only once.
            if (tempLevel != oldTempLevel)
            {
                StartAnimationLevelUp();
                return true;
            }
            return false;
        }

		void OnDestroy()
		{
			Destroy (afterImageMaterial);
		}
    }
}
