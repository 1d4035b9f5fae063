/*
 * Asset holding one sprite atlas per world. Worlds are numbered from 1, so world 1 reads list
 * index 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

[CreateAssetMenu(fileName = "EnemyAtlasesList", menuName = "Enemies/Create EnemyAtlasesList", order = 2)]
public class EnemyAtlasesList : ScriptableObject
{
	public List<SpriteAtlas> enemyAtlases;

	public SpriteAtlas GetEnemySkinAtlasForWorld(int worldId)
	{
		return enemyAtlases[worldId - 1];
	}
}
