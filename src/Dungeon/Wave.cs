/*
 * Builds one wave. It spawns enemy_pop_num enemies at distinct random spawn points, plus a boss at
 * its own point when asked. Living enemies are kept in a list that callers shrink with
 * RemoveEnemy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Dungeon
{
	public class Wave : MonoBehaviour
	{
		public Transform[] enemySpawnPoints;
		public Transform[] enemySpawnPointsWithBoss;

		public Transform bossSpawnPoint;

		public Enemy enemyPrefab;

		private List<Enemy> enemyList = new List<Enemy>();

		public SpriteRenderer bgSpriteRenderer;

		public bool Create(DungeonData data, bool isBossPop, bool isRarePop)
		{
			// Copied because points are removed as they are used. This gives each enemy its own
			// point, and it needs at least enemy_pop_num points in the chosen array.
			var spawnPoints = (isBossPop ? enemySpawnPointsWithBoss : enemySpawnPoints).ToList();

			// Tracks whether a rare enemy still needs to appear. Once a rare enemy spawns, no
			// further rare pick is requested. The return value is true when no rare was requested
			// or when one was placed.
			var isRareReady = !isRarePop;

            for (int i = 0; i < data.enemy_pop_num; i++) {
                var enemy = Instantiate(enemyPrefab);

				var enemyData = data.enemy_pattern.GetRandomEnemyData(!isRareReady);
				enemy.Create(enemyData, data.enemy_level, false);
				if(enemyData.rare_enemy) isRareReady = true;

				var idx = UnityEngine.Random.Range(0, spawnPoints.Count);
				var point = spawnPoints[idx];
				spawnPoints.RemoveAt(idx);

				enemy.transform.SetParent(point);
				enemy.transform.localPosition = UnityEngine.Random.insideUnitSphere * 0.3f;

				enemyList.Add(enemy);
			}

			if(isBossPop) {
				var enemy = Instantiate(enemyPrefab);
				enemy.Create(data.boss_data, data.boss_level, true);

				enemy.transform.SetParent(bossSpawnPoint);
				enemy.transform.localPosition = Vector3.zero;

				enemyList.Add(enemy);
			}

			bgSpriteRenderer.sprite = data.bg_front_img;

			return isRareReady;
		}

		public int GetEnemyCount()
		{
			return enemyList.Count;
		}

		public void RemoveEnemy(Enemy enemy)
		{
			enemyList.Remove(enemy);
		}
	}
}
