/*
 * A level editor that lays tile prefabs out in staggered rows and saves them as JSON text files. A
 * new layout comes either from a row count, as blank floors, or from a saved file. Each row
 * alternates between four and five tiles, starting at z = 10 and moving one unit lower per row.
 * The tiles list keeps that row order, which Save writes out and Open relies on to rebuild
 * positions. Left clicks swap a tile for the selected type and keep its list index, right clicks
 * rotate what was hit, and keys and the wheel move the camera. Generate and Open lock their
 * buttons until Reset clears the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class GenerateLevel : MonoBehaviour {
    public static GenerateLevel Instance;
    /// <summary>
    /// Row-ordered and parallel to the saved list; Update replaces entries in place so that a
    /// tile's index, and with it its position on load, never shifts.
    /// </summary>
    public List<GameObject> tiles = new List<GameObject>();
    /// <summary>
    /// Keyed by prefab name, and getPrefab looks tiles up by the TileEnum member name, so each
    /// prefab's name must equal its enum name. Duplicate prefab names throw in Awake.
    /// </summary>
    private Dictionary<string, GameObject> tilesDict = new Dictionary<string, GameObject>();
    [SerializeField, Header("Prefabs")]
    private GameObject[] blocks;
    [SerializeField]
    private Transform parent;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private InputField openPath;
    [SerializeField]
    private Text savePath;
    [SerializeField]
    private Button genBtn;
    [SerializeField]
    private Button openBtn;
    [SerializeField]
    private ToggleGroup lvl;
    [SerializeField]
    private Toggle NightToggle;
    [SerializeField]
    private Toggle[] toggles;
    [SerializeField]
    private Text currTileText;
    [SerializeField]
    private InputField saveField;
    [SerializeField]
    private RectTransform[] view;
    /// <summary>
    /// One four-corner array per UI panel, filled once in Start, so a panel that moves or resizes
    /// later keeps its old bounds here.
    /// </summary>
    private List<Vector3[]> viewCorners = new List<Vector3[]>();
    private TileEnum currTile;

    private void Awake() {
        Instance = this;
        for (int i = 0; i < blocks.Length; i++) {
            tilesDict.Add(blocks[i].name, blocks[i]);
        }
    }

    private void Start() {
        for (int i = 0; i < view.Length; i++) {
            viewCorners.Add(new Vector3[4]);
            view[i].GetWorldCorners(viewCorners[i]);
        }
    }

    public void Generate() {
        // Any non-digit character, or empty text, aborts without creating tiles.
        if (!isNum(inputField.text) || string.IsNullOrEmpty(inputField.text))
            return;
        int z = 10;
        int rows = System.Convert.ToInt32(inputField.text);
        // Odd rows get 4 tiles at x = -3, -1, 1, 3, and even rows get 5 at x = -4 to 4. For
        // example, 3 rows give 4 + 5 + 4 = 13 tiles at z = 10, 9 and 8.
        for (int i = 1; i <= rows; i++) {
            if (i % 2 == 0) {
                //Instantiate 5 tiles
                for (int j = 0; j < 5; j++) {
                    GameObject go = Instantiate(getPrefab(TileEnum.Floor), new Vector3(-4 + (2 * j), 0, z), Quaternion.Euler(0, 45, 0)) as GameObject;
                    tiles.Add(go);
                    go.transform.SetParent(parent);
                }
            } else {
                //Instantiate 4 tiles
                for (int j = 0; j < 4; j++) {
                    GameObject go = Instantiate(getPrefab(TileEnum.Floor), new Vector3(-3 + (2 * j), 0, z), Quaternion.Euler(0, 45, 0)) as GameObject;
                    tiles.Add(go);
                    go.transform.SetParent(parent);
                }
            }
            z--;
        }
        Camera.main.transform.position = new Vector3(0, 10, 24);
        // Both buttons stay off until Reset, so a second grid can't be laid over the first.
        genBtn.interactable = false;
        openBtn.interactable = false;
    }
    public void Open() {
        // Files are resolved in the process's current directory, with ".txt" appended to the typed
        // name.
        string filePath = Path.Combine(Environment.CurrentDirectory, openPath.text + ".txt");
        if (!File.Exists(filePath))
            return;
        SerializableTileList list = JsonConvert.DeserializeObject<SerializableTileList>(File.ReadAllText(filePath));
        int z = 10;
        bool isEven = false;
        // The index moves forward inside the inner loops, one step per tile. Rows start with four
        // tiles (isEven false), which matches Generate's odd first row, so saved order maps back
        // to the same positions.
        for (int i = 0; i < list.list.Count;) {
            if (isEven) {
                //Instantiate 5 tiles
                for (int j = 0; j < 5; j++) {
                    // Tiles keep their saved rotation rather than the default 45 degrees.
                    GameObject go = Instantiate(getPrefab((TileEnum)list.list[i].t), new Vector3(-4 + (2 * j), 0, z), list.list[i].Rotation) as GameObject;
                    go.transform.SetParent(parent);
                    tiles.Add(go);
                    i++;
                }
            } else {
                //Instantiate 4 tiles
                for (int j = 0; j < 4; j++) {
                    GameObject go = Instantiate(getPrefab((TileEnum)list.list[i].t), new Vector3(-3 + (2 * j), 0, z), list.list[i].Rotation) as GameObject;
                    go.transform.SetParent(parent);
                    tiles.Add(go);
                    i++;
                }
            }
            z--;
            isEven = !isEven;
        }
        lvl.SetAllTogglesOff();
        // The toggles array is indexed by the saved level's integer value, so it must be ordered
        // the same way as that enum.
        toggles[(int)list.lvl].isOn = true;
        NightToggle.isOn = list.n;

        // Putting the opened name in the save field makes a later Save overwrite the same file.
        saveField.text = openPath.text;
        Camera.main.transform.position = new Vector3(0, 10, 24);
        genBtn.interactable = false;
        openBtn.interactable = false;
    }
    private GameObject getPrefab(TileEnum tile) {
        return tilesDict[tile.ToString()];
    }
    private GameObject returnObj() {
        return tilesDict[currTile.ToString()];
    }
    private bool isNum(string str) {
        for (int i = 0; i < str.Length; i++) {
            if (!char.IsNumber(str[i])) {
                return false;
            }
        }
        return true;
    }

    public void Reset() {
        // Destroy takes effect at the end of the frame, so childCount stays constant while this
        // loop indexes the children. Every child of parent is removed, including any not held in
        // tiles.
        for (int i = 0; i < parent.childCount; i++) {
            Destroy(parent.GetChild(i).gameObject);
        }
        tiles.Clear();
        genBtn.interactable = true;
        openBtn.interactable = true;
    }
    public void Save() {
        if (tiles.Count == 0)
            return;
        if (string.IsNullOrEmpty(saveField.text)) {
            saveField.Select();
            return;
        }
        SerializableTileList list = new SerializableTileList();

        // First throws if no level toggle is on, so one must be active before saving.
        list.lvl = lvl.ActiveToggles().First().GetComponent<Lvl>().LvlSkill;
        list.n = NightToggle.isOn;

        // Rows alternate 4 and 5 tiles, so rounding up gives the row count: 13 tiles give 3, 18
        // give 4.
        list.l = (int)Math.Ceiling(tiles.Count / 4.5f);
        foreach (GameObject obj in tiles) {
            // Saves each tile's type from its Tile component together with its current rotation,
            // including any right-click turns.
            list.list.Add(new SerializableTile((int)obj.GetComponent<Tile>().typeOfTile, obj.transform.rotation));
        }
        string json = JsonConvert.SerializeObject(list);
        string filePath = Path.Combine(Environment.CurrentDirectory, saveField.text + ".txt");
        File.WriteAllText(filePath, json);
        savePath.text = "saved to:\n" + filePath;
        StartCoroutine(saveFade());
    }
    /// <summary>
    /// Clears the "saved to" message three seconds after a save.
    /// </summary>
    IEnumerator saveFade() {
        yield return new WaitForSeconds(3);
        savePath.text = string.Empty;
    }

    public void SetTile(TileEnum tile) {
        currTile = tile;
        currTileText.text = string.Format("Current: {0}", currTile);
    }
    void Update() {
        if (Input.GetMouseButtonDown(0)) {

            if (!hoverOnView(Input.mousePosition)) {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Only hits on listed tiles are replaced; any other collider is ignored.
                if (Physics.Raycast(ray, out hit) && tiles.Contains(hit.transform.gameObject)) {
                    Transform tr = hit.transform;
                    int index = tiles.IndexOf(tr.gameObject);
                    // The replacement gets the default 45-degree rotation, not the rotation of the
                    // tile it replaces.
                    GameObject go = Instantiate(returnObj(), tr.position, Quaternion.Euler(0, 45, 0)) as GameObject;
                    go.transform.SetParent(parent);
                    Destroy(tr.gameObject);
                    tiles[index] = go;
                }
            }
        }
        // Unlike the left click, this rotates any object the ray hits, even over a UI panel,
        // turning it 90 degrees about y per click.
        if (Input.GetMouseButtonDown(1)) {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit)) {
                Transform tr = hit.transform;
                tr.Rotate(new Vector3(0, 90, 0));
            }
        }
        // WASD pans at 15 units per second at a fixed height of 10; W lowers z and D lowers x.
        if (Input.GetKey(KeyCode.W)) {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 10, Camera.main.transform.position.z - 15 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S)) {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 10, Camera.main.transform.position.z + 15 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D)) {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - 15 * Time.deltaTime, 10, Camera.main.transform.position.z);
        }
        if (Input.GetKey(KeyCode.A)) {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + 15 * Time.deltaTime, 10, Camera.main.transform.position.z);
        }
        if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0f)
        {
            // Scrolling up gives a positive axis value, which shrinks the orthographic size and
            // zooms in by 5 per scroll unit.
            Camera.main.orthographicSize -= Input.GetAxis("Mouse ScrollWheel") * 5;
        }
    }
    private bool hoverOnView(Vector2 pos) {
        for (int i = 0; i < viewCorners.Count; i++) {
            // GetWorldCorners fills the corners as bottom-left, top-left, top-right, bottom-right,
            // so corners 0 and 2 are a panel's minimum and maximum.
            if (pos.x >= viewCorners[i][0].x && pos.x < viewCorners[i][2].x && pos.y >= viewCorners[i][0].y && pos.y < viewCorners[i][2].y) {
                return true;
            }
        }
        return false;
    }
    public void Exit() {
        Application.Quit();
    }
}
