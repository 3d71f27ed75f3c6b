/*
 * Runs one round of a 13×13 word-search puzzle in Unity. It sizes a square letter grid to the
 * screen, places the level's six words from a text asset into it (first trying to cross two pairs
 * on a shared letter), fills the other cells with random letters and lists the words to find in a
 * 2×3 panel above the grid. Start must keep its order: positions, cell objects, word placement
 * into letterArr, search labels, then FillUp, since each step reads what the previous one wrote.
 * During play, Update turns a pointer drag from a cell into a straight run of letters; on release
 * CheckResult matches it against unfound words, draws a coloured marker and ends the round once
 * every listed word is found. A countdown coroutine drives the timer, opening a bonus-time panel
 * at zero, and level progress and first-play state are kept through Common.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System.Collections;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {
    public GameObject bgPrefab;
    public GameObject letterPrefab;
    public GameObject circlePrefab;
    public GameObject horSqPrefab;
    public GameObject letterSearchPrefab;
    public Text txtSlide;
    public Text txtTimer;
    public GameObject canvasSuccess;
    public GameObject canvasBonusTime;
    public GameObject canvasGameOver;
    public GameObject canvasGuide;
    public Text txtSuccLevel;
    public TextAsset texAsset;
    public Text txtLevel;
    private bool gameEnded;
    private bool touchAllowed = true;
    /// <summary>
    /// Side of one grid cell in screen pixels, set by GetPos; it sizes sprites and is the unit for
    /// every drag-distance threshold.
    /// </summary>
    private float gDesignWidth = 1;
    private LineRenderer lineRenderer;
    private bool isMouseMoving;
    private Vector2[,] gPosArr;
    private int numRow = 13;
    private int numCol = 13;
    /// <summary>
    /// Uppercase letters along the current drag. DetectLetters rebuilds it every frame and it is
    /// compared with the search words on release.
    /// </summary>
    private string currStr = string.Empty;
    /// <summary>
    /// Cell objects; each one's name holds its uppercase letter, which is what drag selection and
    /// RndVals read.
    /// </summary>
    private GameObject[,] letterInstArr;
    /// <summary>
    /// Label objects of the search panel, each named with its uppercase word or left empty.
    /// </summary>
    private GameObject[,] searchArr;
    /// <summary>
    /// Words actually placed on the grid, in placement order; foundLst is kept index-parallel to
    /// it.
    /// </summary>
    private List<string> searchWordLst;
    private INDEX initialIndex = new INDEX(-1, -1);
    /// <summary>
    /// Cells covered by the current drag, in order from the start cell; cleared every frame before
    /// DetectLetters refills it.
    /// </summary>
    private List<INDEX> letterIndexLst = new List<INDEX>();
    /// <summary>
    /// Letters written by word placement; an empty string marks a cell that FillUp may give a
    /// random letter.
    /// </summary>
    private string[,] letterArr;
    private int dir = -1;
    /// <summary>
    /// Seconds left on the clock; 130 shows as "2:10".
    /// </summary>
    private int totalTime = 130;
    List<bool> foundLst = new List<bool>();
    private int max_search_col = 3;
    private int max_search_row = 2;
    private List<string> words = new List<string>();
    /// <summary>
    /// Number of text-asset lines that belong to each level.
    /// </summary>
    private int MAX_WORD = 6;
    public static GameController Inst;
    /// <summary>
    /// Incremented on every check. It picks the colour from Common.colors cyclically and raises the
    /// sorting order, so newer markers draw above older ones.
    /// </summary>
    private int colorIndex;

    /// <summary>
    /// World position of the start cell's centre, so the line snaps to the cell rather than to the
    /// touch point.
    /// </summary>
    Vector2 mouseDownPos = new Vector2();
    Vector2 mouseCurrPos = new Vector2();

    private string[] alphabet = new string[] { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };

    /// <summary>
    /// orthographicSize is half the view height in world units, so Screen.height/2/100 makes one
    /// world unit cover 100 screen pixels. The first instance becomes Inst and any later one
    /// destroys its own GameObject.
    /// </summary>
    private void Awake() {
        Application.targetFrameRate = 60;
        Camera.main.orthographicSize = Screen.height / 2f / 100;
        if (Inst == null) {
            Inst = this;
        } else if (Inst != this) {
            Destroy(this.gameObject);
        }
    }

    void Start() {
        // A stored level at or past Common.MAX_LEVEL wraps back to 0 and is saved, so play loops
        // through the levels; the label shows level+1.
        int level = Common.GetInt(Common.CURR_LEVEL);
        if (level >= Common.MAX_LEVEL) {
            level = 0;
            Common.SetInt(Common.CURR_LEVEL, level);
        }
        UpdateText(txtLevel, (level + 1).ToString());
        lineRenderer = this.gameObject.GetComponent<LineRenderer>();
        lineRenderer.sortingOrder = 50;
        // Line width scales with screen width: 0.5 world units on a 750-pixel-wide screen, 0.72 on
        // a 1080-pixel one.
        lineRenderer.startWidth = 0.5f * Screen.width / 750;
        lineRenderer.endWidth = 0.5f * Screen.width / 750;
        ResetDraw();
        float R = Common.CENTER_R;
        // GetPos returns cell centres in world space and writes the cell size and the vertical
        // centre ratio back through ref. The background uses the same vertical centre
        // (Screen.height×R − C_SLIDE×cell), so it sits behind the grid, scaled to 13 cells wide.
        gPosArr = GetPos(numRow, numCol, ref gDesignWidth, ref R);
        var bgPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height * R - Common.C_SLIDE * gDesignWidth));
        InstGO(bgPrefab, bgPos, gDesignWidth * numRow, 0);
        letterInstArr = InstLetters();
        // FillUp tests cells against string.Empty, so every cell must hold that value before words
        // are placed.
        letterArr = new string[numRow, numCol];
        for (int i = 0; i < numRow; i++) {
            for (int j = 0; j < numCol; j++) {
                letterArr[i, j] = string.Empty;
            }
        }
        words = GetWordPerLevel(level);
        // RndWords writes placed letters into letterArr and returns only the words it managed to
        // place. The search panel and foundLst are built from that list, and FillUp must come last
        // so it keeps those letters.
        searchWordLst = RndWords();
        searchArr = InstSearchLetters(max_search_row, max_search_col);
        for (int i = 0; i < searchWordLst.Count; i++) {
            foundLst.Add(false);
        }
        FillUp();
        UpdateText(txtSlide, string.Empty);
        ChangeSecFormat(totalTime);
        // On the very first play the guide canvas is shown, and the countdown and banner wait for
        // GotItOnClick; later plays start them at once.
        int firstPlay = Common.GetInt(Common.FIRST_PLAY);
        if (firstPlay == 0) {
            canvasGuide.SetActive(true);
            Common.SetInt(Common.FIRST_PLAY, firstPlay + 1);
        } else {
            StartCoroutine(CountDown(1));
            Ads.instance.ShowBanner();
        }
        Common.CreateAds();
        Common.CreateExtraAds();
    }

    private List<string> GetWordPerLevel(int level) {
        List<string> lst = new List<string>();
        string[] strArr = ReadAllLines(texAsset);
        int index = level * MAX_WORD;
        for (int i = index; i < index + MAX_WORD; i++) {
            lst.Add(strArr[i]);
        }
        return lst;
    }

    /// <summary>
    /// Shuffles in place with random pair swaps. The loop runs while i &lt; 0.75×Count, so 6 items
    /// get 5 swaps, and a pair may pick the same index and leave the list unchanged.
    /// </summary>
    private void MessALst(List<string> lst) {
        for (int i = 0; i < 0.75f * lst.Count; i++) {
            int index0 = RndInt(0, lst.Count);
            int index1 = RndInt(0, lst.Count);
            string str = lst[index0];
            lst[index0] = lst[index1];
            lst[index1] = str;
        }
    }

    /// <summary>
    /// Ticks once per waitTime seconds until time runs out or the round ends. On reaching zero it
    /// blocks input and opens the bonus panel, then the loop exits, so ExtraTime has to start a
    /// fresh coroutine.
    /// </summary>
    IEnumerator CountDown(float waitTime) {
        while (totalTime > 0 && !gameEnded) {
            yield return new WaitForSeconds(waitTime);
            totalTime--;
            ChangeSecFormat(totalTime);
            if (totalTime <= 0) {
                touchAllowed = false;
                if (!gameEnded) {
                    StartCoroutine(BonusTime(0.1f));
                }
            }
        }
    }

    /// <summary>
    /// Formats seconds as m:ss with padded seconds: 65 gives "1:05" and 130 gives "2:10".
    /// </summary>
    private void ChangeSecFormat(int _total) {
        int min = _total / 60;
        int sec = _total % 60;
        string str = min.ToString() + ":";
        if (sec >= 10) {
            str += sec.ToString();
        } else {
            str += "0" + sec.ToString();
        }
        UpdateText(txtTimer, str);
    }

    /// <summary>
    /// Creates one cell object per grid position with an empty letter; FillUp later names and
    /// labels them.
    /// </summary>
    private GameObject[,] InstLetters() {
        GameObject[,] goArr = new GameObject[numRow, numCol];
        for (int i = 0; i < numRow; i++) {
            for (int j = 0; j < numCol; j++) {
                goArr[i, j] = InstGO(letterPrefab, gPosArr[i, j], gDesignWidth, string.Empty, 1);
            }
        }
        return goArr;
    }

    /// <summary>
    /// Places the search labels in the band between the top of the letter grid and the bottom of
    /// the top bar, whose height is scaled from a 1334-pixel reference screen. 30% of the band
    /// height is reserved, half above and half below the rows, and the rest is split evenly among
    /// the rows. Columns use the middle 90% of the screen width.
    /// </summary>
    private GameObject[,] InstSearchLetters(int row, int col, int maxRow = 2) {
        GameObject[,] goArr = new GameObject[row, col];
        float realScrH = Screen.height - Common.TOPBAR_H * (Screen.height / 1334f);
        // Screen y of the grid's top edge: the centre of row 0 plus half a cell.
        float letterTopPos = Camera.main.WorldToScreenPoint(gPosArr[0, 0]).y + gDesignWidth / 2;
        float rate = 0.3f;

        float xPos = 0.1f * Screen.width;
        float realScrWidth = Screen.width - xPos;
        float realScrHeight = realScrH - letterTopPos;

        float realHeight = rate * realScrHeight;
        float width = realScrWidth / col;
        float height = (realScrHeight - realHeight) / row;
        Vector2[,] posArr = new Vector2[row, col];
        // Each row subtracts height before use, so the first row's centre lands at realScrH −
        // realHeight/2 − height/2.
        float yPos = realScrH - realHeight / 2f + height / 2;
        for (int i = 0; i < row; i++) {
            yPos -= height;
            // The variable y holds the horizontal coordinate, and the first column centre lands at
            // xPos/2 + width/2. On a 750-pixel screen with 3 columns the width is 225 and the
            // centres are at 150, 375 and 600.
            float y = xPos / 2 - width / 2;
            for (int j = 0; j < col; j++) {
                y += width;
                posArr[i, j] = Camera.main.ScreenToWorldPoint(new Vector2(y, yPos));
            }
        }
        // Labels are filled row by row with the placed words in order. Slots beyond the word count
        // get an empty label, and words beyond row×col get no label.
        int wordIndex = 0;
        int count = searchWordLst.Count;
        for (int i = 0; i < row; i++) {
            for (int j = 0; j < col; j++) {
                if (wordIndex < count) {
                    goArr[i, j] = InstGO(letterSearchPrefab, posArr[i, j], width, searchWordLst[wordIndex].ToUpper(), 1);
                    wordIndex++;
                }
                else {
                    goArr[i, j] = InstGO(letterSearchPrefab, posArr[i, j], width, string.Empty, 1);
                }
            }
        }
        return goArr;
    }

    /// <summary>
    /// Picks a random direction 0–7 (same numbering as GetLst) and a start cell whose range keeps
    /// every cell of the run inside the grid. Random.Range excludes its upper bound, so for length
    /// 4 going up (direction 3) the start row is 3–12 and the end row 0–9; row 0 is the top of the
    /// screen.
    /// </summary>
    private List<INDEX> MakeIndexLst(int length) {
        List<INDEX> lst = new List<INDEX>();
        int direction = RndInt(0, 8);
        if (direction == 0) {
            int randI = RndInt(0, numRow);
            int randJ = RndInt(0, numCol - length);
            lst = GetLst(randI, randJ, direction, length);
        } else if (direction == 2) {
            int randI = RndInt(0, numRow);
            int randJ = RndInt(length - 1, numCol);
            lst = GetLst(randI, randJ, direction, length);
        } else if (direction == 1) {
            int randI = RndInt(0, numRow - length);
            int randJ = RndInt(0, numCol);
            lst = GetLst(randI, randJ, direction, length);
        } else if (direction == 3) {
            int randI = RndInt(length - 1, numRow);
            int randJ = RndInt(0, numCol);
            lst = GetLst(randI, randJ, direction, length);
        } else if (direction == 4) {
            int randI = RndInt(length - 1, numRow);
            int randJ = RndInt(0, numCol - length);
            lst = GetLst(randI, randJ, direction, length);
        } else if(direction == 5) {
            int randI = RndInt(0, numRow - length);
            int randJ = RndInt(0, numCol - length);
            lst = GetLst(randI, randJ, direction, length);
        } else if (direction == 6) {
            int randI = RndInt(0, numRow - length);
            int randJ = RndInt(length - 1, numCol);
            lst = GetLst(randI, randJ, direction, length);
        } else if (direction == 7) {
            int randI = RndInt(length - 1, numRow);
            int randJ = RndInt(length - 1, numCol);
            lst = GetLst(randI, randJ, direction, length);
        }
        return lst;
    }

    /// <summary>
    /// Compares the two runs cell by cell over lst0's length, so runs with the same cells in
    /// reverse order are not equal. lst1 must be at least as long as lst0.
    /// </summary>
    private bool IsSameLst(List<INDEX> lst0, List<INDEX> lst1) {
        bool bRes = true;
        for (int i = 0; i < lst0.Count; i++) {
            if (lst0[i].i != lst1[i].i || lst0[i].j != lst1[i].j) {
                bRes = false;
                break;
            }
        }
        return bRes;
    }

    /// <summary>
    /// True when the runs share any cell. The break leaves only the inner loop, but the result
    /// cannot go back to false.
    /// </summary>
    private bool DoesIntersect(List<INDEX> lst0, List<INDEX> lst1) {
        bool bRes = false;
        for (int i = 0; i < lst0.Count; i++) {
            for (int j = 0; j < lst1.Count; j++) {
                if (lst0[i].i == lst1[j].i && lst0[i].j == lst1[j].j) {
                    bRes = true;
                    break;
                }
            }
        }
        return bRes;
    }

    /// <summary>
    /// Cells holding a placed letter keep it, and every other cell gets a random letter a–z. The
    /// uppercase letter goes into both the object name, which selection reads, and the visible
    /// TextMeshPro text.
    /// </summary>
    private void FillUp() {
        for (int i = 0; i < numRow; i++) {
            for (int j = 0; j < numCol; j++) {
                string str = string.Empty;
                if (letterArr[i, j] != string.Empty) {
                    str = letterArr[i, j];
                } else {
                    str = alphabet[RndInt(0, alphabet.Length)];
                }
                letterInstArr[i, j].name = str.ToUpper();
                letterInstArr[i, j].GetComponentInChildren<TextMeshPro>().text = str.ToUpper();
            }
        }
    }

    /// <summary>
    /// Builds strings read off the current board along random runs, in maxRow groups of up to five
    /// strings each. Run length per group follows the stored success count: with 0 all are 3; with
    /// 1 only the last group is 4; with 2, groups below maxRow/2 are 3 and the rest 4; with 3 and
    /// maxRow 4 they are 3, 3, 4, 5; from 4 on, group n gets 3+n. It reads cell names, so it yields
    /// letters only after FillUp.
    /// </summary>
    private List<string> RndVals(int maxRow) {
        List<string> lst = new List<string>();
        int numSuccess = Common.GetInt(Common.NUM_SUCCESS);
        for (int row = 0; row < maxRow; row++) {
            int length = 3 + row;
            if (numSuccess == 0) {
                length = 3;
            } else if (numSuccess == 1) {
                if (row < maxRow - 1) {
                    length = 3;
                } else {
                    length = 4;
                }
            } else if (numSuccess == 2) {
                if (row < maxRow / 2f) {
                    length = 3;
                } else {
                    length = 4;
                }
            } else if (numSuccess == 3) {
                if (row < maxRow / 2f) {
                    length = 3;
                } else if (row == maxRow / 2f) {
                    length = 4;
                } else {
                    length = 5;
                }
            } else {
                length = 3 + row;
            }

            // Each group aims for numTry accepted strings. A run repeated within the group, or a
            // string already anywhere in the result, counts as a failure, and after more than 25
            // failures the group stops short.
            int numTry = 5;
            int times = 0;
            List<List<INDEX>> listList = new List<List<INDEX>>();
            int count = 0;

            while (times < numTry) {
                List<INDEX> indexLst = MakeIndexLst(length);
                bool bExistSame = false;
                for (int i = 0; i < listList.Count; i++) {
                    if (IsSameLst(listList[i], indexLst)) {
                        bExistSame = true;
                        break;
                    }
                }
                if (!bExistSame) {
                    string indexStr = string.Empty;
                    for (int i = 0; i < indexLst.Count; i++) {
                        indexStr += letterInstArr[indexLst[i].i, indexLst[i].j].name;
                    }
                    if (!IsSameStrInLst(indexStr, lst)) {
                        lst.Add(indexStr);
                        listList.Add(indexLst);
                        times++;
                    }
                    else {
                        count++;
                    }
                }
                else {
                    count++;
                }
                if (count > numTry * numTry) {
                    Debug.Log("Cannot find a solution !");
                    break;
                }
            }
        }
        return lst;
    }

    /// <summary>
    /// Collects every pair of positions where the two words share a character and picks one pair at
    /// random; for "cat" and "tea" the pairs are (2,0) for t and (1,2) for a. With no common
    /// character, pos0 and pos1 stay as passed, and callers pass -1 to detect that. The comparison
    /// is case-sensitive.
    /// </summary>
    private void GetSameLetter(string word0, string word1, ref int pos0, ref int pos1) {
        List<int> pos0Lst = new List<int>();
        List<int> pos1Lst = new List<int>();
        for (int k = 0; k < word0.Length; k++) {
            string s0 = word0[k].ToString();
            for (int l = 0; l < word1.Length; l++) {
                string s1 = word1[l].ToString();
                if (s0 == s1) {
                    pos0Lst.Add(k);
                    pos1Lst.Add(l);
                }
            }
        }
        if (pos0Lst.Count > 0) {
            int index = RndInt(0, pos0Lst.Count);
            pos0 = pos0Lst[index];
            pos1 = pos1Lst[index];
        }
    }

    /// <summary>
    /// Starts at the given cell and takes length−1 steps: 0 right, 1 down, 2 left, 3 up, 4
    /// up-right, 5 down-right, 6 down-left, 7 up-left, where down means a higher row index. It does
    /// no bounds checks, so callers must pick a start that keeps the run in the grid. Any other dir
    /// returns only the start cell.
    /// </summary>
    private List<INDEX> GetLst(int startI, int startJ, int dir, int length) {
        List<INDEX> indexLst = new List<INDEX>();
        indexLst.Add(new INDEX(startI, startJ));
        if (dir == 0) {
            for (int i = 0; i < length - 1; i++) {
                startJ += 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 1) {
            for (int i = 0; i < length - 1; i++) {
                startI += 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 2) {
            for (int i = 0; i < length - 1; i++) {
                startJ -= 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 3) {
            for (int i = 0; i < length - 1; i++) {
                startI -= 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 4) {
            for (int i = 0; i < length - 1; i++) {
                startI -= 1; startJ += 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 5) {
            for (int i = 0; i < length - 1; i++) {
                startI += 1; startJ += 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 6) {
            for (int i = 0; i < length - 1; i++) {
                startI += 1; startJ -= 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        } else if (dir == 7) {
            for (int i = 0; i < length - 1; i++) {
                startI -= 1; startJ -= 1;
                indexLst.Add(new INDEX(startI, startJ));
            }
        }
        return indexLst;
    }

    /// <summary>
    /// Counts shared cells; a crossing run must share exactly one cell with the run it crosses.
    /// </summary>
    private int CountLstInterSect(List<INDEX> lst0, List<INDEX> lst1) {
        int cnt = 0;
        for (int i = 0; i < lst0.Count; i++) {
            for (int j = 0; j < lst1.Count; j++) {
                if (lst0[i].i == lst1[j].i && lst0[i].j == lst1[j].j) {
                    cnt++;
                }
            }
        }
        return cnt;
    }

    /// <summary>
    /// Builds every run of the given length that passes through index at position pos, in all eight
    /// directions, keeping those that share exactly one cell with lst; runs along lst's own line
    /// overlap more and are dropped. Each direction checks the start cell and the cell one step
    /// past the far end against the grid. Example: index (5,5), pos 1, length 4 going down-right
    /// starts at (4,4), covers (4,4) to (7,7), and passes because 8 &lt; 13.
    /// </summary>
    private List<List<INDEX>> MakeIndexLst(List<INDEX> lst, INDEX index, int length, int pos) {
        List<List<INDEX>> listList = new List<List<INDEX>>();
        int i, j;
        // Start row for the directions that go down (5, 6 and 1): pos rows above the crossing
        // cell.
        i = (index.i - pos);
        int endI = index.i + length - pos;
        if (i >= 0 && endI < numRow) {
            j = index.j - pos;
            int endJ = index.j + length - pos;
            if (j >= 0 && endJ < numCol) {
                List<INDEX> newLst = GetLst(i, j, 5, length);
                if (newLst.Count == length && CountLstInterSect(lst, newLst) == 1) {
                    listList.Add(newLst);
                }
            }
            j = index.j + pos;
            endJ = index.j - (length - pos);
            if (j < numCol && endJ >= 0) {
                List<INDEX> newLst = GetLst(i, j, 6, length);
                if (newLst.Count == length && CountLstInterSect(lst, newLst) == 1) {
                    listList.Add(newLst);
                }
            }
            j = index.j;
            List<INDEX> newLst0 = GetLst(i, j, 1, length);
            if (newLst0.Count == length && CountLstInterSect(lst, newLst0) == 1) {
                listList.Add(newLst0);
            }
        }
        // Start row for the directions that go up (7, 4 and 3): pos rows below the crossing cell.
        i = (index.i + pos);
        endI = index.i - (length - pos);
        if (i < numRow && endI >= 0) {
            j = index.j + pos;
            int endJ = index.j - (length - pos);
            if (j < numCol && endJ >= 0) {
                List<INDEX> newLst = GetLst(i, j, 7, length);
                if (newLst.Count == length && CountLstInterSect(lst, newLst) == 1) {
                    listList.Add(newLst);
                }
            }

            j = index.j - pos;
            endJ = index.j + (length - pos);
            if (j >= 0 && endJ < numCol) {
                List<INDEX> newLst = GetLst(i, j, 4, length);
                if (newLst.Count == length && CountLstInterSect(lst, newLst) == 1) {
                    listList.Add(newLst);
                }
            }
            j = index.j;
            List<INDEX> newLst0 = GetLst(i, j, 3, length);
            if (newLst0.Count == length && CountLstInterSect(lst, newLst0) == 1) {
                listList.Add(newLst0);
            }
        }

        // Horizontal runs keep the crossing cell's row.
        i = index.i;

        j = index.j - pos;
        int endJ0 = index.j + length - pos;
        if (j >= 0 && endJ0 < numCol) {
            List<INDEX> newLst = GetLst(i, j, 0, length);
            if (newLst.Count == length && CountLstInterSect(lst, newLst) == 1) {
                listList.Add(newLst);
            }
        }
        j = index.j + pos;
        endJ0 = index.j - (length - pos);
        if (j < numCol && endJ0 >= 0) {
            List<INDEX> newLst = GetLst(i, j, 2, length);
            if (newLst.Count == length && CountLstInterSect(lst, newLst) == 1) {
                listList.Add(newLst);
            }
        }
        return listList;
    }

    /// <summary>
    /// Tries to place two distinct random words crossing on a shared letter; _words needs at least
    /// two entries, since the rnd1 loop repeats until the indexes differ. The first word gets a
    /// random run and the second a crossing run through the first's letter at pos0, at its own
    /// position pos1. If either run touches a run already in indexLst nothing changes. Otherwise
    /// both are written, recorded and removed from the caller's list.
    /// </summary>
    private void Crossings(List<string> _words, List<List<INDEX>> indexLst, List<string> _filteredLst) {
        int rnd0 = RndInt(0, _words.Count);
        int rnd1 = RndInt(0, _words.Count);
        while (rnd0 == rnd1) {
            rnd1 = RndInt(0, _words.Count);
        }
        int pos0 = -1;
        int pos1 = -1;
        GetSameLetter(_words[rnd0], _words[rnd1], ref pos0, ref pos1);
        if (pos0 > -1) {
            string str0 = _words[rnd0];
            string str1 = _words[rnd1];
            List<INDEX> lst0 = MakeIndexLst(str0.Length);
            if (lst0.Count > 0) {
                List<List<INDEX>> lstLst = MakeIndexLst(lst0, lst0[pos0], str1.Length, pos1);
                if (lstLst.Count > 0) {
                    int index = RndInt(0, lstLst.Count);
                    bool bFlag0 = false;
                    bool bFlag1 = false;
                    for (int i = 0; i < indexLst.Count; i++) {
                        if (DoesIntersect(indexLst[i], lst0)) {
                            bFlag0 = true;
                            break;
                        }
                        if (DoesIntersect(indexLst[i], lstLst[index])) {
                            bFlag1 = true;
                            break;
                        }
                    }
                    if (bFlag0 || bFlag1) {
                        Debug.Log("No Crossing !!!");
                    } else {
                        FillLetter(lst0, str0, 0);
                        FillLetter(lstLst[index], str1, 1);
                        indexLst.Add(lst0);
                        indexLst.Add(lstLst[index]);
                        Debug.Log(str0 + " vs " + str1);
                        _filteredLst.Add(str0);
                        _filteredLst.Add(str1);
                        // Removing the lower index first shifts the other word down by one: with
                        // indexes 1 and 4, RemoveAt(1) runs and then RemoveAt(3).
                        if (rnd0 < rnd1) {
                            _words.RemoveAt(rnd0);
                            _words.RemoveAt(rnd1 - 1);
                        } else {
                            _words.RemoveAt(rnd1);
                            _words.RemoveAt(rnd0 - 1);
                        }
                    }
                }
                else {
                    Debug.Log("No Crossing !!");
                }
            }
        }
        else {
            Debug.Log("No Crossing !");
        }
    }

    /// <summary>
    /// Writes the word's i-th character, uppercased, into the i-th cell of the run, so the run and
    /// the word must be the same length. At a crossing, both words write the shared letter into the
    /// same cell.
    /// </summary>
    private void FillLetter(List<INDEX> lst, string word, int indexColor) {
        for (int i = 0; i < lst.Count; i++) {            
            letterArr[lst[i].i, lst[i].j] = word[i].ToString().ToUpper();
        }
    }

    /// <summary>
    /// Makes two crossing attempts, then places each word left in words on a random run sharing no
    /// cell with any placed run. The result lists placed words in placement order, crossing pairs
    /// first. A word that fails more than 5×n² times in a row, where n is the number of words left
    /// after the crossings, is skipped and never becomes a search word. With two crossings done, n
    /// is 2 and the limit is 20.
    /// </summary>
    private List<string> RndWords() {
        List<string> lstRes = new List<string>();
        int rndWordIndex = 0;
        List<List<INDEX>> indexLst = new List<List<INDEX>>();
        int crossTimes = 0;
        int indexColor = 2;

        Crossings(words, indexLst, lstRes);
        Crossings(words, indexLst, lstRes);
        int length = words.Count;

        while (rndWordIndex < length) {
            List<INDEX> lst0 = MakeIndexLst(words[rndWordIndex].Length);
            bool bExistIntersect = false;
            for (int i = 0; i < indexLst.Count; i++) {
                if (DoesIntersect(indexLst[i], lst0)) {
                    bExistIntersect = true;
                    break;
                }
            }
            if (!bExistIntersect) {
                FillLetter(lst0, words[rndWordIndex], indexColor);
                lstRes.Add(words[rndWordIndex]);
                indexLst.Add(lst0);
                indexColor++;
                rndWordIndex++;
                crossTimes = 0;
            }
            else {
                crossTimes++;
            }
            if (crossTimes > 5 * length * length) {
                Debug.Log("Cannot find a solution !");
                crossTimes = 0;
                rndWordIndex++;
            }
        }
        return lstRes;
    }

    /// <summary>
    /// Ordinal string equality over a linear scan.
    /// </summary>
    private bool IsSameStrInLst(string s, List<string> lst) {
        bool bRes = false;
        for (int i = 0; i < lst.Count; i++) {
            if (s == lst[i]) {
                bRes = true;
                break;
            }
        }
        return bRes;
    }

    /// <summary>
    /// Input is read only while touches are allowed and the round is running. A press on a cell
    /// anchors the drag there, and a press outside the grid starts nothing. While dragging, the
    /// line and selection are rebuilt every frame; on release a non-empty selection is checked and
    /// the line is cleared.
    /// </summary>
    private void Update() {
        if (touchAllowed && !gameEnded) {
            if (Input.GetMouseButtonDown(0)) {
                int i = 0, j = 0;
                if (IsTouchValid(Input.mousePosition, ref i, ref j)) {
                    isMouseMoving = true;
                    initialIndex.i = i; initialIndex.j = j;
                    mouseDownPos = gPosArr[i, j];
                }
            } else if (Input.GetMouseButtonUp(0)) {
                isMouseMoving = false;
                if (letterIndexLst.Count > 0) {
                    CheckResult();
                }
                ResetDraw();
            }

            if (isMouseMoving) {               
                mouseCurrPos = ScrToWorldSpace(Input.mousePosition);
                DrawLineRenderer();
            }
        }
    }

    /// <summary>
    /// Recolours the label whose name matches s to Common.colorBlur. The break leaves only the
    /// inner loop, so the search continues on the next row.
    /// </summary>
    void BlurStr(string s) {
        for (int i = 0; i < max_search_row; i++) {
            for (int j = 0; j < max_search_col; j++) {
                string str = searchArr[i, j].name.ToUpper();
                if (s == str) {
                    TextMeshPro txt = searchArr[i, j].GetComponentInChildren<TextMeshPro>();
                    txt.color = Common.colorBlur;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Input stays blocked while the result is handled. A match needs currStr to equal an unfound
    /// word, so a word counts only when dragged from its first letter to its last, and a found word
    /// is not matched again.
    /// </summary>
    private void CheckResult() {
        touchAllowed = false;
        bool bFound = false;
        for (int i = 0; i < searchWordLst.Count; i++) {
            string str = searchWordLst[i].ToUpper();
            if (str == currStr && !foundLst[i]) {
                foundLst[i] = true;
                bFound = true;
                BlurStr(currStr);
                break;
            }
        }
        if (bFound) {
            Common.RightSound();
            // Marker length spans first to last cell centre, so 4 letters give 3 cells.
            float width = (letterIndexLst.Count - 1) * gDesignWidth;
            Vector2 firstPos = Camera.main.WorldToScreenPoint(gPosArr[letterIndexLst[0].i, letterIndexLst[0].j]);
            Vector2 lastPos = Camera.main.WorldToScreenPoint(gPosArr[letterIndexLst[letterIndexLst.Count - 1].i, letterIndexLst[letterIndexLst.Count - 1].j]);
            int i0 = letterIndexLst[0].i;
            int j0 = letterIndexLst[0].j;
            int i1 = letterIndexLst[letterIndexLst.Count - 1].i;
            int j1 = letterIndexLst[letterIndexLst.Count - 1].j;
            // Sorts the run into orientations from the difference between its first and last cell;
            // only the pairs {0,2}, {1,3}, {4,6} and {5,7} matter below. Rows grow downward, so
            // dirI > 0 and dirJ > 0 means the first cell is below and to the right of the last.
            int dir = -1;
            int dirI = i0 - i1;
            int dirJ = j0 - j1;
            if (dirI == 0 && dirJ != 0) {
                if (j0 < j1) {
                    dir = 0;
                } else {
                    dir = 2;
                }
            } else if (dirI != 0 && dirJ == 0) {
                if (i0 > i1) {
                    dir = 1;
                } else {
                    dir = 3;
                }
            } else if (dirI > 0 && dirJ > 0) {
                dir = 4;
            } else if (dirI < 0 && dirJ < 0) {
                dir = 6;
            } else if (dirI > 0 && dirJ < 0 || dirI < 0 && dirJ > 0) {
                if (i0 < i1) {
                    dir = 5;
                } else {
                    dir = 7;
                }
            }
            if (dir == 0 || dir == 2) {
                Vector2 mPos = Camera.main.ScreenToWorldPoint(new Vector2(firstPos.x / 2 + lastPos.x / 2, firstPos.y));
                InstMark(horSqPrefab, mPos, width, Common.STD_SC * gDesignWidth, gPosArr[letterIndexLst[0].i, letterIndexLst[0].j], gPosArr[letterIndexLst[letterIndexLst.Count - 1].i, letterIndexLst[letterIndexLst.Count - 1].j], 2);
            } else if (dir == 1 || dir == 3) {
                Vector2 mPos = Camera.main.ScreenToWorldPoint(new Vector2(firstPos.x, firstPos.y / 2 + lastPos.y / 2));
                InstMark(horSqPrefab, mPos, Common.STD_SC * gDesignWidth, width, gPosArr[letterIndexLst[0].i, letterIndexLst[0].j], gPosArr[letterIndexLst[letterIndexLst.Count - 1].i, letterIndexLst[letterIndexLst.Count - 1].j], 2);
            } else if (dir == 4 || dir == 6) {
                Vector2 mPos = Camera.main.ScreenToWorldPoint(new Vector2(firstPos.x / 2 + lastPos.x / 2, firstPos.y / 2 + lastPos.y / 2));
                width = (letterIndexLst.Count - 1) * (gDesignWidth * 1.4142f);
                InstMark(horSqPrefab, mPos, width, Common.STD_SC * gDesignWidth, gPosArr[letterIndexLst[0].i, letterIndexLst[0].j], gPosArr[letterIndexLst[letterIndexLst.Count - 1].i, letterIndexLst[letterIndexLst.Count - 1].j], 2, -45.0f);
            } else if (dir == 5 || dir == 7) {
                Vector2 mPos = Camera.main.ScreenToWorldPoint(new Vector2(firstPos.x / 2 + lastPos.x / 2, firstPos.y / 2 + lastPos.y / 2));
                width = (letterIndexLst.Count - 1) * (gDesignWidth * 1.4142f);
                InstMark(horSqPrefab, mPos, Common.STD_SC * gDesignWidth, width, gPosArr[letterIndexLst[0].i, letterIndexLst[0].j], gPosArr[letterIndexLst[letterIndexLst.Count - 1].i, letterIndexLst[letterIndexLst.Count - 1].j], 2, -45.0f);
            }
        }
        // The round ends only when every entry of foundLst is true. Otherwise input is re-enabled,
        // and a miss plays the false sound.
        bool bAllFound = true;
        for (int i = 0; i < foundLst.Count; i++) {
            if (!foundLst[i]) {
                bAllFound = false;
                break;
            }
        }
        if (bAllFound) {
            touchAllowed = false;
            gameEnded = true;
            Debug.Log("Done !!!");
            StartCoroutine(GameSuccess(0.5f));
        }
        else {
            if (!bFound) Common.FalseSound();
            touchAllowed = true;
        }
        // colorIndex advances after every check, hit or miss, so the next line and marker use the
        // next colour.
        colorIndex++;
        UpdateText(txtSlide, string.Empty);
        currStr = string.Empty;
    }

    /// <summary>
    /// Scales the bar sprite so its pixel rect maps to width × height and adds a circle of diameter
    /// STD_SC × cell at the first and last cell centres. All three get the current colour and
    /// sorting order zOrder+colorIndex. The rotation is applied with a zero-length DOTween tween.
    /// </summary>
    private void InstMark(GameObject _go, Vector2 pos, float width, float height, Vector3 firstPos, Vector3 lastPos, int zOrder, float angle = 0f) {
        GameObject go = Instantiate(_go, pos, Quaternion.identity);
        float widthScale = width / go.GetComponent<SpriteRenderer>().sprite.rect.width;
        float heightScale = height / go.GetComponent<SpriteRenderer>().sprite.rect.height;
        go.transform.localScale = new Vector2(widthScale, heightScale);
        go.GetComponent<SpriteRenderer>().sortingOrder = zOrder + colorIndex;
        go.GetComponent<SpriteRenderer>().color = Common.colors[colorIndex % Common.colors.Length];
        GameObject firstCircle = Instantiate(circlePrefab, firstPos, Quaternion.identity);
        GameObject lastCircle = Instantiate(circlePrefab, lastPos, Quaternion.identity);
        float cScale = Common.STD_SC * gDesignWidth / firstCircle.GetComponent<SpriteRenderer>().sprite.rect.width;

        firstCircle.transform.localScale = new Vector2(cScale, cScale);
        lastCircle.transform.localScale = new Vector2(cScale, cScale);

        firstCircle.GetComponent<SpriteRenderer>().sortingOrder = zOrder + colorIndex;
        firstCircle.GetComponent<SpriteRenderer>().color = Common.colors[colorIndex % Common.colors.Length];

        lastCircle.GetComponent<SpriteRenderer>().sortingOrder = zOrder + colorIndex;
        lastCircle.GetComponent<SpriteRenderer>().color = Common.colors[colorIndex % Common.colors.Length];
        go.transform.DOLocalRotate(new Vector3(0, 0, angle), 0f, RotateMode.Fast);
    }

    /// <summary>
    /// Returns the first cell whose cell-sized screen square, centred on its projected centre,
    /// contains pos. Outside all cells it returns false and leaves _i and _j unchanged.
    /// </summary>
    private bool IsTouchValid(Vector2 pos, ref int _i, ref int _j) {
        bool res = false;
        for (int i = 0; i < numRow; i++) {
            for (int j = 0; j < numCol; j++) {
                Vector2 curr = Camera.main.WorldToScreenPoint(gPosArr[i, j]);
                Rect rect = new Rect(curr.x - gDesignWidth / 2, curr.y - gDesignWidth / 2, gDesignWidth, gDesignWidth);
                if (rect.Contains(pos)) {
                    res = true;
                    _i = i;
                    _j = j;
                    break;
                }
            }
            if (res) break;
        }
        return res;
    }

    private Vector2 ScrToWorldSpace(Vector2 pos) {
        return Camera.main.ScreenToWorldPoint(pos);
    }

    /// <summary>
    /// The line runs from the start cell's centre to the pointer, in the colour the marker will
    /// take if this drag is a hit, since colorIndex only changes in CheckResult.
    /// </summary>
    private void DrawLineRenderer() {
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, mouseDownPos);
        lineRenderer.SetPosition(1, mouseCurrPos);
        lineRenderer.startColor = Common.colors[colorIndex % Common.colors.Length];
        lineRenderer.endColor = Common.colors[colorIndex % Common.colors.Length];
        letterIndexLst.Clear();
        DetectLetters();
    }

    /// <summary>
    /// Works in screen pixels and does nothing until the pointer is more than one cell from the
    /// start cell. A drag is diagonal when |y| and |x| differ by under half a cell, horizontal when
    /// |x| exceeds a cell and |y| is under half a cell, and vertical the other way round. Anything
    /// else empties currStr and selects no cells, so release checks nothing.
    /// </summary>
    private void DetectLetters() {
        Vector2 p0 = Camera.main.WorldToScreenPoint(mouseDownPos);
        Vector2 p1 = Camera.main.WorldToScreenPoint(mouseCurrPos);
        float dis = Vector2.Distance(p0, p1);
        if (dis > gDesignWidth) {
            int i = 0, j = 0;
            float x = p1.x - p0.x;
            float y = p1.y - p0.y;
            int dir = -1;
            i = initialIndex.i;
            j = initialIndex.j;
            float ix = Mathf.Abs(y) - Mathf.Abs(x);
            if (Mathf.Abs(ix) < gDesignWidth / 2) {
                // Number of extra cells along the diagonal, truncated. With a 50-pixel cell and a
                // drag of (150,160) the distance is about 219.3, and 219.3/70.7 truncates to 3,
                // giving 4 letters.
                int length = (int)(dis / (gDesignWidth * 1.4142f));
                // Screen up means a lower row index, so up-right steps i−1, j+1.
                if (x > 0 && y > 0) {
                    dir = 4;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        i--; j++;
                        ResultStr(ref currStr, i, j);
                    }
                }
                else if (x < 0 && y > 0) {
                    dir = 5;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        i--; j--;
                        ResultStr(ref currStr, i, j);
                    }
                }
                else if (x > 0 && y < 0) {
                    dir = 6;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        i++; j++;
                        ResultStr(ref currStr, i, j);
                    }
                }
                else {
                    dir = 7;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        i++; j--;
                        ResultStr(ref currStr, i, j);
                    }
                }
            }
            else if (Mathf.Abs(x) > gDesignWidth && Mathf.Abs(y) < gDesignWidth / 2) {
                // Extra cells covered horizontally: with a 50-pixel cell, a 130-pixel drag gives
                // 2.
                int length = (int)(dis / gDesignWidth);
                if (x > 0) {
                    //right
                    dir = 0;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        j++;
                        ResultStr(ref currStr, i, j);
                    }
                } else {
                    //left
                    dir = 2;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        j--;
                        ResultStr(ref currStr, i, j);
                    }
                }
            }
            else if (Mathf.Abs(x) < gDesignWidth / 2 && Mathf.Abs(y) > gDesignWidth) {
                int length = (int)(dis / gDesignWidth);
                if (y > 0) {
                    //up
                    dir = 1;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        i--;
                        ResultStr(ref currStr, i, j);
                    }
                }
                else {
                    //down
                    dir = 3;
                    currStr = letterInstArr[i, j].name;
                    letterIndexLst.Add(new INDEX(i, j));
                    for (int m = 0; m < length; m++) {
                        i++;
                        ResultStr(ref currStr, i, j);
                    }
                }
            }
            else {
                currStr = string.Empty;
            }
            UpdateText(txtSlide, currStr);
        }
    }

    private void UpdateText(Text txt, string str) {
        txt.text = str;
    }

    /// <summary>
    /// Cells past the grid edge are skipped, so a drag that leaves the board stops at the border.
    /// </summary>
    private void ResultStr(ref string str, int i, int j) {
        if (IsValidIndex(i, j)) {
            str += letterInstArr[i, j].name;
            letterIndexLst.Add(new INDEX(i, j));
        }
    }

    private bool IsValidIndex(int i, int j) {
        bool bFlagI = i >= 0 && i < numRow;
        bool bFlagJ = j >= 0 && j < numCol;
        return bFlagI && bFlagJ;
    }

    private void ResetDraw() {
        lineRenderer.positionCount = 0;
    }

    /// <summary>
    /// Grid width is W_RATIO of the screen width, capped at 70% of the screen height; when the cap
    /// applies, the vertical centre ratio switches to CENTER_R2. The cell size is that width
    /// divided by 13 columns. The grid is centred horizontally with its vertical centre at
    /// Screen.height×r − C_SLIDE×cell, rows top to bottom. The vertical extent uses numCol, which
    /// equals numRow here.
    /// </summary>
    private Vector2[,] GetPos(int numRow, int numCol, ref float _gDesignWidth, ref float R) {
        Vector2[,] posArr = new Vector2[numRow, numCol];
        float xLength = (1 - Common.W_RATIO) * Screen.width;
        float r = Common.CENTER_R;
        float tmp = 0.7f * Screen.height;
        float wd = Screen.width - xLength;
        if (wd > tmp) {
            wd = tmp;
            r = Common.CENTER_R2;
        }
        float staticDesignWidth = wd / numCol;
        _gDesignWidth = staticDesignWidth;
        R = r;
        float xPos = (Screen.width - staticDesignWidth * numCol) / 2;
        float yPos = Screen.height * r + staticDesignWidth * numCol / 2 - Common.C_SLIDE * staticDesignWidth;
        // Starting half a cell above the top edge and subtracting a cell before each row puts row
        // 0's centre half a cell below the top edge.
        yPos += staticDesignWidth / 2;
        for (int i = 0; i < numRow; i++) {
            yPos -= staticDesignWidth;
            float x = xPos - staticDesignWidth / 2;
            for (int j = 0; j < numCol; j++) {
                x += staticDesignWidth;
                Vector2 v = new Vector2(x, yPos);
                posArr[i, j] = ScrToWorldSpace(v);
            }
        }
        return posArr;
    }

    /// <summary>
    /// Applies a uniform scale so the sprite's pixel width maps to _dw.
    /// </summary>
    private GameObject InstGO(GameObject _go, Vector2 pos, float _dw, int zOrder) {
        GameObject go = Instantiate(_go, pos, Quaternion.identity);
        float scale = _dw / go.GetComponent<SpriteRenderer>().sprite.rect.width;
        go.transform.localScale = new Vector2(scale, scale);
        go.GetComponent<SpriteRenderer>().sortingOrder = zOrder;
        return go;
    }

    /// <summary>
    /// The label text sorts 100 above its sprite, so it draws on top.
    /// </summary>
    private GameObject InstGO(GameObject _go, Vector2 pos, float _dw, string name, int zOrder) {
        GameObject go = InstGO(_go, pos, _dw, zOrder);
        go.name = name;
        TextMeshPro txt = go.GetComponentInChildren<TextMeshPro>();
        txt.text = name;
        txt.sortingOrder = zOrder + 100;
        return go;
    }

    private int RndInt(int start, int end) {
        return UnityEngine.Random.Range(start, end);
    }

    /// <summary>
    /// Saves the next level index and shows it: level index 4, shown as 5 during play, is saved as
    /// 5, and the panel reads "Level 5".
    /// </summary>
    IEnumerator GameSuccess(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        int currLevel = Common.GetInt(Common.CURR_LEVEL) + 1;
        Common.SetInt(Common.CURR_LEVEL, currLevel);
        UpdateText(txtSuccLevel, "Level " + currLevel.ToString());
        canvasSuccess.SetActive(true);
        StartCoroutine(ShowAds(0.15f));
    }

    public void RateOnClick() {
        Common.ClickSound();
        Common.Rate();
    }

    public void NextOnClick() {
        NewScene();
    }

    /// <summary>
    /// Next and Retry both reload the scene. Start then reads the stored level, which only
    /// GameSuccess advances, so Retry replays the same level.
    /// </summary>
    void NewScene() {
        Common.ClickSound();
        SceneManager.LoadScene("GameScene");
    }

    public void RetryOnClick() {
        NewScene();
    }

    IEnumerator ShowAds(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Common.ShowAds();
        Ads.instance.HideBanner();
    }

    /// <summary>
    /// Opened when time runs out; closing it leads to GameOver, while ExtraTime resumes play.
    /// </summary>
    IEnumerator BonusTime(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        canvasBonusTime.SetActive(true);
        Common.ShowExtraAds();
    }

    void GameOver() {
        canvasGameOver.SetActive(true);
        StartCoroutine(ShowAds(0.15f));
    }

    public void BonusTimeCloseOnClick() {
        Common.ClickSound();
        canvasBonusTime.SetActive(false);
        GameOver();
    }

    public void WatchAdOnClick() {
        Common.ClickSound();
        Common.CallReward();
    }

    /// <summary>
    /// Adds secs to the clock and starts a fresh countdown, because the earlier one exits once time
    /// reaches zero. It also re-enables input and clears gameEnded.
    /// </summary>
    public void ExtraTime(int secs) {
        canvasBonusTime.SetActive(false);
        totalTime += secs;
        ChangeSecFormat(totalTime);
        StartCoroutine(CountDown(1));
        touchAllowed = true;
        gameEnded = false;
        Common.CreateExtraAds();
    }

    /// <summary>
    /// First-play path: the countdown and banner start only once the guide is dismissed.
    /// </summary>
    public void GotItOnClick() {
        Common.ClickSound();
        canvasGuide.SetActive(false);
        StartCoroutine(CountDown(1));
        Ads.instance.ShowBanner();
    }

    /// <summary>
    /// Splits on '\n' and strips '\r', so files with Windows line endings give clean words. A
    /// trailing newline yields an empty last entry.
    /// </summary>
    string[] ReadAllLines(TextAsset textFile) {
        string[] strArr = textFile.text.Split('\n');
        for (int i = 0; i < strArr.Length; i++) {
            strArr[i] = strArr[i].Replace("\n", string.Empty).Replace("\r", string.Empty);
        }
        return strArr;
    }
}
