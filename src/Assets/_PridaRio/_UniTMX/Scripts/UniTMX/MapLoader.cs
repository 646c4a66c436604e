/*
 * Loads the Tiled map for the current level and turns its named object layers into scene objects.
 * Start reads the level index and camera size, then LoadMap clears this object's children and
 * MeshFilter and builds a Map, passing OnMapLoaded as its callback. OnMapLoaded walks each known
 * layer, skips any layer that is absent, instantiates the matching prefab at each object's
 * position, and sizes box colliders from object bounds where needed. It also totals
 * GameManager.maxScore and stores level data there: the player, bonus-level points, map bounds and
 * map width. The player layer must be handled before the enemies layer, because every enemy takes
 * its z from the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace X_UniTMX.Internal {
	/// <summary>
	/// Holds one prefab per kind of map object and the settings passed to Map. OnMapLoaded picks a
	/// prefab from the layer name, or from the string properties "1" and "2" on each object.
	/// </summary>
	public class MapLoader : MonoBehaviour {

		/// <summary>
		/// Enemy prefabs are chosen by property "1" on objects in the "enemies" layer. Some tags do
		/// not match the field names: "worm" spawns mushroomPrefab and "snowman" spawns
		/// cannonPrefab.
		/// </summary>
		[Space(20)]
		[Header("ENEMIES PREFABS")]
		public GameObject	mushroomPrefab;
		public GameObject	snailPrefab;
		public GameObject	turtlePrefab;
		public GameObject	frogPrefab;
		public GameObject	hedgehogPrefab;
		public GameObject	spiderPrefab;
		public GameObject	birdPrefab;
		public GameObject	verticalBirdPrefab;
		public GameObject	beePrefab;
		public GameObject	chainPrefab;
		public GameObject	chainLongPrefab;
		public GameObject	fireballPrefab;
		public GameObject	sawPrefab;
		public GameObject	flyingFishPrefab;
		public GameObject	fallingBlockPrefab;
		public GameObject	seaBombPrefab;
		public GameObject	seaFishPrefab;
		public GameObject	octopusPrefab;
		public GameObject	crabPrefab;
		public GameObject	cactusPrefab;
		public GameObject	cannonPrefab;

		/// <summary>
		/// Used only when an enemy's property "1" is "skeleton". Its property "2", from "1" to "8",
		/// picks which of these is spawned.
		/// </summary>
		[Space(20)]
		[Header("BOSSES PREFABS")]
		public GameObject	boss1Prefab;
		public GameObject	boss2Prefab;
		public GameObject	boss3Prefab;
		public GameObject	boss4Prefab;
		public GameObject	boss5Prefab;
		public GameObject	boss6Prefab;
		public GameObject	boss7Prefab;
		public GameObject	boss8Prefab;

		/// <summary>
		/// Each platform prefab has its own "platform_*" layer. Only the horizontal one gets extra
		/// setup, a distance read from property "1".
		/// </summary>
		[Space(20)]
		[Header("PLATFORMS PREFABS")]
		public GameObject	verticalPlatofrmPrefab;
		public GameObject	horizontalPlatofrmPrefab;
		public GameObject	gravityPlatofrmPrefab;
		public GameObject	jointPlatofrmPrefab;
		public GameObject	zigZagPlatofrmPrefab;
		public GameObject	quadPlatofrmPrefab;
		public GameObject	verticalMultiplePlatofrmPrefab;

		[Space(20)]
		[Header("OBJECTS PREFABS")]
		public GameObject	physicsPrefab;
		public GameObject	coinPrefab;
		public GameObject	enemyObstaclePrefab;
		public GameObject	bonusBlockPrefab;
		public GameObject	destroyBlockPrefab;
		public GameObject	standBlockPrefab;
		public GameObject	hiddenBlockPrefab;
		public GameObject	trampolinePrefab;
		public GameObject	trapPrefab;
		public GameObject	checkpointPrefab;
		public GameObject	bonusEnterPrefab;
		public GameObject	bonusExitPrefab;
		public GameObject	bonusCloudsExitPrefab;
		public GameObject	levelFinishPrefab;

		/// <summary>
		/// Spawned once, at the first object of the "player" layer. The instance is stored in
		/// GameManager.player.
		/// </summary>
		public GameObject	playerPrefab;

		[Space(20)]
		public string		MapsPath = "Maps";
		public Material		defaultMaterial;
		public int			sortingOrder;
		/// <summary>
		/// Indexed by CurrentMap. Start sets that index to the level number minus one, so level 1
		/// loads Maps[0]. A level past the array length throws when LoadMap indexes the array.
		/// </summary>
		public TextAsset[]	Maps;
		public int			CurrentMap;

		/// <summary>
		/// Set only inside OnMapLoaded. It stays null until the Map callback has run.
		/// </summary>
		private Map			TiledMap;

		/// <summary>
		/// This field and the clipper settings below go unchanged to the Map constructor. Nothing
		/// else in this class reads them.
		/// </summary>
		public int 		tileObjectEllipsePrecision = 16;
		public bool 	simpleTileObjectCalculation;
		public double	clipperArcTolerance = 0.25;
		public double 	clipperMiterLimit = 2f;
		public ClipperLib.JoinType  clipperJoinType = ClipperLib.JoinType.jtRound;
		public ClipperLib.EndType   clipperEndType;
		public float 	clipperDeltaOffset;

		//MAP VARS
		private float cameraSize;

		// Use this for initialization
		void Start () {
			// GameManager levels count from 1 and the Maps array counts from 0, so one is
			// subtracted.
			CurrentMap = GameManager.Instance.CurrentLevel - 1;
			// Read before LoadMap because OnMapLoaded needs it for every position. Tiled y grows
			// downward, so each world y is cameraSize minus the object's y. With a camera size of
			// 5, an object at y 3 lands at world y 2.
			cameraSize = Camera.main.orthographicSize;
			
			LoadMap();
		}
		
		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Destroys every child of this object, which also removes their descendants, and removes
		/// the MeshFilter left by a previous map. OnMapLoaded instantiates its prefabs with no
		/// parent, so those objects are not children here and are not removed by this method.
		/// </summary>
		void UnloadCurrentMap() {
			// Destroy all removes the children as well.
			List<GameObject> children = new List<GameObject>();
			// The children are gathered into a list first, so the destroy pass does not walk the
			// transform it is destroying.
			foreach (Transform child in this.transform) children.Add(child.gameObject);
			children.ForEach(child => Destroy(child));

			// Removes the actual meshes.
			MeshFilter meshFilter = this.GetComponent<MeshFilter>();
			if (meshFilter) {
				Destroy(meshFilter);
			}
		}

		/// <summary>
		/// Clears the old map first, then builds a Map from the selected TextAsset. Map returns its
		/// result through OnMapLoaded, not through the constructor.
		/// </summary>
		void LoadMap() {
			UnloadCurrentMap();
			
			// The constructed object is not kept. The map reaches this class only as the argument
			// passed to OnMapLoaded.
			new Map(Maps[CurrentMap], MapsPath, this.gameObject, defaultMaterial, sortingOrder, false, OnMapLoaded, tileObjectEllipsePrecision, simpleTileObjectCalculation, clipperArcTolerance, clipperMiterLimit, clipperJoinType, clipperEndType, clipperDeltaOffset);
		}

		/// <summary>
		/// Builds the level from a loaded map. Every layer block follows the same pattern: look up
		/// the layer by name, skip it if it is null, then instantiate at each object's Bounds.x and
		/// cameraSize minus Bounds.y. Score values from enemies, bonuses, coins and finishes are
		/// added to maxScore as they are met.
		/// </summary>
		private void OnMapLoaded(Map map) {
			// Reset before any layer adds to it, so maxScore covers only this map.
			GameManager.Instance.maxScore = 0;
			TiledMap = map;

			Debug.Log(TiledMap.ToString());

			#region MAP PHISICS
			// GetObjectLayer is called once for the null check and again to fetch the layer.
			if(TiledMap.GetObjectLayer("physics")!=null){
				MapObjectLayer physLayer = TiledMap.GetObjectLayer("physics");
				List<MapObject> phLayer = physLayer.Objects;
				for (int i = 0; i < phLayer.Count; i++) {
					// The prefab's pivot is placed at the object's top-left corner.
					GameObject temp = Instantiate(physicsPrefab, new Vector3(phLayer[i].Bounds.x, cameraSize - phLayer[i].Bounds.y, 0), Quaternion.identity);
					// The collider is stretched to the object's size. The offset on the next line
					// moves it right and down by half its size, so the box hangs below the pivot.
					// For bounds at x 10, y 2, size 4 by 1, with a camera size of 5, the pivot is
					// at (10, 3) and the box spans x 10 to 14 and y 2 to 3.
					temp.GetComponent<BoxCollider2D>().size = new Vector2(phLayer[i].Bounds.size.x, phLayer[i].Bounds.size.y);
					temp.GetComponent<BoxCollider2D>().offset = new Vector2(phLayer[i].Bounds.size.x/2, -phLayer[i].Bounds.size.y/2);
					// Called after the size and offset are set, so the component sees the final
					// collider.
					temp.GetComponent<PhysicsColliderObject>().setEnemyObstaclesPositions();
				}
			}
			#endregion

			#region ENEMY OBSTACLES
			if(TiledMap.GetObjectLayer("enemies_obstacles")!=null){
				MapObjectLayer obstaclesLayer = TiledMap.GetObjectLayer("enemies_obstacles");
				List<MapObject> listObstacles = obstaclesLayer.Objects;
				for (int i = 0; i < listObstacles.Count; i++) {
					// Same collider placement as the physics layer, using enemyObstaclePrefab.
					GameObject temp = Instantiate(enemyObstaclePrefab, new Vector3(listObstacles[i].Bounds.x, cameraSize - listObstacles[i].Bounds.y, 0), Quaternion.identity);
					temp.GetComponent<BoxCollider2D>().size = new Vector2(listObstacles[i].Bounds.size.x, listObstacles[i].Bounds.size.y);
					temp.GetComponent<BoxCollider2D>().offset = new Vector2(listObstacles[i].Bounds.size.x/2, -listObstacles[i].Bounds.size.y/2);
				}
			}
			#endregion

			#region PLAYER
			if(TiledMap.GetObjectLayer("player")!=null){
				MapObjectLayer playerLayer = TiledMap.GetObjectLayer("player");
				List<MapObject> listPlayer = playerLayer.Objects;

				// Only the first object of the layer is used, so a layer with no objects throws
				// here. Enemies placed later read this instance's z position.
				GameManager.Instance.player = Instantiate(playerPrefab, new Vector3(listPlayer[0].Bounds.x, cameraSize - listPlayer[0].Bounds.y, 0), Quaternion.identity);
			}
			#endregion
			
			#region ENEMIES
			if(TiledMap.GetObjectLayer("enemies")!=null){
				MapObjectLayer enemiesLayer = TiledMap.GetObjectLayer("enemies");
				List<MapObject> listEnemies = enemiesLayer.Objects;
				for (int i = 0; i < listEnemies.Count; i++) {
					// Property "1" names the enemy kind. A name matched by no branch leaves
					// tempEnemy null, and nothing is placed.
					string enemyName = listEnemies[i].GetPropertyAsString("1");
					GameObject tempEnemy = null;
					// Most enemy kinds add 100 to maxScore. snowman, chain, chain2, fireball, saw
					// and fblock add nothing.
					if(enemyName.Equals("cactus")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(cactusPrefab);
					} else if(enemyName.Equals("snowman")){
						tempEnemy = Instantiate(cannonPrefab);
					} else if(enemyName.Equals("worm")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(mushroomPrefab);
					} else if(enemyName.Equals("snail")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(snailPrefab);
					} else if(enemyName.Equals("turtle")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(turtlePrefab);
					} else if(enemyName.Equals("frog")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(frogPrefab);
					} else if(enemyName.Equals("hedgehog")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(hedgehogPrefab);
					} else if(enemyName.Equals("spider")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(spiderPrefab);
					} else if(enemyName.Equals("bird")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(birdPrefab);
					} else if(enemyName.Equals("vbird")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(verticalBirdPrefab);
					} else if(enemyName.Equals("bee")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(beePrefab);
					} else if(enemyName.Equals("chain")){
						tempEnemy = Instantiate(chainPrefab);
					} else if(enemyName.Equals("chain2")){
						tempEnemy = Instantiate(chainLongPrefab);
					} else if(enemyName.Equals("fireball")){
						tempEnemy = Instantiate(fireballPrefab);
					} else if(enemyName.Equals("saw")){
						tempEnemy = Instantiate(sawPrefab);
					} else if(enemyName.Equals("ffish")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(flyingFishPrefab);
					} else if(enemyName.Equals("fblock")){
						tempEnemy = Instantiate(fallingBlockPrefab);
					}else if(enemyName.Equals("sea_bomb")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(seaBombPrefab);
					} else if(enemyName.Equals("sea_fish")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(seaFishPrefab);
					} else if(enemyName.Equals("octopus")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(octopusPrefab);
					} else if(enemyName.Equals("crab")){
						GameManager.Instance.maxScore += 100;
						tempEnemy = Instantiate(crabPrefab);
					}

					// BOSS
					if(enemyName.Equals("skeleton")){
						// The 7000 is added before property "2" is checked, so a skeleton with a
						// number outside 1 to 8 adds score but spawns nothing.
						GameManager.Instance.maxScore += 7000;
						string bossNumber = listEnemies[i].GetPropertyAsString("2");
						if(bossNumber.Equals("1")){
							tempEnemy = Instantiate(boss1Prefab);
						} else if(bossNumber.Equals("2")){
							tempEnemy = Instantiate(boss2Prefab);
						} else if(bossNumber.Equals("3")){
							tempEnemy = Instantiate(boss3Prefab);
						} else if(bossNumber.Equals("4")){
							tempEnemy = Instantiate(boss4Prefab);
						} else if(bossNumber.Equals("5")){
							tempEnemy = Instantiate(boss5Prefab);
						} else if(bossNumber.Equals("6")){
							tempEnemy = Instantiate(boss6Prefab);
						} else if(bossNumber.Equals("7")){
							tempEnemy = Instantiate(boss7Prefab);
						} else if(bossNumber.Equals("8")){
							tempEnemy = Instantiate(boss8Prefab);
						}
						
					}

					if(tempEnemy != null) {
						// Enemies are created at the prefab's own position and moved afterwards.
						// EnemyControllerBase.adjustYPos is added to y, and z is copied from the
						// player. With bounds (20, 4), a camera size of 5 and adjustYPos 0.5, the
						// enemy lands at x 20, y 1.5.
						tempEnemy.transform.position = new Vector3(listEnemies[i].Bounds.x, cameraSize - listEnemies[i].Bounds.y + tempEnemy.GetComponent<EnemyControllerBase>().adjustYPos, GameManager.Instance.player.transform.position.z);
					}
				}
			}
			#endregion

			#region PLATFORMS
			// BONUS BLOCKS
			if(TiledMap.GetObjectLayer("bonus_blocks")!=null){
				MapObjectLayer bonuslayer = TiledMap.GetObjectLayer("bonus_blocks");
				List<MapObject> listBonus = bonuslayer.Objects;
				for (int i = 0; i < listBonus.Count; i++) {
					// Property "1" sets the bonus type and its score: coin 50, star 250, diamond
					// 350, mush 100, baloon 0. Any other value leaves the type the prefab already
					// has.
					GameObject tempBonus = Instantiate(bonusBlockPrefab, new Vector3(listBonus[i].Bounds.x, cameraSize - listBonus[i].Bounds.y, 0), Quaternion.identity);
					Block_Bonus tempBonusBlock = tempBonus.GetComponent<Block_Bonus>();
					string bonusType = listBonus[i].GetPropertyAsString("1");
					if(bonusType.Equals("coin")){
						GameManager.Instance.maxScore += 50;
						tempBonusBlock.type = Enums.BonusType.Coin;
					} else if(bonusType.Equals("star")){
						GameManager.Instance.maxScore += 250;
						tempBonusBlock.type = Enums.BonusType.Star;
					} else if(bonusType.Equals("diamond")){
						GameManager.Instance.maxScore += 350;
						tempBonusBlock.type = Enums.BonusType.Diamond;
					} else if(bonusType.Equals("mush")){
						GameManager.Instance.maxScore += 100;
						tempBonusBlock.type = Enums.BonusType.Mushroom;
					} else if(bonusType.Equals("baloon")){
						tempBonusBlock.type = Enums.BonusType.Baloon;
					}
				}
			}

			// HIDDEN BONUS BLOCKS
			if(TiledMap.GetObjectLayer("hidden_blocks")!=null){
				// Same type and score mapping as bonus_blocks, applied to Block_Bonus_Hidden.
				MapObjectLayer bonuslayer = TiledMap.GetObjectLayer("hidden_blocks");
				List<MapObject> listBonus = bonuslayer.Objects;
				for (int i = 0; i < listBonus.Count; i++) {
					GameObject tempBonus = Instantiate(hiddenBlockPrefab, new Vector3(listBonus[i].Bounds.x, cameraSize - listBonus[i].Bounds.y, 0), Quaternion.identity);
					Block_Bonus_Hidden tempBonusBlock = tempBonus.GetComponent<Block_Bonus_Hidden>();
					string bonusType = listBonus[i].GetPropertyAsString("1");
					if(bonusType.Equals("coin")){
						GameManager.Instance.maxScore += 50;
						tempBonusBlock.type = Enums.BonusType.Coin;
					} else if(bonusType.Equals("star")){
						GameManager.Instance.maxScore += 250;
						tempBonusBlock.type = Enums.BonusType.Star;
					} else if(bonusType.Equals("diamond")){
						GameManager.Instance.maxScore += 350;
						tempBonusBlock.type = Enums.BonusType.Diamond;
					} else if(bonusType.Equals("mush")){
						GameManager.Instance.maxScore += 100;
						tempBonusBlock.type = Enums.BonusType.Mushroom;
					} else if(bonusType.Equals("baloon")){
						tempBonusBlock.type = Enums.BonusType.Baloon;
					}
				}
			}

			// DESTROY BLOCKS
			if(TiledMap.GetObjectLayer("destroyable_blocks")!=null){
				MapObjectLayer bonuslayer = TiledMap.GetObjectLayer("destroyable_blocks");
				List<MapObject> listBonus = bonuslayer.Objects;
				for (int i = 0; i < listBonus.Count; i++) {
					GameObject tempBonus = Instantiate(destroyBlockPrefab, new Vector3(listBonus[i].Bounds.x, cameraSize - listBonus[i].Bounds.y, 0), Quaternion.identity);
					DestroyBlock tempBonusBlock = tempBonus.GetComponent<DestroyBlock>();
					string blockType = listBonus[i].GetPropertyAsString("1");
					// Property "1" must be an integer. int.Parse throws on anything else,
					// including an empty string.
					tempBonusBlock.spriteType = int.Parse(blockType);
					string bonusType = listBonus[i].GetPropertyAsString("2");

					// An empty property "2" means the block holds no bonus. hasBonus is only ever
					// set to true here, never cleared. In this layer a coin adds 500, while the
					// other blocks add 50 for a coin.
					if(bonusType != string.Empty){
						tempBonusBlock.hasBonus = true;
						if(bonusType.Equals("coin")){
							GameManager.Instance.maxScore += 500;
							tempBonusBlock.type = Enums.BonusType.Coin;
						} else if(bonusType.Equals("star")){
							GameManager.Instance.maxScore += 250;
							tempBonusBlock.type = Enums.BonusType.Star;
						} else if(bonusType.Equals("diamond")){
							GameManager.Instance.maxScore += 350;
							tempBonusBlock.type = Enums.BonusType.Diamond;
						} else if(bonusType.Equals("mush")){
							GameManager.Instance.maxScore += 100;
							tempBonusBlock.type = Enums.BonusType.Mushroom;
						} else if(bonusType.Equals("baloon")){
							tempBonusBlock.type = Enums.BonusType.Baloon;
						}
					}
				}
			}
			
			// STAND DESTROY BLOCKS
			if(TiledMap.GetObjectLayer("stand_destroy_blocks")!=null){
				MapObjectLayer standDestroyLayer = TiledMap.GetObjectLayer("stand_destroy_blocks");
				List<MapObject> listStandDestroy = standDestroyLayer.Objects;
				for (int i = 0; i < listStandDestroy.Count; i++) {
					// No reference is kept and no property is read. Only the position comes from
					// the map.
					Instantiate(standBlockPrefab, new Vector3(listStandDestroy[i].Bounds.x, cameraSize - listStandDestroy[i].Bounds.y, 0), Quaternion.identity);
				}
			}
			#endregion

			#region COINS
			if(TiledMap.GetObjectLayer("coins")!=null){
				MapObjectLayer coinsLayer = TiledMap.GetObjectLayer("coins");
				List<MapObject> listCoins = coinsLayer.Objects;
				for (int i = 0; i < listCoins.Count; i++) {
					// Each coin object adds 50 to maxScore, whether or not it is ever collected.
					GameManager.Instance.maxScore += 50;

					Instantiate(coinPrefab, new Vector3(listCoins[i].Bounds.x, cameraSize - listCoins[i].Bounds.y, 0), Quaternion.identity);
				}
			}
			#endregion

			#region TRAMPOLINE
			if(TiledMap.GetObjectLayer("trampoline")!=null){
				MapObjectLayer trampolineLayer = TiledMap.GetObjectLayer("trampoline");
				List<MapObject> listTrampolines = trampolineLayer.Objects;
				for (int i = 0; i < listTrampolines.Count; i++) {
					Instantiate(trampolinePrefab, new Vector3(listTrampolines[i].Bounds.x, cameraSize - listTrampolines[i].Bounds.y, 0), Quaternion.identity);
				}
			}
			#endregion

			#region TRAP
			if(TiledMap.GetObjectLayer("trap")!=null){
				MapObjectLayer trapLayer = TiledMap.GetObjectLayer("trap");
				List<MapObject> listTraps = trapLayer.Objects;
				for (int i = 0; i < listTraps.Count; i++) {
					// Same collider sizing as the physics layer: the box matches the object's
					// bounds and hangs below its top-left pivot.
					GameObject temp = Instantiate(trapPrefab, new Vector3(listTraps[i].Bounds.x, cameraSize - listTraps[i].Bounds.y, 0), Quaternion.identity);
					temp.GetComponent<BoxCollider2D>().size = new Vector2(listTraps[i].Bounds.size.x, listTraps[i].Bounds.size.y);
					temp.GetComponent<BoxCollider2D>().offset = new Vector2(listTraps[i].Bounds.size.x/2, -listTraps[i].Bounds.size.y/2);
				}
			}
			#endregion

			#region CHECKPOINT
			if(TiledMap.GetObjectLayer("checkpoint")!=null){
				MapObjectLayer checkpoints = TiledMap.GetObjectLayer("checkpoint");
				List<MapObject> listCheckpoints = checkpoints.Objects;
				for (int i = 0; i < listCheckpoints.Count; i++) {
					// The Vector2 becomes a Vector3 with z 0 when passed to Instantiate.
					Vector2 tempPosition = new Vector2(listCheckpoints[i].Bounds.x, cameraSize - listCheckpoints[i].Bounds.y);
					Instantiate(checkpointPrefab, tempPosition, Quaternion.identity);
				}
			}
			#endregion
			
			#region HIDDEN BONUS LEVEL
			if(TiledMap.GetObjectLayer("hidden_bonus_level")!=null){
				MapObjectLayer hiddenBonusCheckpoints = TiledMap.GetObjectLayer("hidden_bonus_level");
				List<MapObject> hiddenBonusCheckpointList = hiddenBonusCheckpoints.Objects;
				// If the layer exists but is empty, the map width is the right bound. The else
				// branch below does the same when the layer is missing. If the layer has objects
				// but none of type "isHiddenBonus", mapBoundsMax is not set in this region.
				if(hiddenBonusCheckpointList.Count == 0){
					GameManager.Instance.mapBoundsMax = TiledMap.Width;
				}
				// Property "1" gives each object's role. Some roles spawn a prefab and others only
				// store a point in GameManager.
				for (int i = 0; i < hiddenBonusCheckpointList.Count; i++) {
					string checkType = hiddenBonusCheckpointList[i].GetPropertyAsString("1");
					if(checkType.Equals("isHiddenBonus")){
						// Both values take the raw Tiled x. Only y needs flipping, so x passes
						// through unchanged.
						GameManager.Instance.bonusMapPosition = hiddenBonusCheckpointList[i].Bounds.x;
						GameManager.Instance.mapBoundsMax = hiddenBonusCheckpointList[i].Bounds.x;
						string bonusName = hiddenBonusCheckpointList[i].GetPropertyAsString("2");
						if(bonusName.Equals("under")){
							GameManager.Instance.BonusLevelType = Enums.BonusLevelType.Underground;
						} else if(bonusName.Equals("cloud")){
							GameManager.Instance.BonusLevelType = Enums.BonusLevelType.Clouds;
						} else if(bonusName.Equals("water")){
							GameManager.Instance.BonusLevelType = Enums.BonusLevelType.Water;
						}
					} else if(checkType.Equals("enter")){
						Instantiate(bonusEnterPrefab, new Vector3(hiddenBonusCheckpointList[i].Bounds.x, cameraSize - hiddenBonusCheckpointList[i].Bounds.y, 0), Quaternion.identity);
					} else if(checkType.Equals("fall") || checkType.Equals("clouds_enter")){
						// "fall" and "clouds_enter" write the same field. If both appear, the
						// later object in the list wins.
						GameManager.Instance.bonusFallPosition = new Vector2(hiddenBonusCheckpointList[i].Bounds.x, cameraSize - hiddenBonusCheckpointList[i].Bounds.y);
					} else if(checkType.Equals("exit")){
						Instantiate(bonusExitPrefab, new Vector3(hiddenBonusCheckpointList[i].Bounds.x, cameraSize - hiddenBonusCheckpointList[i].Bounds.y, 0), Quaternion.identity);
					} else if(checkType.Equals("spawn")){
						GameManager.Instance.bonusSpawnPosition = new Vector2(hiddenBonusCheckpointList[i].Bounds.x, cameraSize - hiddenBonusCheckpointList[i].Bounds.y);
					} else if(checkType.Equals("clouds_exit")){
						// The cloud exit gets the same bounds-based collider as physics and trap
						// objects.
						GameObject temp = Instantiate(bonusCloudsExitPrefab, new Vector3(hiddenBonusCheckpointList[i].Bounds.x, cameraSize - hiddenBonusCheckpointList[i].Bounds.y, 0), Quaternion.identity);
						temp.GetComponent<BoxCollider2D>().size = new Vector2(hiddenBonusCheckpointList[i].Bounds.size.x, hiddenBonusCheckpointList[i].Bounds.size.y);
						temp.GetComponent<BoxCollider2D>().offset = new Vector2(hiddenBonusCheckpointList[i].Bounds.size.x/2, -hiddenBonusCheckpointList[i].Bounds.size.y/2);
					} else if(checkType.Equals("clouds_finish")){
						GameManager.Instance.bonusCloudsSpawn = new Vector2(hiddenBonusCheckpointList[i].Bounds.x, cameraSize - hiddenBonusCheckpointList[i].Bounds.y);
					}
				}
			} else {
				GameManager.Instance.mapBoundsMax = TiledMap.Width;
			}
			#endregion

			#region FINISH
			if(TiledMap.GetObjectLayer("finish")!=null){
				MapObjectLayer finishCheckpoints = TiledMap.GetObjectLayer("finish");
				List<MapObject> listcheckpoints = finishCheckpoints.Objects;
				for (int i = 0; i < listcheckpoints.Count; i++) {
					GameManager.Instance.maxScore += 2500;
					// Each finish adds 2500. Its y is fixed at 0.8 whatever the object's y, and
					// only x comes from the map.
					Instantiate(levelFinishPrefab, new Vector3(listcheckpoints[i].Bounds.x, (1f - 0.2f), 0), Quaternion.identity);
				}
			}
			#endregion

			#region PLATFORMS
			// BIG QUAD
			if(TiledMap.GetObjectLayer("platform_motor_big")!=null){
				MapObjectLayer quadLayer = TiledMap.GetObjectLayer("platform_motor_big");
				List<MapObject> listbigplatforms = quadLayer.Objects;
				for (int i = 0; i < listbigplatforms.Count; i++) {
					// The two-argument Vector3 constructor sets z to 0, as the explicit 0 does in
					// the other layers.
					Instantiate(quadPlatofrmPrefab, new Vector3(listbigplatforms[i].Bounds.x, cameraSize - listbigplatforms[i].Bounds.y), Quaternion.identity);
				}
			}

			// JOINT
			if(TiledMap.GetObjectLayer("platform_motor")!=null){
				MapObjectLayer motorPlatform = TiledMap.GetObjectLayer("platform_motor");
				List<MapObject> listmotorplatforms = motorPlatform.Objects;
				for (int i = 0; i < listmotorplatforms.Count; i++) {
					Instantiate(jointPlatofrmPrefab, new Vector3(listmotorplatforms[i].Bounds.x, cameraSize - listmotorplatforms[i].Bounds.y), Quaternion.identity);
				}
			}

			// X ZIG ZAG
			if(TiledMap.GetObjectLayer("platform_zigzag")!=null){
				MapObjectLayer motorPlatform = TiledMap.GetObjectLayer("platform_zigzag");
				List<MapObject> listmotorplatforms = motorPlatform.Objects;
				for (int i = 0; i < listmotorplatforms.Count; i++) {
					Instantiate(zigZagPlatofrmPrefab, new Vector3(listmotorplatforms[i].Bounds.x, cameraSize - listmotorplatforms[i].Bounds.y), Quaternion.identity);
				}
			}

			// GRAVITY
			if(TiledMap.GetObjectLayer("platform_gravity")!=null){
				MapObjectLayer gravityPlatforms = TiledMap.GetObjectLayer("platform_gravity");
				List<MapObject> listgravityplatforms = gravityPlatforms.Objects;
				for (int i = 0; i < listgravityplatforms.Count; i++) {
					Instantiate(gravityPlatofrmPrefab, new Vector3(listgravityplatforms[i].Bounds.x, cameraSize - listgravityplatforms[i].Bounds.y), Quaternion.identity);
				}
			}

			// VERTICAL
			if(TiledMap.GetObjectLayer("platform_vertical")!=null){
				MapObjectLayer verticalPlatforms = TiledMap.GetObjectLayer("platform_vertical");
				List<MapObject> listverticalplatforms = verticalPlatforms.Objects;
				for (int i = 0; i < listverticalplatforms.Count; i++) {
					Instantiate(verticalPlatofrmPrefab, new Vector3(listverticalplatforms[i].Bounds.x, cameraSize - listverticalplatforms[i].Bounds.y), Quaternion.identity);
				}
			}

			// VERTICAL MULTIPLE
			if(TiledMap.GetObjectLayer("platform_vertical_multiple")!=null){
				MapObjectLayer multipleVPlatforms = TiledMap.GetObjectLayer("platform_vertical_multiple");
				List<MapObject> multipleVplatforms = multipleVPlatforms.Objects;
				for (int i = 0; i < multipleVplatforms.Count; i++) {
					Instantiate(verticalMultiplePlatofrmPrefab, new Vector3(multipleVplatforms[i].Bounds.x, cameraSize - multipleVplatforms[i].Bounds.y), Quaternion.identity);
				}
			}

			// HORIZONTAL
			if(TiledMap.GetObjectLayer("platform_horizontal")!=null){
				MapObjectLayer horizontalPlatforms = TiledMap.GetObjectLayer("platform_horizontal");
				List<MapObject> listhorizontalplatforms = horizontalPlatforms.Objects;
				for (int i = 0; i < listhorizontalplatforms.Count; i++) {
					GameObject temp = Instantiate(horizontalPlatofrmPrefab, new Vector3(listhorizontalplatforms[i].Bounds.x, cameraSize - listhorizontalplatforms[i].Bounds.y), Quaternion.identity);
					string distanceString = listhorizontalplatforms[i].GetPropertyAsString("1");
					// Property "1" must parse as an integer. It is written to
					// MovingPlatformHorizontal.distance on the new platform.
					temp.GetComponent<MovingPlatformHorizontal>().distance = int.Parse(distanceString);
				}
			}
			#endregion

			// Set last, after every layer, from the loaded map's Width.
			GameManager.Instance.mapWidth = TiledMap.Width;
		}
	}
}
