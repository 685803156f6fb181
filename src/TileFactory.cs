using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class TileFactory : MonoBehaviour {
	public Tile tilePrefab;
	public tk2dSpriteCollection[] tileCollectionList;
	
	public List<Tile> tiles = new List<Tile>();
	
	void Awake() {
		
	}
	
	void Start () {
		
	}
	
	public void CreateTiles(int scaleX, int scaleY, string type) {
		for (int x = 0; x < scaleX; x++) {
			for (int y = 0; y < scaleY; y++) {
				Tile tile = Instantiate (tilePrefab) as Tile;
				if (!LevelAndScaleMaker.instance.showBorder) {
					tile.border.SetActive(false);
				}
				tile.SetTile (x, y, type);
				tile.AdjustMapSize(scaleX, scaleY);
				tiles.Add (tile);
			}
		}
		
		foreach (Tile tile in tiles) {
			SetTileSprite(tile, LevelAndScaleMaker.instance.episodeText, LevelAndScaleMaker.instance.episodeText + "_bg_base");
		}
	}
	
	public int IndexOfTilesFromPosition(int x, int y) {
		for (int i = 0; i < tiles.Count; i++) {
			if (tiles[i].X == x && tiles[i].Y == y) {
				return i;
			}
		}
		
		return -1;
	}
	
	public Tile GetTileFromPosition (int x, int y) {
		foreach (Tile tile in tiles) {
			if (tile.X == x && tile.Y == y) {
				return tile;
			}
		}
		
		return null;
	}
	
	public List<Tile> GetHilightedTiles() {
		List<Tile> _highLightedTiles = new List<Tile>();
		for (int i = 0; i < tiles.Count; i++) {
			if (tiles[i].isHighLighted) {
				_highLightedTiles.Add(tiles[i]);
			}
		}
		if(_highLightedTiles.Count == 0) {
			return null;
		} else {
			return _highLightedTiles;
		}
	}
	
	public List<Tile> GetHilightedTilesForHiddenObj() {
		List<Tile> _highLightedTiles = new List<Tile>();
		for (int i = 0; i < tiles.Count; i++) {
			if (tiles[i].isHiddenObjHiLighted) {
				_highLightedTiles.Add(tiles[i]);
			}
		}
		if(_highLightedTiles.Count == 0) {
			return null;
		} else {
			return _highLightedTiles;
		}
	}
	
	public void SetTileHilight(int sizeX, int sizeY, float positionX, float positionY) {
		if (sizeX == 2 && sizeY == 2) {
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isMapObjectEntered) {
					tiles[i].DoHighLight();
				} else {
					tiles[i].UndoHighLight();
				}
			}
			
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isMapObjectEntered) {
					if (positionX > tiles[i].transform.position.x) {
						if(positionY > tiles[i].transform.position.y) {
							Tile tile = GetTileFromPosition(tiles[i].X + 0, tiles[i].Y + 1);
							if (tile != null) {
								tile.DoHighLight ();
							}
							Tile tile2 = GetTileFromPosition(tiles[i].X + 1, tiles[i].Y + 1);
							if (tile2 != null) {
								tile2.DoHighLight ();
							}
							Tile tile3 = GetTileFromPosition(tiles[i].X + 1, tiles[i].Y + 0);
							if (tile3 != null) {
								tile3.DoHighLight ();
							}
						}
					}
					if (positionX < tiles[i].transform.position.x) {
						if(positionY > tiles[i].transform.position.y) {
							Tile tile = GetTileFromPosition(tiles[i].X - 1, tiles[i].Y + 1);
							if (tile != null) {
								tile.DoHighLight ();
							}
							Tile tile2 = GetTileFromPosition(tiles[i].X + 0, tiles[i].Y + 1);
							if (tile2 != null) {
								tile2.DoHighLight ();
							}
							Tile tile3 = GetTileFromPosition(tiles[i].X - 1, tiles[i].Y + 0);
							if (tile3 != null) {
								tile3.DoHighLight ();
							}
						}
					}
					if (positionX < tiles[i].transform.position.x) {
						if(positionY < tiles[i].transform.position.y) {
							Tile tile = GetTileFromPosition(tiles[i].X + 0, tiles[i].Y - 1);
							if (tile != null) {
								tile.DoHighLight ();
							}
							Tile tile2 = GetTileFromPosition(tiles[i].X - 1, tiles[i].Y - 1);
							if (tile2 != null) {
								tile2.DoHighLight ();
							}
							Tile tile3 = GetTileFromPosition(tiles[i].X - 1, tiles[i].Y + 0);
							if (tile3 != null) {
								tile3.DoHighLight ();
							}
						}
					}
					if (positionX > tiles[i].transform.position.x) {
						if(positionY < tiles[i].transform.position.y) {
							Tile tile = GetTileFromPosition(tiles[i].X + 0, tiles[i].Y - 1);
							if (tile != null) {
								tile.DoHighLight ();
							}
							Tile tile2 = GetTileFromPosition(tiles[i].X + 1, tiles[i].Y + 0);
							if (tile2 != null) {
								tile2.DoHighLight ();
							}
							Tile tile3 = GetTileFromPosition(tiles[i].X + 1, tiles[i].Y - 1);
							if (tile3 != null) {
								tile3.DoHighLight ();
							}
						}
					}
					break;
				}
			}
			return;
		} else if (sizeX == 1) {
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isMapObjectEntered) {
					tiles[i].DoHighLight();
				} else {
					tiles[i].UndoHighLight();
				}
			}
		}

		if (sizeY == 1) {
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isMapObjectEntered) {
					tiles[i].DoHighLight();
				} else {
					tiles[i].UndoHighLight();
				}
			}
		} 
		
		if (sizeX == 2) {
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isMapObjectEntered) {
					tiles[i].DoHighLight();
				} else {
					tiles[i].UndoHighLight();
				}
			}
			
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isHighLighted) {
					if (positionX >= tiles[i].transform.position.x) {
						Tile tile = GetTileFromPosition(tiles[i].X + 1, tiles[i].Y + 0);
						if (tile != null) {
							tile.DoHighLight ();
						}
					} else {
						Tile tile = GetTileFromPosition(tiles[i].X - 1, tiles[i].Y + 0);
						if (tile != null) {
							tile.DoHighLight ();
						}
					}
				}
			}
		}
		if (sizeY == 2) {
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isMapObjectEntered) {
					tiles[i].DoHighLight();
				} else {
					tiles[i].UndoHighLight();
				}
			}
			
			for (int i = 0; i < tiles.Count; i++) {
				if (tiles[i].isHighLighted) {
					if (positionY > tiles[i].transform.position.y) {
						Tile tile = GetTileFromPosition(tiles[i].X + 0, tiles[i].Y + 1);
						if (tile != null) {
							tile.DoHighLight ();
						}
					} else {
						Tile tile = GetTileFromPosition(tiles[i].X + 0, tiles[i].Y - 1);
						if (tile != null) {
							tile.DoHighLight ();
						}
					}
				}
			}
		}
	}
	
	public Tile SetTileSprite (Tile tile, string episode, string artKey) {
		tk2dSpriteCollection tileCollection = null;
		for (int i = 0; i < tileCollectionList.Length; i++) {
			if (artKey.Contains("deco")) {
				if (tileCollectionList[i].name.Contains (episode) && tileCollectionList[i].name.Contains("deco")) {
					tileCollection = tileCollectionList[i];
					break;
				}
			} else {
				if (artKey.Contains ("bg")) {
					if (tileCollectionList[i].name.Contains (episode) && tileCollectionList[i].name.Contains("bg")) {
						tileCollection = tileCollectionList[i];
						break;
					}
				}
			}
		}
		
		
		string artName = string.Empty;
		tk2dSpriteCollectionData collectionData = tileCollection.spriteCollection;
		tk2dSpriteDefinition[] definitionList = collectionData.spriteDefinitions;
		
		foreach (Hashtable _artData in DataContainer.artDataInfoTableList) {
			if(_artData["art_key"].ToString() == artKey) {
				artName = _artData["art_filename"].ToString();
				break;
			}
		}
		
		for (int i = 0; i < definitionList.Length; i++) {
			if (definitionList[i].name.Contains (artName)) {
				artName = definitionList[i].name;
				break;
			}
		}
		
		tk2dSprite sprite = tile.GetComponent<tk2dSprite>();

		if (sprite != null) {
			sprite.SetSprite(collectionData, artName);
		}
		tile.artKey = artKey;
		return tile;
	}
}
