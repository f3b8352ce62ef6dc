using UnityEngine;

// ダメージ情報
public class Damage {
	// ダメージ量
	public int damage;
	// 属性
	public int element;
}
