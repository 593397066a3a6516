/*
 * Builds every level once at start from JSON text assets under Resources, one tile row after
 * another, and files each finished level into LevelManager's pools. Awake builds the start level
 * first, then the freerun, mission, menu and tutorial levels, and finally calls
 * LevelManager.StartMenu, which needs the start and menu levels already made. unpackLevel does the
 * shared work: it places wall and tile prefabs in a staggered grid inside a new shell, then
 * deactivates the shell and gives it the setup its level type needs. Mission building reads
 * MissionManager.Locations, so that list must be filled in before this Awake runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

public class GenerateLevelManager : MonoBehaviour
{
    /// <summary>
    /// Spawn position for each new shell; tiles are then placed at local positions under the level
    /// transform.
    /// </summary>
    [SerializeField]
    private Vector3 startCreatePos;

    [SerializeField]
    private Transform missionPool;
    [SerializeField]
    private Transform freerunPool;
    [SerializeField]
    private Transform menuPool;

    [SerializeField]
    private Mesh oddSand;
    [SerializeField]
    private Mesh evenSand;

    private void Awake()
    {
        GenStart();
        generateFreerunLevel();
        generateMissionLevel();
        generateMenuLevel();
        generateTutorialLevel();
        LevelManager.Instance.StartMenu();
    }

    private void generateFreerunLevel()
    {
        // One list per DifficultyLevel value is made, and each freerun level goes into the list
        // picked by its lvl field.
        TextAsset[] levels = Resources.LoadAll<TextAsset>("Level/Freerun");
        int numOfLevelType = Enum.GetNames(typeof(DifficultyLevel)).Length;
        LevelManager.Instance.Levels = new List<Level>[numOfLevelType];
        for (int i = 0; i < numOfLevelType; i++)
        {
            LevelManager.Instance.Levels[i] = new List<Level>();
        }

        for (int i = 0; i < levels.Length; i++)
        {
            unpackLevel(levels[i], LevelType.Freerun);
        }
    }

    private void generateTutorialLevel()
    {
        TextAsset tutorialLvl = Resources.Load<TextAsset>("Level/Tutorial/Tutorial");
        unpackLevel(tutorialLvl,LevelType.Tutorial);
    }

    private void generateMissionLevel()
    {
        for (int i = 0; i < MissionManager.Instance.Locations.Count; i++)
        {
            // Mission levels are read from a folder named after each location and stored under
            // that name in the order LoadAll returns them, which becomes their level index.
            TextAsset[] levels = Resources.LoadAll<TextAsset>(StringController.Format("Level/Mission/{0}", MissionManager.Instance.Locations[i].Name));
            LevelManager.Instance.MissionLevels.Add(MissionManager.Instance.Locations[i].Name, new List<Level>());
            for (int j = 0; j < levels.Length; j++)
            {
                LevelManager.Instance.MissionLevels[MissionManager.Instance.Locations[i].Name].Add(unpackLevel(levels[j], LevelType.Mission));
            }
        }
    }

    private void generateMenuLevel()
    {
        TextAsset[] levels = Resources.LoadAll<TextAsset>("Level/Menu");

        for (int i = 0; i < levels.Length; i++)
        {
            unpackLevel(levels[i], LevelType.Menu);
        }
    }

    public void GenStart()
    {
        TextAsset startlvl = Resources.Load<TextAsset>("Level/StartLevel/Start");
        unpackLevel(startlvl, LevelType.Start);
    }

    /// <summary>
    /// Each row holds 5 tiles in odd rows and 7 positions in even rows; rows step down one unit in
    /// z from 10, and walls are placed only when z is a multiple of 10.
    /// </summary>
    private Level unpackLevel(TextAsset asset,LevelType type)
    {
        SerializableTileList tileList = JsonConvert.DeserializeObject<SerializableTileList>(asset.text);
        GameObject tmpShell = Instantiate(TileManager.Instance.Shell, startCreatePos, Quaternion.identity) as GameObject;
        Level tmpLevel = tmpShell.GetComponent<Level>();
        tmpLevel.Length = tileList.l;
        bool isEven = false;
        int zStart = 10;
        int tileNums = 0;
        while (tileNums < tileList.list.Count)
        {
            // First row: z 10, odd, edge 5, so walls sit at x 0 and 5 and four tiles at positions
            // -3, -1, 1, 3; next row: z 9, even, edge 6, walls skipped, five tiles at -4, -2, 0,
            // 2, 4.
            int edgeRightTiles = isEven ? 6 : 5;
            for (int x = 0; x <= edgeRightTiles; x++)
            {
                if (zStart % 10 != 0 && (x == 0 || x == edgeRightTiles))
                {
                    continue;
                }
                // Wall slots use the wall prefabs with no rotation; other slots take the prefab
                // and rotation of the next entry in the JSON tile list.
                GameObject tmpTile = Instantiate((x == 0) ? TileManager.Instance.WallRight : (x == edgeRightTiles) ? TileManager.Instance.WallLeft : TileManager.Instance.GetPrefab((TileEnum)tileList.list[tileNums].t),
                    new Vector3((isEven ? -6f : -5f) + x * 2, 0, zStart), (x == 0 || x == edgeRightTiles) ? Quaternion.identity : tileList.list[tileNums].Rotation) as GameObject;
                tmpTile.transform.SetParent(tmpLevel.Transform, false);
                
                MeshFilter meshFilter = tmpTile.GetComponent<MeshFilter>();        
                if (meshFilter != null)
                {
                    setEvenOdd(meshFilter, isEven);
                }

                IReActivableTile reActivableTile = tmpTile.GetComponentInChildren<IReActivableTile>();
                if (reActivableTile != null)
                {
                    reActivableTile.Create();
                    tmpLevel.ReactivableTiles.Add(reActivableTile);
                }
                // Only tile slots use up a list entry, so walls never shift the index into the
                // tile list.
                if (x != 0 && x != edgeRightTiles)
                {
                    tileNums++;
                }
            }
            zStart -= 1;
            isEven = !isEven;
        }
        tmpShell.SetActive(false);
        switch (type)
        {
            case LevelType.Freerun:
                tmpLevel.Transform.SetParent(freerunPool,false);
                tmpLevel.Lvl = tileList.lvl;
                LevelManager.Instance.Levels[(int)tmpLevel.Lvl].Add(tmpLevel);
                break;
            case LevelType.Mission:
                // Mission and tutorial shells lose their BoxCollider, while freerun and start
                // shells keep theirs.
                Destroy(tmpShell.GetComponent<BoxCollider>());
                tmpLevel.Transform.SetParent(missionPool,false);
                tmpLevel.Night = tileList.n;
                break;
            case LevelType.Start:
                LevelManager.Instance.StartLevel = tmpLevel;
                tmpShell.layer = 13;
                tmpLevel.Transform.SetParent(missionPool,false);
                break;
            case LevelType.Tutorial:
                LevelManager.Instance.TutorialLevel = tmpLevel;
                Destroy(tmpShell.GetComponent<BoxCollider>());
                tmpLevel.Transform.SetParent(missionPool, false);
                break;
            case LevelType.Menu:
                LevelManager.Instance.MenuLevels.Add(tmpLevel);
                tmpLevel.Transform.SetParent(menuPool, false);
                // Menu levels are only scenery: every child collider is disabled.
                tmpShell.AddComponent<MenuLevel>();
                Collider[] colliders=tmpShell.GetComponentsInChildren<Collider>();
                for (int i = 0; i < colliders.Length; i++)
                {
                    colliders[i].enabled = false;
                }
                tmpShell.layer = 28;
                break;
        }
        return tmpLevel;
    }

    /// <summary>
    /// Swaps the odd sand mesh for the even one in even rows, matched by mesh name; other meshes
    /// and odd rows are left as they are.
    /// </summary>
    private void setEvenOdd(MeshFilter meshFilter, bool isEven)
    {
        if (isEven && meshFilter.sharedMesh.name==oddSand.name)
        {
            meshFilter.sharedMesh = evenSand;
        }
       
    }
}
