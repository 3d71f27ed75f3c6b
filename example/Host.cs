// The start: a console host that does the Unity engine's part for GameScene on the stand-ins in stubs/.
// It builds the scene as the scene file holds it, loads it, steps frames, and draws the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One Host is one launch: the constructor resets the engine's static state, so a second Host
/// destroys the first one's scene.
/// </summary>
public class Host
{
    /// <summary>
    /// ClonesOf compares against these exact sprite objects, and Marked sizes a bar from the 100 by
    /// 100 rect.
    /// </summary>
    static readonly Sprite bgSprite = Placeholder("background"), letterSprite = Placeholder("letter"), circleSprite = Placeholder("circle"),
        barSprite = Placeholder("bar"), searchSprite = Placeholder("search word");
    /// <summary>
    /// Engine.Asset takes each prefab out of the live objects, so ClonesOf finds only the game's
    /// clones.
    /// </summary>
    readonly GameObject bgPrefab, letterPrefab, circlePrefab, barPrefab, searchPrefab;
    readonly TextAsset words;
    /// <summary>
    /// Each popup canvas, with the button names that tap accepts on it; Do, Draw and Shown read it
    /// in the order the canvases were built.
    /// </summary>
    readonly List<(GameObject canvas, string[] buttons)> canvases = new List<(GameObject, string[])>();
    GameController controller;
    Text level, timer, slide;
    /// <summary>
    /// Screen point of the last down command; move measures its drag direction from it.
    /// </summary>
    Vector3 pressedAt;

    // A fresh launch, with its settings kept in prefsFile.
    public Host(string prefsFile)
    {
        // Reset has to come first: it destroys what an earlier Host built and opens prefsFile
        // before any Awake or Start can read settings.
        Engine.Reset(prefsFile);
        bgPrefab = Prefab(bgSprite, false);
        letterPrefab = Prefab(letterSprite, true);
        circlePrefab = Prefab(circleSprite, false);
        barPrefab = Prefab(barSprite, false);
        searchPrefab = Prefab(searchSprite, true);
        using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("words.txt")))
            words = new TextAsset(reader.ReadToEnd());
        // Registering before loading matters because LoadScene looks the build up by name; a later
        // load of GameScene runs BuildGameScene again.
        SceneManager.Register("GameScene", BuildGameScene);
        SceneManager.LoadScene("GameScene");
    }

    static Sprite Placeholder(string name) => new Sprite { name = name, rect = new Rect(0, 0, 100, 100) };

    static GameObject Prefab(Sprite sprite, bool withText)
    {
        GameObject go = new GameObject(sprite.name);
        go.AddComponent<SpriteRenderer>().sprite = sprite;
        if (withText) Child(go, "Text").AddComponent<TextMeshPro>();
        return Engine.Asset(go);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // GameScene: the objects that Start uses come before GameController.
    void BuildGameScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject ads = new GameObject("Ads");
        ads.AddComponent<Ads>();
        ads.AddComponent<AdmobRewardAds>();
        ads.AddComponent<RewardAds>();
        GameObject audio = new GameObject("Audio");
        audio.AddComponent<AudioSource>();
        AudioPlay audioPlay = audio.AddComponent<AudioPlay>();
        // The non-public clip fields are found by name, such as clickClip; if one is missing,
        // GetField gives null and SetValue throws.
        foreach (string clip in new[] { "click", "touch", "found" })
            typeof(AudioPlay).GetField(clip + "Clip", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(audioPlay, new AudioClip { name = clip });

        // Engine.Load runs every Awake and then every Start in creation order, so the objects
        // above and the LineRenderer already exist when GameController starts.
        GameObject go = new GameObject("GameController");
        go.AddComponent<LineRenderer>();
        controller = go.AddComponent<GameController>();
        controller.bgPrefab = bgPrefab;
        controller.letterPrefab = letterPrefab;
        controller.circlePrefab = circlePrefab;
        controller.horSqPrefab = barPrefab;
        controller.letterSearchPrefab = searchPrefab;
        controller.txtLevel = level = new GameObject("Level").AddComponent<Text>();
        controller.txtTimer = timer = new GameObject("Timer").AddComponent<Text>();
        controller.txtSlide = slide = new GameObject("Slide").AddComponent<Text>();
        // Each build makes new canvases, so the entries of the previous build are dropped first.
        canvases.Clear();
        controller.canvasGuide = Canvas("Guide", "press a letter and drag across a listed word", "GotIt");
        controller.canvasSuccess = Canvas("Success", "", "Next", "Rate");
        // This is the Text child made by Canvas, so the success caption the game writes shows in
        // Shown, such as Success: Level 1.
        controller.txtSuccLevel = controller.canvasSuccess.GetComponentInChildren<Text>();
        controller.canvasBonusTime = Canvas("Bonus time", "watch an ad for 60 more seconds?", "WatchAd", "BonusTimeClose");
        controller.canvasGameOver = Canvas("Game over", "the time is up", "Retry");
        controller.texAsset = words;
    }

    /// <summary>
    /// Canvases start inactive and count for Shown, Draw and tap only once the game activates them;
    /// a button name plus OnClick names a GameController method.
    /// </summary>
    GameObject Canvas(string name, string text, params string[] buttons)
    {
        GameObject canvas = new GameObject(name);
        Child(canvas, "Text").AddComponent<Text>().text = text;
        canvas.SetActive(false);
        canvases.Add((canvas, buttons));
        return canvas;
    }

    /// <summary>
    /// Live clones of one sprite in reading order, y falling then x rising; rounding y to three
    /// places lets one row tie, as 1.0004 and 0.9996 both give 1.
    /// </summary>
    List<GameObject> ClonesOf(Sprite sprite) => Engine.Objects.Where(o => o.GetComponent<SpriteRenderer>()?.sprite == sprite)
        .OrderByDescending(o => Math.Round(o.transform.position.y, 3)).ThenBy(o => o.transform.position.x).ToList();

    // The letter cells row by row from the top, and how many a row.
    (List<GameObject> cells, int n) Cells()
    {
        List<GameObject> cells = ClonesOf(letterSprite);
        return (cells, (int)Math.Sqrt(cells.Count));
    }

    static string Caption(GameObject canvas) => canvas.name + ": " + canvas.GetComponentInChildren<Text>().text;

    static string TextOf(GameObject go) => go.GetComponentInChildren<TextMeshPro>().text;

    // The letters of the grid, row by row from the top.
    public string[,] Grid()
    {
        var (cells, n) = Cells();
        string[,] grid = new string[n, n];
        // Index k fills row k / n and column k % n: with n = 13, k = 14 is row 1, column 1.
        for (int k = 0; k < cells.Count; k++) grid[k / n, k % n] = TextOf(cells[k]);
        return grid;
    }

    // The cells whose centre lies under a mark's bar (a sprite is 100 pixels a world unit).
    public bool[,] Marked()
    {
        var (cells, n) = Cells();
        bool[,] marked = new bool[n, n];
        foreach (GameObject bar in ClonesOf(barSprite))
        {
            Transform t = bar.transform;
            // Angle in radians and half the bar's size in world units: scale times 100 pixels over
            // 200, so a bar scaled 3 wide reaches 1.5 each way.
            double a = t.localEulerAngles.z * Math.PI / 180, halfW = t.localScale.x * barSprite.rect.width / 200, halfH = t.localScale.y * barSprite.rect.height / 200;
            for (int k = 0; k < cells.Count; k++)
            {
                double dx = cells[k].transform.position.x - t.position.x, dy = cells[k].transform.position.y - t.position.y;
                // The offset is turned into the bar's frame: at 45 degrees, (1, 1) gives along
                // about 1.41 and across 0; the 0.01 slack keeps a centre on the edge inside.
                double along = dx * Math.Cos(a) + dy * Math.Sin(a), across = -dx * Math.Sin(a) + dy * Math.Cos(a);
                marked[k / n, k % n] |= Math.Abs(along) <= halfW + 0.01 && Math.Abs(across) <= halfH + 0.01;
            }
        }
        return marked;
    }

    // The search list in reading order; a found word is faded.
    public List<(string word, bool faded)> SearchList() => ClonesOf(searchSprite).Where(o => TextOf(o) != string.Empty)
        .Select(o => (TextOf(o), o.GetComponentInChildren<TextMeshPro>().color.a < 255)).ToList();

    public string Level => level.text;
    public string Timer => timer.text;
    public string Slide => slide.text;
    public string Shown => string.Join(" | ", canvases.Where(c => c.canvas.activeSelf).Select(c => Caption(c.canvas)));

    // Where cell (row, col) is on the screen, from the grid's first cells; a cell off the grid lies where its rows and columns would go on.
    Vector3 CellOnScreen(int row, int col)
    {
        var (cells, n) = Cells();
        // Screen points are extrapolated from cell (0, 0), its right neighbour and the cell below:
        // with (100, 500), (140, 500) and (100, 460), cell (2, 3) lies at (220, 420) and column -3
        // at x -20.
        Vector3 first = Camera.main.WorldToScreenPoint(cells[0].transform.position);
        Vector3 right = Camera.main.WorldToScreenPoint(cells[1].transform.position), below = Camera.main.WorldToScreenPoint(cells[n].transform.position);
        return new Vector3(first.x + col * (right.x - first.x) + row * (below.x - first.x), first.y + col * (right.y - first.y) + row * (below.y - first.y), 0);
    }

    // Runs one typed command and returns the screen drawn after it.
    public string Do(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string error = null;
        int row = 0, col = 0;
        // Only three words with two integers make a cell command; down 6 x falls through to the
        // usage message.
        bool cell = w.Length == 3 && int.TryParse(w[1], out row) && int.TryParse(w[2], out col);
        if (cell && w[0] == "down")
        {
            // Engine.Step clears pressed and released after each frame, so a press is seen by one
            // Update only.
            Input.mousePosition = pressedAt = CellOnScreen(row, col);
            Input.pressed = true;
            Engine.Step();
        }
        else if (cell && w[0] == "move")
        {
            Vector3 p = CellOnScreen(row, col);
            float dx = p.x - pressedAt.x, dy = p.y - pressedAt.y, longest = Math.Max(Math.Abs(dx), Math.Abs(dy));
            // The pointer lands a fifth of a cell width past the target along the drag, scaled by
            // the longer axis: with 40 pixel cells, a drag of (120, 0) ends 8 further right and
            // (120, 120) ends 8 further on each axis.
            float past = longest == 0 ? 0 : 0.2f * (CellOnScreen(0, 1).x - CellOnScreen(0, 0).x) / longest;
            Input.mousePosition = new Vector3(p.x + dx * past, p.y + dy * past, 0);
            Engine.Step();
        }
        else if (w.Length == 1 && w[0] == "up")
        {
            Input.released = true;
            Engine.Step();
        }
        else if (w.Length == 2 && w[0] == "tap")
        {
            // With no matching active canvas, FirstOrDefault gives a null canvas; the handler runs
            // directly with no frame step, so its effects on later frames need a wait.
            GameObject canvas = canvases.FirstOrDefault(c => c.canvas.activeSelf && c.buttons.Contains(w[1])).canvas;
            if (canvas != null) typeof(GameController).GetMethod(w[1] + "OnClick").Invoke(controller, null);
            else error = "no button " + w[1] + " on this screen";
        }
        else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out float seconds))
            Engine.Step((int)Math.Round(seconds * Engine.FrameRate));
        else
            error = "commands: down R C, move R C, up, tap NAME, wait S, quit";
        // Draw takes the reports made since the last draw; the error, if any, comes after the
        // screen.
        return Draw() + (error == null ? "" : error + "\n");
    }

    public string Draw()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine($"Level {Level}   Time {Timer}   Selected: {Slide}");
        List<(string word, bool faded)> list = SearchList();
        for (int k = 0; k < list.Count; k += 3)
            s.AppendLine("Find: " + string.Concat(list.Skip(k).Take(3).Select(e => (e.faded ? "(" + e.word.ToLower() + ")" : e.word).PadRight(12))));
        string[,] grid = Grid();
        bool[,] marked = Marked();
        int n = grid.GetLength(0);
        s.AppendLine("    " + string.Concat(Enumerable.Range(0, n).Select(c => c.ToString().PadLeft(3))));
        for (int r = 0; r < n; r++)
            s.AppendLine(r.ToString().PadLeft(4) + string.Concat(Enumerable.Range(0, n).Select(c => marked[r, c] ? " [" + grid[r, c] + "]" : "  " + grid[r, c] + " ")).TrimEnd());
        foreach (var c in canvases.Where(c => c.canvas.activeSelf))
            s.AppendLine("== " + Caption(c.canvas) + " ==  buttons: " + string.Join(", ", c.buttons));
        // TakeReports empties the report list, so each line appears in one drawn screen only.
        foreach (string line in Engine.TakeReports()) s.AppendLine("  > " + line);
        return s.ToString();
    }
}
